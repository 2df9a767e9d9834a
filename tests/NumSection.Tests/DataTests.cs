/*
 * Checks the layer's data and drawing code without any window. Data.Write puts test grids covering
 * 70–140°E and 60–10°N at 2.5° steps into per-level folders. Section and SpaceSection read those
 * grids back and cut sections from them. IsoLine and Wind draw into bitmaps, and Ui.Count checks
 * the pixels. Other tests cover colour schemes from the output folder's M3_Color.xml and a
 * settings round trip through IniIO.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NumSection_Old;
using renvofen.micaps3;
using Xunit;

namespace NumSection.Tests
{
    /// <summary>
    /// The grid reader, the section along a line, the settings file and the drawing of isolines and wind.
    /// </summary>
    public class DataTests
    {
        static readonly DateTime Date = new DateTime(2026, 12, 18);
        /// <summary>
        /// The name follows the YYMMDDHH.FFF pattern: the run hour 00 of Date and a 012 suffix,
        /// which matches the 12 forecast hours passed to Data.Write below.
        /// </summary>
        const string Name = "26121800.012";

        [Fact]
        public void ReadDataReadsEveryLevelOfTheFileNameInTheRegion()
        {
            string folder = Data.Folder();
            // Kind 4 is a scalar grid and kind 11 a u/v pair, as Data.Write lays them out. Both
            // carry 12 forecast hours, so the time read back is Date plus 12 hours.
            Data.Write(Path.Combine(folder, "850"), Name, 4, Date, 850, (lon, lat) => lon + lat * 100, null, 12);
            Data.Write(Path.Combine(folder, "500"), Name, 11, Date, 500, (lon, lat) => lon - 100, (lon, lat) => lat - 30, 12);
            Directory.CreateDirectory(Path.Combine(folder, "600"));
            // A file of another kind in a level folder is passed over, so only the 850 and 500
            // levels reach ListValue.
            File.WriteAllText(Path.Combine(folder, "600", Name), "diamond 3 other\n26 12 18 0 12 600\n");
            Section section = new Section();
            section.readData(folder, Name, 100f, 20f, 110f, 30f);

            Assert.Equal(2, section.ListValue.Count);
            // The wind level comes first and the height level second in ListValue.
            LayerJWPoints wind = (LayerJWPoints)section.ListValue[0], height = (LayerJWPoints)section.ListValue[1];
            Assert.Equal(850f, height.height);
            Assert.Equal(Date.AddHours(12), height.time);
            // The region 100–110°E, 20–30°N holds 5 × 5 grid points at 2.5° spacing, hence 25. Its
            // longitudes are cut to the region, while its latitude bounds stay those of the whole
            // file (10–60).
            Assert.Equal(25, height.ListPointsValue.Count);
            Assert.Equal(new float[] { 10f, 60f, 2.5f, 100f, 110f }, new[] { height.MinLat, height.MaxLat, height.LatDistance, height.StartLon, height.EndLon });
            // At 105°E, 25°N the field lon + lat·100 gives 105 + 2500 = 2605. 112.5°E lies outside
            // the region, so getPoint gives null.
            Assert.Equal(105f + 2500f, height.getPoint(105f, 25f).Value);
            Assert.Null(height.getPoint(112.5f, 25f));

            JWPoint w = wind.getPoint(105f, 25f);
            // u = 105 − 100 = 5 and v = 25 − 30 = −5, so Value is the speed √(5² + 5²) = √50.
            Assert.Equal(new float[] { 5f, -5f, (float)Math.Sqrt(50) }, new[] { w.ValueU, w.ValueV, w.Value });
        }

        [Fact]
        public void SectionAlongAGridRowOrAcrossRowsGivesTheGridsOwnValues()
        {
            string folder = Data.Folder();
            // The field equals the latitude and the whole grid is read, so every sampled value
            // must equal the latitude of its point.
            Data.Write(Path.Combine(folder, "850"), Name, 4, Date, 850, (lon, lat) => lat, null);
            SpaceSection space = new SpaceSection();
            space.readFile(folder, Name, 70f, 10f, 140f, 60f);

            // A line along the 30°N row meets grid points at 100, 102.5, 105, 107.5 and 110°E:
            // five points, all exactly 30.
            space.getListPoints(new PointF(100f, 30f), new PointF(110f, 30f));
            Assert.Equal(5, space.ListSelectValuePoints.Count);
            foreach (JWPoint p in space.ListSelectValuePoints)
                Assert.Equal(30f, p.Value, 3);

            // A slightly sloped line still gives five points. Their values lie between the 30°N
            // and 32.5°N rows and equal each point's own latitude.
            space.getListPoints(new PointF(100f, 30f), new PointF(110f, 31f));
            Assert.Equal(5, space.ListSelectValuePoints.Count);
            foreach (JWPoint p in space.ListSelectValuePoints)
                Assert.Equal(p.Lat, p.Value, 3);

            // a steep line crosses the columns between two longitudes
            string across = Data.Folder();
            Data.Write(Path.Combine(across, "850"), Name, 4, Date, 850, (lon, lat) => lon, null);
            space = new SpaceSection();
            space.readFile(across, Name, 70f, 10f, 140f, 60f);
            space.getListPoints(new PointF(100f, 30f), new PointF(101f, 40f));
            Assert.NotEmpty(space.ListSelectValuePoints);
            foreach (JWPoint p in space.ListSelectValuePoints)
                Assert.Equal(p.Lon, p.Value, 3);
        }

        [Fact]
        public void IsolinesAppearOnlyWhereTheValuesCrossTheLevels()
        {
            // columns at x = 10, 30, 50, 70, 90 with values 0, 0, 10, 10, 10: every level lies between x = 30 and 50
            ArrayList points = new ArrayList(), colours = new ArrayList();
            // Column i and row j of the points are given by JWPoint's first two arguments. Columns
            // 0–1 hold 0 and columns 2–4 hold 10, so every level between 0 and 10 falls between
            // the second and third columns.
            for (int j = 0; j < 4; j++)
                for (int i = 0; i < 5; i++)
                    points.Add(new JWPoint(i, j, 0f, Date, i < 2 ? 0f : 10f));
            for (int i = 0; i < 13; i++)
                colours.Add(Color.Gray);
            Bitmap bmp = new Bitmap(120, 100);
            // The first entry of each spacing array places the first column or row, and the rest
            // are steps: x = 10, 30, 50, 70, 90 and y = 10, 30, 50, 70.
            using (Graphics g = Graphics.FromImage(bmp))
                new IsoLine().isoLine(g, points, new float[] { 10, 20, 20, 20, 20 }, new float[] { 10, 20, 20, 20 }, 0f, 10f, colours);

            // The band x = 31–52 must hold the lines. Left of x = 28 and right of x = 54, where
            // neighbouring values are equal, no line may appear.
            Assert.True(Ui.Count(bmp, new RectangleF(31, 10, 21, 60), Ui.Blue) > 100);
            Assert.Equal(0, Ui.Count(bmp, new RectangleF(0, 0, 28, 100), Ui.Blue) + Ui.Count(bmp, new RectangleF(54, 0, 66, 100), Ui.Blue));
        }

        [Fact]
        public void WindFromTheSouthHasItsStaffBelowThePoint()
        {
            Bitmap bmp = new Bitmap(100, 100);
            ArrayList points = new ArrayList();
            JWPoint point = new JWPoint(0f, 0f, 0f, Date, 5f, 0f, 5f);
            // The point's screen position is set directly to the bitmap centre (50, 50).
            point.X = 50f;
            point.Y = 50f;
            points.Add(point);
            using (Graphics g = Graphics.FromImage(bmp))
                new Wind().DrawWind(g, new Pen(Color.Red, 2), points);

            // Screen y grows downward, so a staff below the point shows as red from y = 56 on, and
            // none may appear above y = 46. The band 46–56 around the point is not checked.
            Assert.True(Ui.Count(bmp, new RectangleF(0, 56, 100, 44), Ui.Red) > 10);
            Assert.Equal(0, Ui.Count(bmp, new RectangleF(0, 0, 100, 46), Ui.Red));
        }

        [Fact]
        public void ColourSchemesSpreadEvenlyKeepTheirTransparencyAndUnknownNamesAreEmpty()
        {
            CColorList list = new CColorList { SumGrade = 4 };
            list.PointColor.Add(Color.FromArgb(0, 0, 0));
            list.PointColor.Add(Color.FromArgb(255, 0, 0));
            // With 4 grades, black and red are spread evenly: red steps of 255 / 3 = 85, allowing
            // one either way for rounding.
            Color[] spread = list.AColor.Cast<Color>().ToArray();
            Assert.Equal(4, spread.Length);
            for (int i = 1; i < spread.Length; i++)
                Assert.InRange(spread[i].R - spread[i - 1].R, 84, 86);

            list.diaphaneity = 100;
            Assert.Equal(new[] { 100, 100, 100, 100 }, list.AColor.Cast<Color>().Select(c => (int)c.A));

            // An unknown scheme name gives a list with no colours rather than null.
            CWtColor.LoadFromXml(Path.Combine(Application.StartupPath, "M3_Color.xml"));
            Assert.Equal("红_蓝", CWtColor.GetColorListFromName("红_蓝").Name);
            Assert.Empty(CWtColor.GetColorListFromName("无此方案").PointColor);
        }

        [Fact]
        public void SettingsWrittenAndReadBackKeepEveryValue()
        {
            SpaceProperty written = new SpaceProperty
            {
                资料路径 = "/data/x", 起始点经度 = 71.5, 起始点纬度 = 11.5, 终止点经度 = 139.5, 终止点纬度 = 59.5, 叠加显示 = true,
                字体字号 = new Font(FontFamily.GenericSerif, 11f), 点画笔颜色 = Color.FromArgb(1, 2, 3), 点显示 = true, 标题显示 = false,
                主框架等值线显示高度 = "700", 配色方案 = "红_蓝", 等值线显示 = false, 等值线画笔颜色 = Color.Green, 等值线的线数 = 17
            };
            // Data.Folder gives a new temporary name, so the settings file does not exist before
            // setIni writes it.
            string file = Data.Folder() + ".ini";
            Assert.True(IniIO.setIni(file, written));
            SpaceProperty read = new SpaceProperty();
            Assert.True(IniIO.getIni(file, read));
            // Values are compared as invariant strings through each property's TypeConverter. A
            // Font or Color read back as a new object therefore matches whenever its text form
            // does.
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(written))
                Assert.Equal(p.Converter.ConvertToInvariantString(p.GetValue(written)), p.Converter.ConvertToInvariantString(p.GetValue(read)));

            // A value that cannot be converted to the integer isoline count makes getIni report
            // failure.
            File.WriteAllText(file, "等值线的线数=many\n");
            Assert.False(IniIO.getIni(file, read));
        }
    }
}
