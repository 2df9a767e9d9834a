// Stand-in for the host program's global settings and the three drawing helpers that the
// layer calls. The values are plain defaults; the host start sets the view-related ones.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace renvofen.micaps3
{
	public static class GlobalRes
	{
		public static StreamWriter micapsLog = null;
		public static bool noMessageBox = false;
		public static bool saveWMF = true;
		public static string currentToolBarRegisterModualName = "RENVOFEN_MICAPS3_MAIN";
		public static bool popFormDisplayAlone = false;//剖面窗口是否单独弹出
		public static bool popFormDisplayScn2 = false;//是否弹到第二屏
		public static Screen[] screens = Screen.AllScreens;
		public static int screenNum = screens.Length;
		public static int vireAreaHeight = 600;//地图视图的高度
		public static Control currentGraphics;//地图视图

		/// <summary>
		/// 取整的等值线间隔（1、2、5×10ⁿ），使最小值与最大值之间不多于maxLines条线；返回线数
		/// </summary>
		public static int getIsolineInterval(float[] grid, int cols, int rows, float undef, int maxLines, ref float start, ref float interval, ref float interval2)
		{
			float min = float.MaxValue, max = float.MinValue;
			for (int i = 0; i < cols * rows && i < grid.Length; i++)
			{
				if (grid[i] == undef)
					continue;
				min = Math.Min(min, grid[i]);
				max = Math.Max(max, grid[i]);
			}
			if (min > max)
				min = max = 0f;
			if (maxLines < 1)
				maxLines = 1;
			double step = Math.Pow(10, Math.Floor(Math.Log10(Math.Max(max - min, 1e-6) / maxLines)));
			double[] factors = { 1, 2, 5 };
			double d;
			for (int k = 0; ; k++)
			{
				d = factors[k % 3] * step * Math.Pow(10, k / 3);
				if (Math.Floor(max / d) - Math.Ceiling(min / d) + 1 <= maxLines)
					break;
			}
			start = (float)(Math.Ceiling(min / d) * d);
			interval = interval2 = (float)d;
			int count = (int)Math.Floor((max - start) / d + 1e-6) + 1;
			return count < 1 ? 1 : count;
		}

		/// <summary>
		/// 过points[first..last]的光滑曲线（Catmull-Rom），每段steps个点，保留首末点
		/// </summary>
		public static PointF[] Spline3(int n, PointF[] points, int first, int last, int steps, ref int count)
		{
			if (steps < 1)
				steps = 1;
			PointF[] result = new PointF[(last - first) * steps + 1];
			count = 0;
			for (int i = first; i < last; i++)
			{
				PointF p0 = points[i > first ? i - 1 : i], p1 = points[i], p2 = points[i + 1], p3 = points[i + 1 < last ? i + 2 : i + 1];
				for (int s = 0; s < steps; s++)
				{
					float t = (float)s / steps, t2 = t * t, t3 = t2 * t;
					result[count++] = new PointF(
						0.5f * (2 * p1.X + (p2.X - p0.X) * t + (2 * p0.X - 5 * p1.X + 4 * p2.X - p3.X) * t2 + (3 * p1.X - p0.X - 3 * p2.X + p3.X) * t3),
						0.5f * (2 * p1.Y + (p2.Y - p0.Y) * t + (2 * p0.Y - 5 * p1.Y + 4 * p2.Y - p3.Y) * t2 + (3 * p1.Y - p0.Y - 3 * p2.Y + p3.Y) * t3));
				}
			}
			result[count++] = points[last];
			return result;
		}

		/// <summary>
		/// 风羽：杆指向风的来向（angle为风矢量方向，度，自东逆时针），半羽2、全羽4、三角旗20 m/s
		/// </summary>
		public static void DrawWind(Graphics g, PointF at, float speed, float angle, float scale, Pen pen, int style)
		{
			int n = (int)Math.Round(speed / 2f);
			if (n == 0)
			{
				g.DrawEllipse(pen, at.X - 2 * scale, at.Y - 2 * scale, 4 * scale, 4 * scale);
				return;
			}
			double a = (angle + 180.0) * Math.PI / 180.0;
			float dx = (float)Math.Cos(a), dy = -(float)Math.Sin(a);//屏幕y向下
			float len = 12f * scale, barb = 6f * scale, gap = 2.5f * scale;
			g.DrawLine(pen, at.X, at.Y, at.X + dx * len, at.Y + dy * len);
			float fx = -dy * barb + dx * barb * 0.4f, fy = dx * barb + dy * barb * 0.4f;
			float pos = len;
			for (int i = 0; i < n / 10; i++, pos -= gap * 2)
			{
				PointF[] flag = { new PointF(at.X + dx * pos, at.Y + dy * pos), new PointF(at.X + dx * pos - dy * barb, at.Y + dy * pos + dx * barb),
					new PointF(at.X + dx * (pos - gap * 1.6f), at.Y + dy * (pos - gap * 1.6f)) };
				g.FillPolygon(new SolidBrush(pen.Color), flag);
			}
			for (int i = 0; i < n % 10 / 2; i++, pos -= gap)
				g.DrawLine(pen, at.X + dx * pos, at.Y + dy * pos, at.X + dx * pos + fx, at.Y + dy * pos + fy);
			if (n % 2 == 1)
			{
				if (pos == len)
					pos -= gap;
				g.DrawLine(pen, at.X + dx * pos, at.Y + dy * pos, at.X + dx * pos + fx / 2, at.Y + dy * pos + fy / 2);
			}
		}
	}
}
