/*
 * Map layer that drives two windows held in static fields of numSectionTestFormat: a profile
 * window (pdis) and a time-profile window (tdis). The property flags 显示剖面窗口 and 显示时间剖面 decide
 * which one Draw creates, shows and refreshes. Draw hides the other window and clears the other
 * flag. ReadFile only records the file name in static fields of profileDisplay for that window to
 * use. Map clicks feed the active window. When a window is disposed it calls
 * HandleMessageFromPanel, which clears the matching flag or raises DataChanged. setInifile must
 * run first, because property stays null until then.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace renvofen.micaps3
{
	//格点剖面图层类，负责显示剖面窗口和时间剖面窗口，并处理地图上的选点
	public class C_numSection_O : C_ChartBase, IDataChangedBySelf
	{
		/// <summary>
		/// Created only in setInifile; Draw, ProcessMouseDown, GetPropertyInstance and
		/// HandleMessageFromPanel all read it.
		/// </summary>
		private C_numSection_Property property;
		public int iyear;
		public int imonth;
		public int iday;
		public int ihour;
		public int total_stations;
		public string file_description;
		/// <summary>
		/// Raised only for fromPanel -1 in HandleMessageFromPanel, with "READ_DATA_BY_MYSELF" and
		/// the file the profile window asks for.
		/// </summary>
		public event DataChangedBySelf DataChanged;
		/// <summary>
		/// While it is MinValue, Draw leaves the time window's end picker at its own default.
		/// </summary>
		private DateTime fileDate = DateTime.MinValue;
		public int tlnpStationSum = 0;
		public string[] tlnpStation = new string[5000];
		public float[] tlnpLon = new float[5000];
		public float[] tlnpLat = new float[5000];
		/// <summary>
		/// Number of filled entries in profileRoad, and also the index of the next click.
		/// </summary>
		private int currentPntNum4Profile = 0;//当前已选取的剖面路径点数
		/// <summary>
		/// Holds up to 20 clicked points as longitude in X and latitude in Y.
		/// </summary>
		private PointF[] profileRoad = new PointF[20];//剖面路径点（经纬度）
		/// <summary>
		/// Static, so reading or setting Z_Order on any instance affects all of them.
		/// </summary>
		protected static int z_order = 150;

		public C_numSection_O()
		{
			base.DeadDateTime = DateTime.MinValue;
			RegisteredName = "RENVOFEN_MICAPS3_NUMSECTION";
			file_description = "格点剖面";
			// Claims the global toolbar for this module; beforeDispose hands it back only if no
			// other module has taken it since.
			GlobalRes.currentToolBarRegisterModualName = "RENVOFEN_MICAPS3_NUMSECTION";
		}

		public override int Z_Order
		{
			get { return z_order; }
			set { z_order = value; }
		}

		public override void AddLayer(ArrayList list)
		{
			LayerZOrder layer = new LayerZOrder();
			layer.obj = this;
			layer.zOrder = 150;
			list.Add(layer);
		}

		~C_numSection_O()
		{
		}

		/// <summary>
		/// Hides and disposes both static windows but leaves the fields pointing at the disposed
		/// forms. Draw detects this through IsDisposed and builds new ones.
		/// </summary>
		public override void beforeDispose()
		{
			if (GlobalRes.currentToolBarRegisterModualName == "RENVOFEN_MICAPS3_NUMSECTION")
				GlobalRes.currentToolBarRegisterModualName = "RENVOFEN_MICAPS3_MAIN";
			if (numSectionTestFormat.pdis != null)
			{
				numSectionTestFormat.pdis.Visible = false;
				numSectionTestFormat.pdis.Dispose();
			}
			if (numSectionTestFormat.tdis != null)
			{
				numSectionTestFormat.tdis.Visible = false;
				numSectionTestFormat.tdis.Dispose();
			}
		}

		/// <summary>
		/// Ignores every call in which panelDisposed is false. For the rest, fromPanel 1 turns the
		/// profile flag off, 2 turns the time-profile flag off, 0 only logs, and -1 asks the host
		/// to load data. Any other value does nothing.
		/// </summary>
		public void HandleMessageFromPanel(bool panelDisposed, int fromPanel, string type, object para)
		{
			if (!panelDisposed)
				return;
			if (fromPanel == 1)
			{
				property.显示剖面窗口 = false;
				if (GlobalRes.micapsLog != null)
					GlobalRes.micapsLog.WriteLine("TLNP设置属性--剖面窗口_显示剖面窗口 = false" + DateTime.Now.ToLongTimeString());
			}
			else if (fromPanel == 0)
			{
				if (GlobalRes.micapsLog != null)
					GlobalRes.micapsLog.WriteLine("TLNP设置属性--TlnP窗口" + DateTime.Now.ToLongTimeString());
			}
			else if (fromPanel == 2)
			{
				property.显示时间剖面 = false;
			}
			else if (fromPanel == -1)
			{
				// Relies on pdis being set, since only the profile window reports -1.
				string needDisplayFile = numSectionTestFormat.pdis.needDisplayFile;
				if (DataChanged == null)
				{
					if (!GlobalRes.noMessageBox)
						MessageBox.Show("空接口函数调用");
				}
				else
				{
					DataChanged("READ_DATA_BY_MYSELF", needDisplayFile);
				}
			}
		}

		public override object GetPropertyInstance()
		{
			return property;
		}

		public override string Description()
		{
			return file_description;
		}

		/// <summary>
		/// Each call replaces property with one built from the given ini file.
		/// </summary>
		public override void setInifile(string filename)
		{
			iniFileName = filename;
			property = new C_numSection_Property(iniFileName);
		}

		/// <summary>
		/// If both flags are set, only the profile branch runs, and it clears the time-profile
		/// flag.
		/// </summary>
		public override void Draw(Graphics pDC)
		{
			if (property.显示剖面窗口)
			{
				// Creates the window on first use. A new form is not disposed, so the IsDisposed
				// block below does not run again on the same call.
				if (numSectionTestFormat.pdis == null)
				{
					numSectionTestFormat.pdis = new NumSection_Old.profileDisplay();
					numSectionTestFormat.pdis.readFile();
					if (GlobalRes.popFormDisplayAlone)
					{
						numSectionTestFormat.pdis.TopLevel = true;
						if (GlobalRes.popFormDisplayScn2)
						{
							if (GlobalRes.screenNum > 1)
							{
								// On a second screen, the window is maximized on screens[1]. If
								// only one screen exists, Show is skipped here, but Visible is
								// still set to true below.
								numSectionTestFormat.pdis.Location = new Point(GlobalRes.screens[1].WorkingArea.Left, GlobalRes.screens[1].WorkingArea.Top);
								numSectionTestFormat.pdis.WindowState = FormWindowState.Maximized;
								numSectionTestFormat.pdis.Show();
							}
						}
						else
						{
							// Bottom-right corner of the primary working area: a 1920x1040 area
							// and a 600x400 window give location (1320, 640).
							numSectionTestFormat.pdis.Location = new Point(GlobalRes.screens[0].WorkingArea.Width - numSectionTestFormat.pdis.Width, GlobalRes.screens[0].WorkingArea.Height - numSectionTestFormat.pdis.Height);
							numSectionTestFormat.pdis.TopLevel = true;
							numSectionTestFormat.pdis.Show();
						}
					}
					else
					{
						// In embedded mode the window becomes a child of the map view instead of a
						// separate top-level form.
						numSectionTestFormat.pdis.TopLevel = false;
						numSectionTestFormat.pdis.Parent = map.ViewWidget;
						numSectionTestFormat.pdis.BringToFront();
					}
					// Without this subscription, closing the window would never reach
					// HandleMessageFromPanel, and the flag would stay on.
					numSectionTestFormat.pdis.disposePanel += new UIPanel(HandleMessageFromPanel);
					if (!GlobalRes.popFormDisplayAlone)
						numSectionTestFormat.pdis.Location = new Point(0, GlobalRes.vireAreaHeight - numSectionTestFormat.pdis.Height - 24);
					numSectionTestFormat.pdis.Visible = true;
					numSectionTestFormat.pdis.BringToFront();
				}
				// Rebuilds the window after the user closes it or beforeDispose disposes it. In
				// separate-window mode it also sets TopMost, unlike the first-creation block
				// above.
				if (numSectionTestFormat.pdis.IsDisposed)
				{
					numSectionTestFormat.pdis = new NumSection_Old.profileDisplay();
					numSectionTestFormat.pdis.readFile();
					if (GlobalRes.popFormDisplayAlone)
					{
						numSectionTestFormat.pdis.TopLevel = true;
						if (GlobalRes.popFormDisplayScn2)
						{
							if (GlobalRes.screenNum > 1)
							{
								numSectionTestFormat.pdis.Location = new Point(GlobalRes.screens[1].WorkingArea.Left, GlobalRes.screens[1].WorkingArea.Top);
								numSectionTestFormat.pdis.WindowState = FormWindowState.Maximized;
								numSectionTestFormat.pdis.Show();
							}
						}
						else
						{
							numSectionTestFormat.pdis.Location = new Point(GlobalRes.screens[0].WorkingArea.Width - numSectionTestFormat.pdis.Width, GlobalRes.screens[0].WorkingArea.Height - numSectionTestFormat.pdis.Height);
							numSectionTestFormat.pdis.TopLevel = true;
							numSectionTestFormat.pdis.Show();
						}
						numSectionTestFormat.pdis.TopMost = true;
					}
					else
					{
						numSectionTestFormat.pdis.TopLevel = false;
						numSectionTestFormat.pdis.Parent = map.ViewWidget;
						numSectionTestFormat.pdis.BringToFront();
					}
					numSectionTestFormat.pdis.disposePanel += new UIPanel(HandleMessageFromPanel);
					if (!GlobalRes.popFormDisplayAlone)
						numSectionTestFormat.pdis.Location = new Point(0, GlobalRes.vireAreaHeight - numSectionTestFormat.pdis.Height - 24);
					numSectionTestFormat.pdis.Visible = true;
					numSectionTestFormat.pdis.BringToFront();
				}
				if (numSectionTestFormat.tdis != null)
				{
					if (!numSectionTestFormat.tdis.IsDisposed)
						numSectionTestFormat.tdis.Visible = false;
				}
				// Clearing this flag keeps the two windows mutually exclusive.
				property.显示时间剖面 = false;

				//绘制已选取的剖面路径
				float prevX = 0f, prevY = 0f;
				float curX = 0f, curY = 0f;
				// Each stored point passes through map.MemTY, and consecutive results are joined
				// with 2-pixel blue lines. With fewer than two points nothing is drawn.
				for (int i = 0; i < currentPntNum4Profile; i++)
				{
					map.MemTY(profileRoad[i].X, profileRoad[i].Y, ref curX, ref curY);
					if (i > 0)
						using (Pen roadPen = new Pen(Color.Blue, 2f))
							pDC.DrawLine(roadPen, prevX, prevY, curX, curY);
					prevX = curX;
					prevY = curY;
				}
			}
			else if (property.显示时间剖面)
			{
				if (numSectionTestFormat.tdis == null)
				{
					numSectionTestFormat.tdis = new NumSection_Old.timeprofile();
					numSectionTestFormat.tdis.init();
					if (fileDate > DateTime.MinValue)
						numSectionTestFormat.tdis.dateTimePicker2.Value = fileDate;
					// The start picker is set 72 hours before whatever the end picker holds.
					numSectionTestFormat.tdis.dateTimePicker1.Value = numSectionTestFormat.tdis.dateTimePicker2.Value.AddDays(-3d);
					if (GlobalRes.popFormDisplayAlone)
					{
						numSectionTestFormat.tdis.TopLevel = true;
						numSectionTestFormat.tdis.TopMost = true;
						if (GlobalRes.popFormDisplayScn2)
						{
							if (GlobalRes.screenNum > 1)
							{
								numSectionTestFormat.tdis.Location = new Point(GlobalRes.screens[1].WorkingArea.Left, GlobalRes.screens[1].WorkingArea.Top);
								numSectionTestFormat.tdis.WindowState = FormWindowState.Maximized;
								numSectionTestFormat.tdis.Show();
							}
						}
						else
						{
							numSectionTestFormat.tdis.Location = new Point(GlobalRes.screens[0].WorkingArea.Width - numSectionTestFormat.tdis.Width, GlobalRes.screens[0].WorkingArea.Height - numSectionTestFormat.tdis.Height);
							numSectionTestFormat.tdis.TopLevel = true;
							numSectionTestFormat.tdis.Show();
						}
					}
					else
					{
						numSectionTestFormat.tdis.TopLevel = false;
						numSectionTestFormat.tdis.Parent = map.ViewWidget;
						numSectionTestFormat.tdis.BringToFront();
					}
					numSectionTestFormat.tdis.disposePanel += new UIPanel(HandleMessageFromPanel);
					// Default selected point: longitude 120, latitude 40, used until the first map
					// click replaces it.
					numSectionTestFormat.tdis.sProperty.选点经度 = 120f;
					numSectionTestFormat.tdis.sProperty.选点纬度 = 40f;
					if (!GlobalRes.popFormDisplayAlone)
						numSectionTestFormat.tdis.Location = new Point(0, GlobalRes.vireAreaHeight - numSectionTestFormat.tdis.Height - 24);
					numSectionTestFormat.tdis.Visible = true;
					numSectionTestFormat.tdis.BringToFront();
				}
				if (numSectionTestFormat.tdis.IsDisposed)
				{
					numSectionTestFormat.tdis = new NumSection_Old.timeprofile();
					numSectionTestFormat.tdis.init();
					if (fileDate > DateTime.MinValue)
						numSectionTestFormat.tdis.dateTimePicker2.Value = fileDate;
					numSectionTestFormat.tdis.dateTimePicker1.Value = numSectionTestFormat.tdis.dateTimePicker2.Value.AddDays(-3d);
					if (GlobalRes.popFormDisplayAlone)
					{
						numSectionTestFormat.tdis.TopLevel = true;
						if (GlobalRes.popFormDisplayScn2)
						{
							if (GlobalRes.screenNum > 1)
							{
								numSectionTestFormat.tdis.Location = new Point(GlobalRes.screens[1].WorkingArea.Left, GlobalRes.screens[1].WorkingArea.Top);
								numSectionTestFormat.tdis.WindowState = FormWindowState.Maximized;
								numSectionTestFormat.tdis.Show();
							}
						}
						else
						{
							numSectionTestFormat.tdis.Location = new Point(GlobalRes.screens[0].WorkingArea.Width - numSectionTestFormat.tdis.Width, GlobalRes.screens[0].WorkingArea.Height - numSectionTestFormat.tdis.Height);
							numSectionTestFormat.tdis.TopLevel = true;
							numSectionTestFormat.tdis.Show();
						}
					}
					else
					{
						numSectionTestFormat.tdis.TopLevel = false;
						numSectionTestFormat.tdis.Parent = map.ViewWidget;
						numSectionTestFormat.tdis.BringToFront();
					}
					numSectionTestFormat.tdis.disposePanel += new UIPanel(HandleMessageFromPanel);
					numSectionTestFormat.tdis.sProperty.选点经度 = 120f;
					numSectionTestFormat.tdis.sProperty.选点纬度 = 40f;
					if (!GlobalRes.popFormDisplayAlone)
						numSectionTestFormat.tdis.Location = new Point(0, GlobalRes.vireAreaHeight - numSectionTestFormat.tdis.Height - 24);
					numSectionTestFormat.tdis.Visible = true;
					numSectionTestFormat.tdis.BringToFront();
				}
				if (numSectionTestFormat.pdis != null)
				{
					if (!numSectionTestFormat.pdis.IsDisposed)
						numSectionTestFormat.pdis.Visible = false;
				}
				// In time-profile mode, every Draw call re-prepares and redraws the profile, not
				// only on creation.
				numSectionTestFormat.tdis.prepareData();
				numSectionTestFormat.tdis.drawProfile();
				numSectionTestFormat.tdis.propertyGrid1.Refresh();
				property.显示剖面窗口 = false;
			}
		}

		public override DateTime NextDateTime()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override DateTime PreviousDateTime()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override string ReadXmlFile(string filename)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// The file is opened only to prove it can be read and is then closed. Any open failure,
		/// including a missing file or a denied access, returns "File Not Exist".
		/// </summary>
		public override string ReadFile(string filename)
		{
			System.IO.StreamReader reader = null;
			try
			{
				reader = new System.IO.StreamReader(System.IO.File.OpenRead(filename), System.Text.Encoding.Default);
			}
			catch (Exception)
			{
				return "File Not Exist";
			}
			reader.Close();
			cb_filename = filename;
			// Besides the instance fields, it sets static fields on profileDisplay, so the profile
			// window picks up this file on its next read.
			cb_fileType = 18;
			NumSection_Old.profileDisplay.filenameMicaps18 = filename;
			NumSection_Old.profileDisplay.readingMicaps18 = true;
			return "Sucess";
		}

		/// <summary>
		/// Skips zero-length lines and returns the first non-empty one, or null at end of stream. A
		/// line holding only spaces counts as non-empty.
		/// </summary>
		public string getNextLine(System.IO.StreamReader fileReader)
		{
			string line = fileReader.ReadLine();
			if (line == null)
				return null;
			while (line != null && line.Length < 1)
				line = fileReader.ReadLine();
			return line;
		}

		public override string ReadDB(object obj)
		{
			return "not implemented";
		}

		/// <summary>
		/// Only 12-character names are parsed. Characters 0-1 are the year after 2000, 2-3 the
		/// month, 4-5 the day, 6-7 the hour, character 8 is skipped, and 9-11 are forecast hours. A
		/// forecast of "024" gives fcstminutes 1440 and a returned time 24 hours after basetime.
		/// Any other name returns MinValue.
		/// </summary>
		public override DateTime getDateTimeFromFilename(string filename, out DateTime basetime, out int fcstminutes)
		{
			DateTime fileTime = DateTime.MinValue;
			string name = filename;
			name = name.Substring(name.LastIndexOfAny(new char[] { '\\', '/' }) + 1, name.Length - name.LastIndexOfAny(new char[] { '\\', '/' }) - 1);
			basetime = DateTime.MinValue;
			fcstminutes = -1;
			if (name.Length == 12)
			{
				try
				{
					int year = Convert.ToInt32(name.Substring(0, 2)) + 2000;
					int month = Convert.ToInt32(name.Substring(2, 2));
					int day = Convert.ToInt32(name.Substring(4, 2));
					int hour = Convert.ToInt32(name.Substring(6, 2));
					int fcstHours = Convert.ToInt32(name.Substring(9, 3));
					// This is set before the DateTime is built. An invalid month or day therefore
					// returns MinValue while fcstminutes is already non-negative.
					fcstminutes = fcstHours * 60;
					fileTime = new DateTime(year, month, day);
					fileTime = fileTime.AddHours(hour);
					basetime = fileTime;
					fileTime = fileTime.AddHours(fcstHours);
				}
				catch (Exception)
				{
				}
			}
			return fileTime;
		}

		/// <summary>
		/// Scans every file in the same folder and picks the one whose parsed time is closest to
		/// specialTime in absolute minutes. Because the comparison is strict, ties go to the
		/// earlier name in sorted order. With specialTime at hour 12 and files valid at hours 6 and
		/// 15, the intervals are 360 and 180, so the second file wins with realInterval 180.
		/// </summary>
		public override string getFilenameByTimeInterval(string fullPathFile, int prevOrNext, DateTime specialTime, out double realInterval)
		{
			string folder = fullPathFile;
			folder = folder.Substring(0, folder.LastIndexOfAny(new char[] { '\\', '/' }));
			string[] files = System.IO.Directory.GetFiles(folder, "*.*");
			Array.Sort(files);
			DateTime invalidTime = DateTime.MinValue;
			int nearestIndex = 0;
			double minInterval = TimeSpan.MaxValue.TotalMinutes;
			for (int i = 0; i < files.Length; i++)
			{
				DateTime baseTime;
				int fcstMinutes;
				DateTime fileTime = getDateTimeFromFilename(files[i], out baseTime, out fcstMinutes);
				if (fileTime == invalidTime)
					continue;
				double interval = (fileTime - specialTime).TotalMinutes;
				if (interval < 0d)
					interval = -interval;
				if (minInterval > interval)
				{
					minInterval = interval;
					nearestIndex = i;
				}
			}
			realInterval = minInterval;
			// No file had a parsable name, so "--" is returned and realInterval holds
			// TimeSpan.MaxValue.TotalMinutes.
			if (minInterval == TimeSpan.MaxValue.TotalMinutes)
				return "--";
			return files[nearestIndex];
		}

		public override void ProcessMouseMove(int mouseId, int statusId, int KEYStatus, int x, int y)
		{
			float lon = 0f, lat = 0f;
			map.RevScrTY(x, y, ref lon, ref lat);
		}

		public override void ProcessMouseDown(int mouseId, int statusId, int KEYStatus, int x, int y)
		{
			float lon = 0f, lat = 0f;
			map.RevScrTY(x, y, ref lon, ref lat);
			// In time-profile mode, any click moves the selected point to the clicked longitude
			// and latitude, then reloads, prepares and redraws that window. This branch assumes
			// tdis has already been created by Draw.
			if (property.显示时间剖面)
			{
				if (numSectionTestFormat.tdis.Visible && !numSectionTestFormat.tdis.IsDisposed)
				{
					numSectionTestFormat.tdis.sProperty.选点经度 = lon;
					numSectionTestFormat.tdis.sProperty.选点纬度 = lat;
					numSectionTestFormat.tdis.readFile();
					numSectionTestFormat.tdis.prepareData();
					numSectionTestFormat.tdis.drawProfile();
					numSectionTestFormat.tdis.propertyGrid1.Refresh();
				}
			}
			else
			{
				// The profile route collects points only while the profile window exists and is
				// visible.
				if (numSectionTestFormat.pdis == null || numSectionTestFormat.pdis.IsDisposed)
					return;
				if (!numSectionTestFormat.pdis.Visible)
					return;
				if (mouseId == 0)
				{
					map.RevScrTY(x, y, ref lon, ref lat);
					profileRoad[currentPntNum4Profile].X = lon;
					profileRoad[currentPntNum4Profile].Y = lat;
					currentPntNum4Profile++;
					// When all 20 slots fill, the profile is redrawn and the count restarts at 0,
					// which keeps the next write inside the array.
					if (currentPntNum4Profile == profileRoad.Length)
					{
						drawProfile();
						currentPntNum4Profile = 0;
					}
					if (currentPntNum4Profile > 1)
					{
						// Draws straight onto the map view through map.ScrTY so the route appears
						// at once, without waiting for a repaint.
						using (Graphics g = map.ViewWidget.CreateGraphics())
						{
							float prevX = 0f, prevY = 0f;
							float curX = 0f, curY = 0f;
							for (int i = 0; i < currentPntNum4Profile; i++)
							{
								map.ScrTY(profileRoad[i].X, profileRoad[i].Y, ref curX, ref curY);
								if (i > 0)
									using (Pen roadPen = new Pen(Color.Blue, 2f))
										g.DrawLine(roadPen, prevX, prevY, curX, curY);
								prevX = curX;
								prevY = curY;
							}
						}
						// Two clicks make one section. Clicking A then B sends setSE(A, B),
						// redraws the profile, and resets the count, so the third click starts a
						// new route.
						if (currentPntNum4Profile == 2)
						{
							PointF startPoint = new PointF(profileRoad[0].X, profileRoad[0].Y);
							PointF endPoint = new PointF(profileRoad[1].X, profileRoad[1].Y);
							numSectionTestFormat.pdis.setSE(startPoint, endPoint);
							numSectionTestFormat.pdis.prepareData();
							numSectionTestFormat.pdis.drawProfile();
							GlobalRes.currentGraphics.Refresh();
							currentPntNum4Profile = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Requires pdis to be non-null; it redraws with whatever start and end points were last
		/// set.
		/// </summary>
		public void drawProfile()
		{
			numSectionTestFormat.pdis.prepareData();
			numSectionTestFormat.pdis.drawProfile();
		}
	}
}
