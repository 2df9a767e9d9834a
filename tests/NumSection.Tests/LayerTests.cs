using System;
using System.Collections;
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
    /// The layer driven as the host stand-in drives it: settings, Draw on each paint, map clicks.
    /// </summary>
    public class LayerTests
    {
        [Fact]
        public void HostLoadsLayerAndTwoClicksDrawIsolinesOrWindBarbs()
        {
            // a click before either window was ever opened is ignored
            if (numSectionTestFormat.pdis != null)
                numSectionTestFormat.pdis.Dispose();
            // With pdis cleared, the new layer has no profile window to send the click to. The
            // click has no assertion: it passes as long as it does not throw.
            numSectionTestFormat.pdis = null;
            C_numSection_O closed = new C_numSection_O();
            closed.setInifile(Path.Combine(Data.Root, "none.ini"));
            closed.map = new C_Map { ViewWidget = new Panel { Width = 700, Height = 500 } };
            Ui.Click(closed, 80f, 45f);

            HostForm host = Ui.Host();
            C_numSection_O layer = Ui.Layer(host);
            // AddLayer put one LayerZOrder into the host's list, holding the layer itself at
            // z-order 150.
            LayerZOrder entry = (LayerZOrder)Ui.Get<ArrayList>(host, "layers")[0];
            Assert.Same(layer, entry.obj);
            Assert.Equal(150, entry.zOrder);
            Assert.Equal("格点剖面", layer.Description());
            // The profile-window switch starts on, which is why the paint in Ui.Host has already
            // opened pdis.
            Assert.True(((C_numSection_Property)layer.GetPropertyInstance()).显示剖面窗口);

            profileDisplay pdis = numSectionTestFormat.pdis;
            Assert.True(pdis.Visible && pdis.sProperty.iniOK);
            ListBox elements = Ui.Get<ListBox>(pdis, "listBox1");
            // The two element folders written by Data.Create, 高度 and 风, are listed.
            Assert.Equal(2, elements.Items.Count);
            Assert.Contains("风", elements.Items.Cast<string>());
            Ui.Pick(pdis, "listBox1", "高度");
            // Runs are listed newest first: Data.Name(0) is the latest of the four written.
            Assert.Equal(Data.Name(0), Ui.Get<ListBox>(pdis, "listBox2").Items[0]);
            Ui.Pick(pdis, "listBox2", Data.Name(0));
            // The two clicks are the ends of the section line along 45°N. Height is drawn as blue
            // isolines inside XOYR, with no red barbs.
            Ui.Click(layer, 80f, 45f);
            Ui.Click(layer, 130f, 45f);
            // The bitmap is fetched once and counted again after the wind section, so the window
            // redraws into this same Bitmap object.
            Bitmap bmp = Ui.Get<Bitmap>(pdis, "bmp");
            Assert.True(Ui.Count(bmp, pdis.XOYR, Ui.Blue) > 200);
            Assert.Equal(0, Ui.Count(bmp, pdis.XOYR, Ui.Red));
            Assert.NotNull(Ui.Get<ColorLegend>(pdis, "cB").colorBarBitmap);

            // Switching to 风 and clicking the same line again replaces the isolines with red
            // barbs, so no blue may remain.
            Ui.Pick(pdis, "listBox1", "风");
            Ui.Pick(pdis, "listBox2", Data.Name(0));
            Ui.Click(layer, 80f, 45f);
            Ui.Click(layer, 130f, 45f);
            Assert.True(Ui.Count(bmp, pdis.XOYR, Ui.Red) > 200);
            Assert.Equal(0, Ui.Count(bmp, pdis.XOYR, Ui.Blue));

            // The host's FormClosing calls the layer's beforeDispose; afterwards the profile
            // window must be disposed.
            host.Close();
            Assert.True(pdis.IsDisposed);
        }

        [Fact]
        public void SettingEditsReadAgainAndRedraw()
        {
            HostForm host = Ui.Host();
            profileDisplay pdis = numSectionTestFormat.pdis;
            Ui.Pick(pdis, "listBox1", "高度");
            Ui.Pick(pdis, "listBox2", Data.Name(0));

            // After the edit of 5, the setting holds 13.
            Ui.Edit(pdis.propertyGrid1, "等值线的线数", 5);
            Assert.Equal(13, pdis.sProperty.等值线的线数);
            // Turning overlay display on switches the title off.
            Ui.Edit(pdis.propertyGrid1, "叠加显示", true);
            Assert.False(pdis.sProperty.标题显示);
            // A new start longitude makes the window read the section again: all seven levels, the
            // first starting at 100°E.
            Ui.Edit(pdis.propertyGrid1, "起始点经度", 100.0);
            SpaceSection space = Ui.Get<SpaceSection>(pdis, "space");
            Assert.Equal(Data.Levels.Length, space.ListValue.Count);
            Assert.Equal(100f, ((LayerJWPoints)space.ListValue[0]).StartLon);
            host.Close();
        }

        [Fact]
        public void ClosingTheWindowsTurnsTheirSwitchesOff()
        {
            HostForm host = Ui.Host();
            C_numSection_O layer = Ui.Layer(host);
            C_numSection_Property property = (C_numSection_Property)layer.GetPropertyInstance();
            numSectionTestFormat.pdis.Close();
            Assert.False(property.显示剖面窗口);

            // The next paint, forced by Ui.Pump, opens the window through the layer's Draw.
            property.显示时间剖面 = true;
            Ui.Pump(host);
            Assert.True(numSectionTestFormat.tdis.Visible);
            numSectionTestFormat.tdis.Close();
            Assert.False(property.显示时间剖面);
            host.Close();
        }

        [Fact]
        public void TimeSectionHasOneColumnPerTimeAndOneRowPerLevel()
        {
            HostForm host = Ui.Host();
            C_numSection_O layer = Ui.Layer(host);
            C_numSection_Property property = (C_numSection_Property)layer.GetPropertyInstance();
            property.显示剖面窗口 = false;
            property.显示时间剖面 = true;
            Ui.Pump(host);
            timeprofile tdis = numSectionTestFormat.tdis;
            Ui.Pick(tdis, "listBox1", "高度");
            // A time section needs only one point, so a single click is enough.
            Ui.Click(layer, 100f, 40f);

            TimeSection time = Ui.Get<TimeSection>(tdis, "time");
            // There is one column per run (the four written by Data.Create) and one row per level.
            Assert.Equal(4, time.xju.Length);
            Assert.Equal(Data.Levels.Length, time.yju.Length);
            Assert.Equal(4 * Data.Levels.Length, time.ListSelectValuePoints.Count);
            JWPoint first = (JWPoint)time.ListSelectValuePoints[0];
            Assert.Equal(Data.Base.AddHours(-36), first.time);
            // The first point is the oldest run (k = 3) at level 100: lat + (1000 − 100)/10 + k =
            // 40 + 90 + 3 = 133.
            Assert.Equal(40f + 90f + 3f, first.Value, 3);
            Assert.True(Ui.Count(Ui.Get<Bitmap>(tdis, "bmp"), tdis.XOYR, Ui.Blue) > 200);
            host.Close();
            Assert.True(tdis.IsDisposed);

            // a level missing at the point keeps its missing value out of the range
            string folder = Data.Folder();
            foreach (int hour in new[] { 0, 12 })
            {
                string name = "261218" + hour.ToString("00") + ".000";
                Data.Write(Path.Combine(folder, "500"), name, 4, new DateTime(2026, 12, 18, hour, 0, 0), 500, (lon, lat) => lat, null);
                // 9999 stands for a missing value at 100°E, 40°N on the 850 level, in both runs.
                Data.Write(Path.Combine(folder, "850"), name, 4, new DateTime(2026, 12, 18, hour, 0, 0), 850, (lon, lat) => lon == 100 && lat == 40 ? 9999 : lat, null);
            }
            time = new TimeSection();
            time.readAllFiles(folder, 100f, 40f, new DateTime(2026, 12, 18), new DateTime(2026, 12, 17), new DateTime(2026, 12, 19), 240, 6, 70f, 10f, 140f, 60f);
            // Two runs times two levels give four points. The maximum stays 40, the plain
            // latitude, so the 9999 entries are left out.
            Assert.Equal(4, time.ListSelectValuePoints.Count);
            Assert.Equal(40f, time.numMax, 3);
        }

        [Fact]
        public void ReadFileOfAListOpensTheWindowOnTheListedFiles()
        {
            string list = Path.Combine(Data.Root, "高度", "list.txt");
            // After the header, only the three lines that lead from Data.Root to existing 高度 grids
            // become levels; skipped/line names no file.
            File.WriteAllText(list, "diamond 18 list\n1\n2\n3\n3\nskipped/line\n高度/1000/" + Data.Name(0) + "\n高度/500/" + Data.Name(0) + "\n高度/100/" + Data.Name(0) + "\n");
            try
            {
                HostForm host = Ui.Host(list);
                profileDisplay pdis = numSectionTestFormat.pdis;
                Assert.False(Ui.Get<ListBox>(pdis, "listBox1").Enabled);
                Assert.Equal(3, Ui.Get<SpaceSection>(pdis, "space").ListValue.Count);
                Ui.Click(Ui.Layer(host), 80f, 45f);
                Ui.Click(Ui.Layer(host), 130f, 45f);
                Assert.True(Ui.Count(Ui.Get<Bitmap>(pdis, "bmp"), pdis.XOYR, Ui.Blue) > 200);
                host.Close();
            }
            finally
            {
                // readingMicaps18 is static. It is cleared here even when an assert fails, so it
                // cannot carry into later tests.
                profileDisplay.readingMicaps18 = false;
            }
        }

        [Fact]
        public void OpenFileButtonRaisesDataChangedWithTheFilePath()
        {
            HostForm host = Ui.Host();
            string raised = null;
            Ui.Layer(host).DataChanged += (command, para) => raised = (string)para;
            profileDisplay pdis = numSectionTestFormat.pdis;
            Ui.Pick(pdis, "listBox1", "高度");
            Ui.Pick(pdis, "listBox2", Data.Name(1));
            // The open-file button raises DataChanged with the chosen run's file under the 500
            // level folder.
            Ui.Get<Button>(pdis, "button4").PerformClick();
            // The path is turned to '/' separators, which matches Path.Combine only where the
            // directory separator is '/'.
            Assert.Equal(Path.Combine(Data.Root, "高度", "500", Data.Name(1)), raised.Replace('\\', '/'));
            host.Close();
        }

        [Fact]
        public void FileTimeHelpersAnswerForFilesOfALevelFolder()
        {
            string folder = Path.Combine(Data.Folder(), "500");
            Directory.CreateDirectory(folder);
            // Empty files are enough, because only their names are read.
            foreach (string name in new[] { "26121800.000", "26121800.012", "26121812.006" })
                File.WriteAllText(Path.Combine(folder, name), "");
            C_numSection_O layer = new C_numSection_O();
            DateTime basetime;
            int minutes;
            // Run hour 00 plus the 012 suffix gives a valid time 12 hours after the base time,
            // i.e. 12 × 60 = 720 minutes.
            Assert.Equal(new DateTime(2026, 12, 18, 12, 0, 0), layer.getDateTimeFromFilename(Path.Combine(folder, "26121800.012"), out basetime, out minutes));
            Assert.Equal(new DateTime(2026, 12, 18), basetime);
            Assert.Equal(720, minutes);

            double interval;
            // The three files are valid at 00:00, 12:00 and 18:00. The one returned, valid at
            // 18:00, lies 60 minutes from the 17:00 target, which is the interval given back.
            Assert.Equal(Path.Combine(folder, "26121812.006"), layer.getFilenameByTimeInterval(Path.Combine(folder, "26121800.000"), 0, new DateTime(2026, 12, 18, 17, 0, 0), out interval));
            Assert.Equal(60d, interval);
        }
    }
}
