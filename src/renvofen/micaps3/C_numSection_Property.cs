/*
 * Two display switches read from the layer's ini file through IniIO; a missing file leaves both
 * false.
 */
using System.IO;

namespace renvofen.micaps3
{
	/// <summary>
	/// 格点剖面图层的属性，由图层的配置文件读入
	/// </summary>
	public class C_numSection_Property
	{
		public bool 显示剖面窗口 { get; set; }
		public bool 显示时间剖面 { get; set; }

		public C_numSection_Property(string iniFileName)
		{
			if (File.Exists(iniFileName))
				NumSection_Old.IniIO.getIni(iniFileName, this);
		}
	}
}
