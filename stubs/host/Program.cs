// Stand-in for the host program: one window whose map view draws a lon/lat graticule and
// hands paints, clicks and the property panel to the layer, as the real host does.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace renvofen.micaps3
{
	public class HostForm : Form
	{
		private Panel view = new Panel();
		private PropertyGrid propertyGrid = new PropertyGrid();
		private Label status = new Label();
		private C_ChartBase layer;
		private ArrayList layers = new ArrayList();

		public HostForm(string file)
		{
			Text = "Host";
			ClientSize = new Size(1100, 860);
			view.Dock = DockStyle.Fill;
			view.BackColor = Color.White;
			propertyGrid.Dock = DockStyle.Right;
			propertyGrid.Width = 220;
			status.Dock = DockStyle.Bottom;
			status.Height = 20;
			Controls.Add(view);
			Controls.Add(propertyGrid);
			Controls.Add(status);
			GlobalRes.currentGraphics = view;
			GlobalRes.vireAreaHeight = view.Height;
			view.Resize += (s, e) => GlobalRes.vireAreaHeight = view.Height;

			//按类型名加载图层
			layer = (C_ChartBase)Activator.CreateInstance(Type.GetType("renvofen.micaps3.C_numSection_O, NumSection", true));
			layer.map = new C_Map();
			layer.map.ViewWidget = view;
			layer.setInifile(Application.StartupPath + @"\modual\numsection\numsection.ini");
			layer.AddLayer(layers);
			Text = "Host - " + layer.Description();
			if (layer is IDataChangedBySelf)
				((IDataChangedBySelf)layer).DataChanged += (command, para) => status.Text = command + ": " + para;
			propertyGrid.SelectedObject = layer.GetPropertyInstance();
			propertyGrid.PropertyValueChanged += (s, e) => view.Invalidate();
			if (file != null)
				status.Text = layer.ReadFile(file) + ": " + file;

			view.Paint += view_Paint;
			view.MouseDown += (s, e) => { if (e.Button == MouseButtons.Left) layer.ProcessMouseDown(0, 0, 0, e.X, e.Y); };
			view.MouseMove += (s, e) => layer.ProcessMouseMove(0, 0, 0, e.X, e.Y);
			FormClosing += (s, e) => layer.beforeDispose();
		}

		//经纬网
		private void view_Paint(object sender, PaintEventArgs e)
		{
			C_Map map = layer.map;
			Pen pen = new Pen(Color.LightGray);
			Font font = new Font(FontFamily.GenericSansSerif, 8f);
			float x = 0f, y = 0f, x2 = 0f, y2 = 0f;
			for (float lon = map.MinLon; lon <= map.MaxLon; lon += 10f)
			{
				map.ScrTY(lon, map.MinLat, ref x, ref y);
				map.ScrTY(lon, map.MaxLat, ref x2, ref y2);
				e.Graphics.DrawLine(pen, x, y, x2, y2);
				e.Graphics.DrawString(lon + "E", font, Brushes.Gray, x + 2, 2);
			}
			for (float lat = map.MinLat; lat <= map.MaxLat; lat += 10f)
			{
				map.ScrTY(map.MinLon, lat, ref x, ref y);
				map.ScrTY(map.MaxLon, lat, ref x2, ref y2);
				e.Graphics.DrawLine(pen, x, y, x2, y2);
				e.Graphics.DrawString(lat + "N", font, Brushes.Gray, 2, y - 14);
			}
			layer.Draw(e.Graphics);
			propertyGrid.Refresh();//图层可能改变了自己的开关
		}

		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(new HostForm(args.Length > 0 ? args[0] : null));
		}
	}
}
