using System.Drawing.Drawing2D;
namespace NumSection_Old
{
    /// <summary>
    /// 方向
    /// </summary>
    public enum E_StringArrow : int
    {
        /// <summary>
        /// 左上角
        /// </summary>
        Left_Up = 0,
        /// <summary>
        /// 左中点
        /// </summary>
        Left_Mid,
        /// <summary>
        /// 左下角
        /// </summary>
        Left_Down,
        /// <summary>
        /// 中上点
        /// </summary>
        Mid_Up,
        /// <summary>
        /// 中中点
        /// </summary>
        Mid_Mid,
        /// <summary>
        /// 中下点
        /// </summary>
        Mid_Down,
        /// <summary>
        /// 右上角
        /// </summary>
        Right_Up,
        /// <summary>
        /// 右中点
        /// </summary>
        Right_Mid,
        /// <summary>
        /// 右下角
        /// </summary>
        Right_Down
    }
    /// <summary>
    /// 天气要素提取
    /// </summary>
    static public class ListData
    {
        /// <summary>
        /// 天气现象数组
        /// </summary>
        static public string[] arrayWeatherKind;
    }
}
