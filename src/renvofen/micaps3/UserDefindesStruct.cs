using System.Drawing.Drawing2D;

namespace renvofen.micaps3
{
    /// <summary>
    /// 所有显示界面的窗体接口
    /// </summary>
    public interface FORM_Interface
    {
        /// <summary>
        /// 销毁当前窗体的委托
        /// </summary>
        event UIPanel disposePanel;
    }
   
    
    internal struct TColor<T>
    {
        public T A, R, G, B;
    }
    /// <summary>
    /// 销毁 UIPanel 
    /// </summary>
    /// <param name="panelDisposed">指示UIPanel是否被销毁主要是用来指示 专业图件表格窗体的这个门类按钮文件要不要disable</param>
    /// <param name="fromPanel">从哪里切换过来0对应：专业图件1对应专业的表格窗体2对应动力的表格窗体3对应短期预报的要档窗体</param>
    /// <param name="type">控制栏按钮文件名不包括后缀名，如果不需要控制栏可为"空字符串"，但不可以时 null</param>
    /// <param name="para">是需要传递的参数，方便拓展 如果不需要参数可为 Nothing</param>
    public delegate void UIPanel(bool panelDisposed, int fromPanel, string type, object para);
}
