using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NumSection_Old;
using renvofen.micaps3;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NumSection.Tests
{
    /// <summary>
    /// Grid files under 资料路径/&lt;element&gt;/&lt;level&gt;/YYMMDDHH.FFF, and the shipped settings of the
    /// test's output folder pointed at them.
    /// </summary>
    static class Data
    {
        public static readonly int[] Levels = { 1000, 850, 700, 500, 300, 200, 100 };
        public static readonly DateTime Base = DateTime.Now.Date.AddHours(-12);
        public static readonly string Root = Create();
        /// <summary>A new folder name under the temporary folder.</summary>
        public static string Folder() { return Path.Combine(Path.GetTempPath(), "numsection-" + Guid.NewGuid().ToString("N")); }
        public static string Name(int k) { return Base.AddHours(-12 * k).ToString("yyMMddHH") + ".000"; }

        static string Create()
        {
            // starts Mono's timer thread now: the runner's exit watchdog (Task.Delay) would otherwise start it while the runtime shuts down, which aborts the process
            System.Threading.Tasks.Task.Delay(1).Wait();
            string root = Folder();
            for (int k = 0; k < 4; k++)
                foreach (int lv in Levels)
                {
                    DateTime t = Base.AddHours(-12 * k);
                    // height: latitude plus a part that grows upward and with time; wind: u = lon - 100, v = lat - 30
                    Write(Path.Combine(root, "高度", lv.ToString()), Name(k), 4, t, lv, (lon, lat) => lat + (1000 - lv) / 10f + k, null);
                    Write(Path.Combine(root, "风", lv.ToString()), Name(k), 11, t, lv, (lon, lat) => lon - 100, (lon, lat) => lat - 30);
                }
            string ini = Path.Combine(Application.StartupPath, "modual", "numsection");
            foreach (string file in new[] { "spacesection.ini", "timesection.ini" })
            {
                string text = File.ReadAllText(Path.Combine(ini, file));
                text = Regex.Replace(text, "资料路径=.*", "资料路径=" + root);
                File.WriteAllText(Path.Combine(ini, file), Regex.Replace(text, "点显示=.*", "点显示=False"));
            }
            return root;
        }

        /// <summary>A grid of 70–140°E, 60–10°N by 2.5°, written from north to south.</summary>
        public static void Write(string folder, string name, int kind, DateTime t, int level, Func<float, float, float> f, Func<float, float, float> v, int hours = 0)
        {
            Directory.CreateDirectory(folder);
            string head = string.Format("diamond {0} test\n{1:yy} {1:%M} {1:%d} {1:%H} {3} {2} 2.5 -2.5 70 140 60 10 29 21", kind, t, level, hours);
            Func<Func<float, float, float>, string> grid = g => string.Join(" ",
                Enumerable.Range(0, 21).SelectMany(j => Enumerable.Range(0, 29).Select(i => g(70 + 2.5f * i, 60 - 2.5f * j).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture))));
            File.WriteAllText(Path.Combine(folder, name), head + (kind == 4 ? " 4 0 100 1 0\n" + grid(f) : "\n" + grid(f) + "\n" + grid(v)) + "\n");
        }
    }

    static class Ui
    {
        public static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>The host stand-in's window, shown and painted once: the layer's first Draw.</summary>
        public static HostForm Host(string file = null)
        {
            string root = Data.Root;//writes the data and points the shipped settings at it before the host reads them
            foreach (Form left in new Form[] { numSectionTestFormat.pdis, numSectionTestFormat.tdis })
                if (left != null)
                    left.Dispose();//a window that a failed test left open
            HostForm host = new HostForm(file);
            host.Show();
            Pump(host);
            return host;
        }

        public static C_numSection_O Layer(HostForm host) { return Get<C_numSection_O>(host, "layer"); }

        public static void Pump(HostForm host)
        {
            Application.DoEvents();
            host.Refresh();
            Application.DoEvents();
        }

        /// <summary>A left click on the map at lon/lat, as the host hands it on.</summary>
        public static void Click(C_numSection_O layer, float lon, float lat)
        {
            float x = 0f, y = 0f;
            layer.map.ScrTY(lon, lat, ref x, ref y);
            layer.ProcessMouseDown(0, 0, 0, (int)Math.Round(x), (int)Math.Round(y));
        }

        public static void Pick(Form window, string list, string item)
        {
            ListBox box = Get<ListBox>(window, list);
            box.SelectedIndex = box.Items.IndexOf(item);
        }

        /// <summary>Pixels of a pure colour inside a rectangle of a bitmap.</summary>
        public static int Count(Bitmap bmp, RectangleF r, Func<Color, bool> match)
        {
            int n = 0;
            for (int x = (int)r.Left; x < (int)r.Right; x++)
                for (int y = (int)r.Top; y < (int)r.Bottom; y++)
                    if (match(bmp.GetPixel(x, y)))
                        n++;
            return n;
        }

        public static bool Blue(Color c) { return c.B > 200 && c.R < 60 && c.G < 60; }
        public static bool Red(Color c) { return c.R > 200 && c.G < 60 && c.B < 60; }

        /// <summary>Changes a setting through the window's property grid, as a user edit does.</summary>
        public static void Edit(PropertyGrid grid, string label, object value)
        {
            GridItem item = grid.SelectedGridItem;
            while (item.Parent != null)
                item = item.Parent;
            item = Find(item, label);
            object old = item.Value;
            item.PropertyDescriptor.SetValue(grid.SelectedObject, value);
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(item, old) });
        }

        static GridItem Find(GridItem item, string label)
        {
            if (item.Label == label)
                return item;
            foreach (GridItem child in item.GridItems)
            {
                GridItem found = Find(child, label);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
