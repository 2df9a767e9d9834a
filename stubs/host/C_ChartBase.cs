// Stand-in for the host program's layer base class and the types that a layer uses to
// talk to it. The real host is not part of this project; this keeps only what the layer calls.
using System;
using System.Collections;
using System.Drawing;

namespace renvofen.micaps3
{
	/// <summary>
	/// 图层基类：宿主程序加载的每个图层都从它派生
	/// </summary>
	public abstract class C_ChartBase
	{
		public DateTime DeadDateTime;
		public string RegisteredName;
		public string iniFileName;
		public string cb_filename;
		public int cb_fileType;
		public C_Map map;

		public abstract int Z_Order { get; set; }
		public abstract void AddLayer(ArrayList list);
		public abstract void beforeDispose();
		public abstract object GetPropertyInstance();
		public abstract string Description();
		public abstract void setInifile(string filename);
		public abstract void Draw(Graphics pDC);
		public abstract DateTime NextDateTime();
		public abstract DateTime PreviousDateTime();
		public abstract string ReadXmlFile(string filename);
		public abstract string ReadFile(string filename);
		public abstract string ReadDB(object obj);
		public abstract DateTime getDateTimeFromFilename(string filename, out DateTime basetime, out int fcstminutes);
		public abstract string getFilenameByTimeInterval(string fullPathFile, int prevOrNext, DateTime specialTime, out double realInterval);
		public abstract void ProcessMouseMove(int mouseId, int statusId, int KEYStatus, int x, int y);
		public abstract void ProcessMouseDown(int mouseId, int statusId, int KEYStatus, int x, int y);
	}

	/// <summary>
	/// 图层及其叠放次序
	/// </summary>
	public class LayerZOrder
	{
		public C_ChartBase obj;
		public int zOrder;
	}

	/// <summary>
	/// 图层请求宿主程序读入数据
	/// </summary>
	public delegate void DataChangedBySelf(string command, object para);

	public interface IDataChangedBySelf
	{
		event DataChangedBySelf DataChanged;
	}
}
