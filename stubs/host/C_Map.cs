// Stand-in for the host program's map projection: one plain linear mapping of a fixed
// lon/lat box onto the host's view control.
using System.Windows.Forms;

namespace renvofen.micaps3
{
	public class C_Map
	{
		public Control ViewWidget;
		public float MinLon = 70f;
		public float MaxLon = 140f;
		public float MinLat = 10f;
		public float MaxLat = 60f;

		//经纬度 → 屏幕像素
		public void ScrTY(float lon, float lat, ref float x, ref float y)
		{
			x = (lon - MinLon) / (MaxLon - MinLon) * ViewWidget.ClientSize.Width;
			y = (MaxLat - lat) / (MaxLat - MinLat) * ViewWidget.ClientSize.Height;
		}

		//经纬度 → 绘图像素（与屏幕相同）
		public void MemTY(float lon, float lat, ref float x, ref float y)
		{
			ScrTY(lon, lat, ref x, ref y);
		}

		//屏幕像素 → 经纬度
		public void RevScrTY(float x, float y, ref float lon, ref float lat)
		{
			lon = MinLon + x / ViewWidget.ClientSize.Width * (MaxLon - MinLon);
			lat = MaxLat - y / ViewWidget.ClientSize.Height * (MaxLat - MinLat);
		}
	}
}
