/*
 * Shows a vertical cross-section of gridded analysis data along a line between two lon/lat points,
 * drawn on a log-pressure axis into one screen-sized bitmap that the picture box displays.
 * Settings come from spacesection.ini into sProperty, and nothing loads or draws unless
 * sProperty.iniOK is set. Choosing an element folder fills the file list, and choosing a file
 * reads its header to set the static CrossKind. The file is then passed through readFile,
 * prepareData and drawProfile in that order, and each change of endpoints or settings rebuilds the
 * SpaceSection the same way. The same drawing routine serves the on-screen bitmap, redraws on
 * resize and vector export, and a shell program is notified through the disposePanel event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using renvofen.micaps3;

namespace NumSection_Old
{
    /// <summary>
    /// 空间剖面窗体
    /// </summary>
    public class profileDisplay : Form, FORM_Interface
    {
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Button setinibutton;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.SplitContainer splitContainer5;
        private System.Windows.Forms.GroupBox groupbox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListBox listBox2;
        private System.Windows.Forms.ListBox listBox1;
        public System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private System.Windows.Forms.PictureBox profilePicture;
        private renvofen.micaps3.ColorLegend colorLegend1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button4;
        private UIPanel disposePanelHandlers;
        /// <summary>
        /// Set only through setSE and used by prepareData to pick the section points.
        /// </summary>
        private System.Drawing.PointF start;//起始点
        private System.Drawing.PointF end;//终止点

        private string weatherKind; //要素種類
        /// <summary>
        /// Created once at the primary screen's working-area size and never reallocated, so
        /// resizing the picture box only redraws into it.
        /// </summary>
        private Bitmap bmp;//bitmap绘图主窗口，统一在上面绘图
        /// <summary>
        /// Long-lived Graphics over bmp, shared by every on-screen drawing method.
        /// </summary>
        private Graphics g;
        public SpaceProperty sProperty;//属性
        private SpaceSection space;
        private string[] arrayHeight;
        private CColorList Co = null;//颜色
        private renvofen.micaps3.ColorLegend cB = null;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Static, so the last file header read sets the drawing mode for all instances: any value
        /// containing "four" draws isolines, and anything else draws wind barbs.
        /// </summary>
        public static string CrossKind;
        private string selectPath;//打开时的其实路径
        public static string filenameMicaps18;
        /// <summary>
        /// Pressure levels in hPa, ordered from the bottom of the axis to the top, filled in by the
        /// constructor.
        /// </summary>
        private int[] PY;
        /// <summary>
        /// Once true, drawUpProfile insists that both list boxes have a selection unless the form
        /// is in readingMicaps18 mode.
        /// </summary>
        private bool setSEflg = false; //表示已经设置的需要的画剖面图的起始点和终止点

        private string fileName = "";
        /// <summary>
        /// Plot area in picture-box pixels, recomputed by initRectangle from the current picture
        /// size.
        /// </summary>
        public RectangleF XOYR = new RectangleF();//坐标轴的范围
        public PointF O = new PointF();//坐标系原点
        protected float kx;//X方向的比率
        /// <summary>
        /// Pixels per unit of natural log of pressure, set in drawCoordinateFont.
        /// </summary>
        protected float ky;//Y方向的比率
        private IsoLine isoline = new IsoLine();//等值线对象
        private Wind wind = new Wind();
        /// <summary>
        /// Pressure at the top of the axis; YMin is the pressure at the bottom, so YMin is
        /// numerically larger.
        /// </summary>
        private float YMax;//坐标轴最大值
        private float YMin;//坐标轴最小值
        private float XMax;
        private float XMin;
        /// <summary>
        /// Set by button4_Click just before FireUIMessage(true, -1), so the handler can read which
        /// file to open.
        /// </summary>
        public string needDisplayFile = null;//程序用本窗口自动方拉数值预报文件，用这个成员通知外壳程序
        /// <summary>
        /// Static switch for the single-file mode: Load disables both lists and reads
        /// filenameMicaps18 directly, and FormClosing clears it again.
        /// </summary>
        public static bool readingMicaps18 = false;

        /// <summary>
        /// 窗体的构造函数
        /// </summary>
        public profileDisplay()
        {
            // The first and last entries (1060 and 75) equal YMin and YMax, so they fall on the
            // frame edges and drawCoordinateFont skips their labels.
            PY = new int[11];
            PY[0] = 1060;
            PY[1] = 1000;
            PY[2] = 850;
            PY[3] = 700;
            PY[4] = 500;
            PY[5] = 400;
            PY[6] = 300;
            PY[7] = 200;
            PY[8] = 150;
            PY[9] = 100;
            PY[10] = 75;

            //bitmap创建主绘图界面
            bmp = new Bitmap(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
            // The bitmap and its Graphics must exist before InitializeComponent, because the
            // designer wires profilePicture.Resize to a handler that clears g.
            g = Graphics.FromImage(bmp);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            InitializeComponent();

            //在主绘图窗口上显示图片
            profilePicture.Image = bmp;

            //创建空间剖面属性
            sProperty = new SpaceProperty();
            //创建自定义的色标
            cB = new ColorLegend();
            // The custom legend is parented inside the designer's colorLegend1, and drawColorBar
            // sizes it to match that control.
            cB.Parent = colorLegend1;
            // propertyIni fills sProperty from the ini file and so needs it created first; if the
            // file is missing or unreadable, iniOK stays false and most later steps do nothing.
            propertyIni();

            init();
        }

        #region 程序部分
        /// <summary>
        /// 读取数据
        /// </summary>
        public void readFile()
        {
            // Reads the file named by fileName from the folder 资料路径\weatherKind for the section
            // between the configured start and end longitude/latitude. It does nothing until the
            // config has loaded.
            string str;
            if (sProperty != null && sProperty.iniOK)
            {
                if (space != null)
                {
                    str = sProperty.资料路径;
                    str += @"\";
                    str += weatherKind;
                    space.readFile(str, fileName, (float)sProperty.起始点经度, (float)sProperty.起始点纬度, (float)sProperty.终止点经度, (float)sProperty.终止点纬度);
                }
            }
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="fileName">数值分析文件全路径名</param>
        public void readFile(string fileName)
        {
            // Overload used in readingMicaps18 mode: the full path is given, and only the
            // endpoints come from sProperty.
            space.readFile(fileName, (float)sProperty.起始点经度, (float)sProperty.起始点纬度, (float)sProperty.终止点经度, (float)sProperty.终止点纬度);
        }
        /// <summary>
        /// 准备数据
        /// </summary>
        public void prepareData()
        {
            // XOYR must be current before xyChange maps data to pixels, or the points would be
            // placed for an old picture size.
            initRectangle();
            if (GlobalRes.micapsLog != null)
            {
                GlobalRes.micapsLog.WriteLine("LOG_88_准备数据_" + DateTime.Now.ToLongTimeString());
            }
            if (space != null && sProperty != null && sProperty.iniOK)
            {
                // Point selection uses the start/end fields from setSE, while the file read uses
                // the endpoints in sProperty.
                space.getListPoints(start, end);
                space.xyChange(XOYR, YMin, YMax);
            }
        }
        /// <summary>
        /// 画剖面图
        /// </summary>
        public void drawProfile()
        {
            // Rebuilds the colour list before each full redraw; callers that go straight to
            // drawUpProfile reuse the last Co.
            getColor();
            drawUpProfile(g);
            drawColorBar();
        }
        /// <summary>
        /// Draws axes, frame, the lon/lat ticks along the bottom and then the data, onto whatever
        /// Graphics is given (the screen bitmap or a metafile). When there are no points, the axes
        /// and frame are still drawn and the method returns early.
        /// </summary>
        public void drawUpProfile(Graphics grap)
        {
            if (grap != null)
            {

                if (GlobalRes.micapsLog != null)
                {
                    GlobalRes.micapsLog.WriteLine("LOG_88_绘制空间剖面_" + DateTime.Now.ToLongTimeString());
                }
                // With 叠加显示 on, the previous content is kept and the new section is drawn over it.
                if (!sProperty.叠加显示)
                    grap.Clear(Color.White);
                drawCoordinateFont(grap);
                drawFrame(grap); //绘制边框

                System.Drawing.Brush labelBrush = new SolidBrush(System.Drawing.Color.Black);
                System.Drawing.Pen tickPen = new Pen(Color.Black, 2);

                if (space != null && sProperty != null && sProperty.iniOK)
                {
                    if (!readingMicaps18)
                    {
                        // A missing element or file selection stops drawing only after setSE has
                        // been called, and it shows a message.
                        if (listBox1.SelectedItem == null || listBox2.SelectedItem == null)
                        {
                            if (setSEflg)
                            {
                                MessageBox.Show("请选择气象要素类型及文件名!");
                                return;
                            }
                        }
                    }
                    if (space.ListSelectValuePoints == null || space.ListSelectValuePoints.Count < 1)
                    {
                        profilePicture.Refresh();
                        return;
                    }
                    int lastTick = 0;
                    int lastLabel = 0;
                    

                    // Puts one tick and one lon/lat label under the axis for each point, skipping
                    // points closer than 40 pixels to the last ticked one. For example, points at
                    // x = 80, 100 and 125 give a tick at 80 and at 125 only.
                    for (int i = 0; i < space.ListSelectValuePoints.Count; i++)
                    {
                        float lon = ((JWPoint)space.ListSelectValuePoints[i]).Lon;
                        float lat = ((JWPoint)space.ListSelectValuePoints[i]).Lat;
                        string label = "经" + Math.Round(lon, 1).ToString() + "\n纬" + Math.Round(lat, 1).ToString();
                        if (i == 0)
                        {
                            grap.DrawLine(tickPen, ((JWPoint)space.ListSelectValuePoints[i]).X, XOYR.Y + XOYR.Height + 2, ((JWPoint)space.ListSelectValuePoints[i]).X, XOYR.Y + XOYR.Height + 10);
                        }
                        else
                        {
                            // lastTick holds the index of the last ticked point, so the 40-pixel
                            // spacing is measured from that point and not from the point just
                            // before.
                            if (SectionGeometry.PointLengh(((JWPoint)space.ListSelectValuePoints[i]).X, ((JWPoint)space.ListSelectValuePoints[i]).Y, ((JWPoint)space.ListSelectValuePoints[lastTick]).X, ((JWPoint)space.ListSelectValuePoints[lastTick]).Y) > 40)
                            {
                                grap.DrawLine(tickPen, ((JWPoint)space.ListSelectValuePoints[i]).X, XOYR.Y + XOYR.Height + 2, ((JWPoint)space.ListSelectValuePoints[i]).X, XOYR.Y + XOYR.Height + 10);
                                lastTick = i;
                            }
                        }
                        System.Drawing.Drawing2D.Matrix myMatrix = new System.Drawing.Drawing2D.Matrix();

                        // Labels are drawn at a small local offset (-25, 5) from a translated
                        // origin just below the axis.
                        myMatrix.Translate(((JWPoint)space.ListSelectValuePoints[i]).X, XOYR.Y + XOYR.Height + 5);
                        grap.Transform = myMatrix;
                        if (i == 0)
                        {
                            grap.DrawString(label, sProperty.字体字号, labelBrush, -25, 5);
                        }
                        else
                        {
                            if (SectionGeometry.PointLengh(((JWPoint)space.ListSelectValuePoints[i]).X, ((JWPoint)space.ListSelectValuePoints[i]).Y, ((JWPoint)space.ListSelectValuePoints[lastLabel]).X, ((JWPoint)space.ListSelectValuePoints[lastLabel]).Y) > 40)
                            {
                                grap.DrawString(label, sProperty.字体字号, labelBrush, -25, 5);
                                lastLabel = i;
                            }
                        }
                        // Translating back by the same amount returns the matrix to identity, and
                        // assigning it resets the Graphics transform so later drawing is not
                        // shifted.
                        myMatrix.Translate(-((JWPoint)space.ListSelectValuePoints[i]).X, -(XOYR.Y + XOYR.Height + 5));
                        grap.Transform = myMatrix;

                        myMatrix.Dispose();

                    }

                    Pen p = new Pen(sProperty.点画笔颜色, 2);
                    if (!readingMicaps18)
                    {
                        // The header check in listBox2 sets CrossKind to a value containing "four"
                        // for "diamond 4" files and to "the eleven kind" for "diamond 11" files.
                        if (CrossKind.IndexOf("four") >= 0)
                        {
                            isoline.property = sProperty;
                            isoline.isoLine(grap, space.ListSelectValuePoints, space.xju, space.yju, space.numMin, space.numMax, Co.AColor);
                        }
                        else
                        {
                            /* 四种格式不需要绘制风羽图　*/
                            wind.DrawWind(grap, p, space.ListSelectValuePoints);
                        }
                    }
                    else
                    {
                        // Single-file mode always draws isolines, whatever CrossKind holds.
                        isoline.property = sProperty;
                        isoline.isoLine(grap, space.ListSelectValuePoints, space.xju, space.yju, space.numMin, space.numMax, Co.AColor);
                    }

                    if (sProperty.点显示)
                    {
                        //绘制点
                        Circle.DrawCircle(grap, p, space.ListSelectValuePoints, 2);
                    }
                    p.Dispose();

                }
                // bmp is drawn into in place, so the picture box needs an explicit refresh to show
                // it.
                labelBrush.Dispose();
                tickPen.Dispose();
                profilePicture.Refresh();//刷新镜头
                colorLegend1.Refresh();
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public RectangleF initRectangle()
        {
            // Leaves margins of 80 px left, 40 px right, 50 px top and 90 px bottom for labels.
            // For example, a 557×440 picture gives a plot area of (80, 50, 437, 300).
            XOYR = new RectangleF(80, 50, profilePicture.Width - 120, profilePicture.Height - 140);
            // Low pressure (75) sits at the top and high pressure (1060) at the bottom.
            YMax = 75.0f;
            YMin = 1060.0f;
            XMax = XOYR.Width;
            XMin = 0.0f;
            return XOYR;
        }
        /// <summary>
        ///绘制坐标系及辅助线
        /// </summary>
        public void drawCoordinateFont(Graphics grap)
        {
            // Draws the pressure labels and tick marks on both sides, the time title, the axis
            // title and the rotated vertical-axis caption.
            PointF curPoint, curPointLeft, curPointRight;//当前坐标，左侧坐标，右侧坐标
            if (XMax - XMin != 0)
            {
                kx = XOYR.Width / (XMax - XMin);
            }
            // Vertical scale on log pressure: a height of 300 px spread over ln(1060) − ln(75) ≈
            // 2.65 gives about 113 px per log unit.
            ky = (float)(XOYR.Height / (Math.Log(YMin) - Math.Log(YMax)));
            PointF originPoint = new PointF(XOYR.X, XOYR.Y + XOYR.Height);//X坐标系原点
            System.Drawing.Pen p = new Pen(System.Drawing.Color.Black, 1);
            for (int i = 0; i < PY.Length; i++)
            {
                curPoint = new PointF(0, PY[i]);
                curPointLeft = PointChange.LnPXYChange(curPoint, originPoint, XMin, YMin, kx, ky);
                curPoint = new PointF(XOYR.Width, PY[i]);
                curPointRight = PointChange.LnPXYChange(curPoint, originPoint, XMin, YMin, kx, ky);
                string s = Convert.ToString(PY[i]);
                // Labels and ticks are drawn only for 1000 through 100, because 1060 and 75 lie on
                // the frame.
                if (i != 0 && i != 10)
                {
                    grap.DrawString(s, new System.Drawing.Font("宋体", 9, FontStyle.Regular), Brushes.Black, curPointLeft.X - 30, curPointLeft.Y - 5);
                    grap.DrawString(s, new System.Drawing.Font("宋体", 9, FontStyle.Regular), Brushes.Black, curPointRight.X + 5, curPointRight.Y - 5);

                    grap.DrawLine(p, curPointLeft.X - 4, curPointLeft.Y, curPointLeft.X + 4, curPointLeft.Y);
                    grap.DrawLine(p, curPointRight.X - 4, curPointRight.Y, curPointRight.X + 4, curPointRight.Y);
                }
            }

            System.Drawing.Pen p1 = new System.Drawing.Pen(System.Drawing.Color.Black);
            RectangleF rec1 = new RectangleF(0, 0, profilePicture.Width, 30);//时间标题

            if (sProperty != null)
            {
                string y = "";
                string m = "";
                string d = "";
                string h = "";
                if (space != null && sProperty != null && sProperty.iniOK)
                {
                    if (space.ListSelectValuePoints != null && space.ListSelectValuePoints.Count >= 1)
                    {
                        // Substring(2, 2) keeps the last two digits of a four-digit year; the time
                        // comes from the first selected point.
                        y = " " + ((JWPoint)space.ListSelectValuePoints[0]).time.Year.ToString().Substring(2, 2) + "年";
                        m = ((JWPoint)space.ListSelectValuePoints[0]).time.Month.ToString() + "月";
                        d = ((JWPoint)space.ListSelectValuePoints[0]).time.Day.ToString() + "日";
                        h = ((JWPoint)space.ListSelectValuePoints[0]).time.Hour.ToString() + "时";
                    }
                }
                string strCaption = "时间" + y + m + d + h;//时间标题
                if (sProperty.标题显示)
                    Title.DrawCaption(grap, rec1, strCaption, p1, 1);

                //横坐标
                rec1 = new RectangleF(0, profilePicture.Height - 50, profilePicture.Width, 30);
                if (sProperty.标题显示)
                    Title.DrawCaption(grap, rec1, "坐标", p1, 1);//横坐标标题

                //纵坐标
                RectangleF rec2 = new RectangleF(10, 0, 20, profilePicture.Height);//纵坐标标题
                // rec1 is now the bottom title strip (30 px high), so the 0.4 × height cap always
                // wins for fsize2. It gives 12 for any width of at least 30, and the minimum of 8
                // does not change it.
                float fsize1 = (float)(rec1.Width * 0.4);//10个字符的宽度
                float fsize2 = (float)(rec1.Width * 0.4);//10个字符的长度
                if (fsize1 > rec1.Height * 0.2)
                    fsize1 = (float)(rec1.Height * 0.2);
                if (fsize2 > rec1.Height * 0.4)
                    fsize2 = (float)(rec1.Height * 0.4);
                if (fsize1 < 8)
                    fsize1 = 8;
                if (fsize2 < 8)
                    fsize2 = 8;

                // Draws the vertical-axis caption rotated 270 degrees about the centre of the 20
                // px strip at the left edge.
                CS_DrawString.DrawStringR(grap, "压强（hpa）", new System.Drawing.Font("黑体", fsize2), new SolidBrush(p1.Color), new PointF(rec2.X + (float)(rec2.Width * 0.5), rec2.Y + (float)(rec2.Height * 0.5)), 270);
            }

        }
        /// <summary>
        /// 绘制主窗口边框
        /// </summary>
        public void drawFrame(Graphics grap)
        {
            System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.Color.Black);
            // Draws a double frame 2 px apart around the plot area, plus an outline of the whole
            // picture.
            grap.DrawRectangle(p, XOYR.X - 2, XOYR.Y - 2, XOYR.Width + 4, XOYR.Height + 4);
            grap.DrawRectangle(p, XOYR.X, XOYR.Y, XOYR.Width, XOYR.Height);
            grap.DrawRectangle(p, 2, 2, profilePicture.Width - 4, profilePicture.Height - 4);
        }
        #endregion
        #region 事件处理函数
        //窗口载入时触发
        private void profileDisplay_Load(object sender, EventArgs e)
        {
            // The event lists are filled only when the config has loaded, and the property grid
            // then edits sProperty directly.
            g.Clear(System.Drawing.Color.White);
            if (sProperty != null && sProperty.iniOK)
            {
                setListWeatherKind();
                setListFilePath();
                //显示
                this.propertyGrid1.SelectedObject = sProperty;
            }
            //初始化绘图区域
            initRectangle();

            
            // Single-file mode skips list selection: it locks both lists, reads filenameMicaps18
            // and prepares the data before the first draw.
            if (readingMicaps18)
            {
                listBox1.Enabled = false;
                listBox2.Enabled = false;

                space = null;
                space = new SpaceSection();
                readFile(filenameMicaps18);
                prepareData();
            }
            drawProfile();
        }
        //写入配置文件
        private void setinibutton_Click_1(object sender, EventArgs e)
        {
            // Writes only over an existing ini file at the path propertyIni reads, so a missing
            // file is reported as a write error.
            string mainPath = Application.StartupPath + @"\modual\numsection";
            if (File.Exists(mainPath + @"\spacesection.ini") && sProperty != null && sProperty.iniOK)
            {
                if (IniIO.setIni(mainPath + @"\spacesection.ini", sProperty))
                {
                    MessageBox.Show("成功写入配置文件！");
                }
                else
                {
                    MessageBox.Show("写入配置文件出错!");
                }
            }
            else
            {
                MessageBox.Show("写入配置文件出错!");
            }
        }
        //属性变化
        private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {

            if (GlobalRes.micapsLog != null)
            {
                GlobalRes.micapsLog.WriteLine("LOG_88_刷新属性" + e.ChangedItem.Label.ToString());
                if (sProperty.iniOK) GlobalRes.micapsLog.WriteLine("LOG_88_iniOK");
                if (space != null) GlobalRes.micapsLog.WriteLine("LOG_88_space is null");
            }
            // Changing 资料路径 reloads the element list and the file list from the new folder.
            if (sProperty != null && sProperty.iniOK)
            {
                if (e.ChangedItem.Label.ToString() == "资料路径")
                {
                    setListWeatherKind();
                    setListFilePath();
                    if (GlobalRes.micapsLog != null)
                    {
                        GlobalRes.micapsLog.WriteLine("LOG_88_剖面图更改路径");
                    }
                }
            }
            if (space != null && sProperty != null && sProperty.iniOK)
            {
                // Turning 叠加显示 on hides the titles, so overlaid drawings don't stack their
                // captions, and turning it off shows them again.
                if (e.ChangedItem.Label.ToString() == "叠加显示" && sProperty.叠加显示)
                {
                    sProperty.标题显示 = false;
                }
                if (e.ChangedItem.Label.ToString() == "叠加显示" && !sProperty.叠加显示)
                {
                    sProperty.标题显示 = true;
                }
                if (e.ChangedItem.Label.ToString() == "资料路径")
                {
                    setListWeatherKind();
                    setListFilePath();
                    if (GlobalRes.micapsLog != null)
                    {
                        GlobalRes.micapsLog.WriteLine("LOG_88_剖面图更改路径");
                    }
                }
                // Any endpoint change discards the SpaceSection and reads the current file again,
                // but only once an element has been chosen.
                if (e.ChangedItem.Label.ToString() == "起始点经度" ||
                    e.ChangedItem.Label.ToString() == "起始点纬度" ||
                    e.ChangedItem.Label.ToString() == "终止点经度" ||
                    e.ChangedItem.Label.ToString() == "终止点纬度")
                {
                    if (weatherKind != null)
                    {
                        space = null;
                        space = new SpaceSection();
                        readFile();
                        prepareData();
                    }
                }
                if (e.ChangedItem.Label.ToString() == "等值线的线数")
                {
                    // Values under 13 are raised to 13. For example, entering 10 stores 13, which
                    // then becomes Co.SumGrade in getColor.
                    if (sProperty.等值线的线数 >= 13)
                    {
                    }
                    else
                    {
                        sProperty.等值线的线数 = 13;
                    }
                    getColorList();
                }
                // Every property edit ends in a full redraw, whether or not the config has loaded.
                drawProfile();
            }
            else
            {
                drawProfile();
            }
        }
        #endregion

        #region FORM_Interface接口
        /// <summary>
        /// Stores subscribers in the UIPanel field disposePanelHandlers, which FireUIMessage invokes.
        /// </summary>
        public event UIPanel disposePanel
        {
            add
            {
                disposePanelHandlers += value;
            }
            remove
            {
                disposePanelHandlers -= value;
            }
        }
        /// <summary>
        /// Passes the closed flag and a source code to the subscriber, with nulls for the last two
        /// arguments; 1 is used on closing and -1 when requesting that needDisplayFile be opened.
        /// </summary>
        public void FireUIMessage(bool panelDisposed, int fromPanel)
        {
            if (disposePanelHandlers != null)
            {
                if (GlobalRes.micapsLog != null)
                    GlobalRes.micapsLog.WriteLine("--调用接口通知主程序--关闭窗口" + DateTime.Now.ToLongTimeString() + "  " + fromPanel.ToString());
                disposePanelHandlers(panelDisposed, fromPanel, null, null);////触发事件,向主程序发一个结束的消息
            }
        }
        #endregion

        #region 重载成员方法

        private void Panel_FormClosing(object sender, EventArgs e)//窗口关闭，向主程序发消息
        {
            FireUIMessage(true, 1);//注意true，通知框架程序，本窗口已关闭
            if (GlobalRes.micapsLog != null)
            {
                GlobalRes.micapsLog.WriteLine("关闭窗口" + DateTime.Now.ToLongTimeString());
            }
        }
        #endregion

        #region 清理所有正在使用的资源。
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing && (g != null))
            {
                g.Dispose();
                bmp.Dispose();
            }
        }
        #endregion

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// Lays out the picture box above the colour legend on the left, and on the right the
        /// property grid, the element and file lists, and the save-image, write-config and
        /// open-file buttons in a fixed-size window.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.profilePicture = new System.Windows.Forms.PictureBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.groupbox = new System.Windows.Forms.GroupBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.setinibutton = new System.Windows.Forms.Button();
            this.colorLegend1 = new renvofen.micaps3.ColorLegend();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.profilePicture)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            this.groupbox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer4);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(742, 466);
            this.splitContainer1.SplitterDistance = 557;
            this.splitContainer1.SplitterWidth = 10;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer4
            // 
            this.splitContainer4.BackColor = System.Drawing.Color.White;
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.profilePicture);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.colorLegend1);
            this.splitContainer4.Size = new System.Drawing.Size(557, 466);
            this.splitContainer4.SplitterDistance = 440;
            this.splitContainer4.SplitterWidth = 1;
            this.splitContainer4.TabIndex = 0;
            // 
            // profilePicture
            // 
            this.profilePicture.BackColor = System.Drawing.Color.White;
            this.profilePicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.profilePicture.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.profilePicture.Location = new System.Drawing.Point(0, 0);
            this.profilePicture.Name = "profilePicture";
            this.profilePicture.Size = new System.Drawing.Size(557, 440);
            this.profilePicture.TabIndex = 42;
            this.profilePicture.TabStop = false;
            this.profilePicture.Resize += new System.EventHandler(this.profilePicture_Resize_1);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.propertyGrid1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer2.Size = new System.Drawing.Size(175, 466);
            this.splitContainer2.SplitterDistance = 171;
            this.splitContainer2.TabIndex = 38;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.propertyGrid1.CommandsBackColor = System.Drawing.Color.LightSteelBlue;
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(175, 171);
            this.propertyGrid1.TabIndex = 39;
            this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.splitContainer5);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.button1);
            this.splitContainer3.Panel2.Controls.Add(this.button4);
            this.splitContainer3.Panel2.Controls.Add(this.setinibutton);
            this.splitContainer3.Size = new System.Drawing.Size(175, 291);
            this.splitContainer3.SplitterDistance = 211;
            this.splitContainer3.TabIndex = 0;
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            this.splitContainer5.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer5.Panel1
            // 
            this.splitContainer5.Panel1.Controls.Add(this.groupbox);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer5.Size = new System.Drawing.Size(175, 241);
            this.splitContainer5.SplitterDistance = 113;
            this.splitContainer5.TabIndex = 0;
            // 
            // groupbox
            // 
            this.groupbox.Controls.Add(this.listBox1);
            this.groupbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupbox.Location = new System.Drawing.Point(0, 0);
            this.groupbox.Name = "groupbox";
            this.groupbox.Size = new System.Drawing.Size(175, 113);
            this.groupbox.TabIndex = 42;
            this.groupbox.TabStop = false;
            this.groupbox.Text = "气象要素";
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Location = new System.Drawing.Point(3, 17);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(169, 88);
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedValueChanged += new System.EventHandler(this.listBox1_SelectedValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listBox2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(175, 124);
            this.groupBox1.TabIndex = 43;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "文件名";
            // 
            // listBox2
            // 
            this.listBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox2.FormattingEnabled = true;
            this.listBox2.ItemHeight = 12;
            this.listBox2.Location = new System.Drawing.Point(3, 17);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(169, 100);
            this.listBox2.TabIndex = 0;
            this.listBox2.SelectedValueChanged += new System.EventHandler(this.listBox2_SelectedValueChanged);
            // 
            // button1
            // 
            this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button1.Location = new System.Drawing.Point(95, 11);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(65, 23);
            this.button1.TabIndex = 39;
            this.button1.Text = "保存图片";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button4
            // 
            this.button4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button4.Location = new System.Drawing.Point(3, 40);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(86, 23);
            this.button4.TabIndex = 40;
            this.button4.Text = "打开文件";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // setinibutton
            // 
            this.setinibutton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.setinibutton.Location = new System.Drawing.Point(3, 11);
            this.setinibutton.Name = "setinibutton";
            this.setinibutton.Size = new System.Drawing.Size(86, 23);
            this.setinibutton.TabIndex = 38;
            this.setinibutton.Text = "写入配置文件";
            this.setinibutton.UseVisualStyleBackColor = true;
            this.setinibutton.Click += new System.EventHandler(this.setinibutton_Click_1);
            // 
            // colorLegend1
            // 
            this.colorLegend1.BackColor = System.Drawing.Color.White;
            this.colorLegend1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.colorLegend1.Location = new System.Drawing.Point(0, 0);
            this.colorLegend1.Name = "colorLegend1";
            this.colorLegend1.Size = new System.Drawing.Size(557, 25);
            this.colorLegend1.TabIndex = 0;
            this.colorLegend1.Resize += new System.EventHandler(this.colorLegend1_Resize);
            // 
            // profileDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 466);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "profileDisplay";
            this.Text = "数值分析文件垂直空间剖面图";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.profileDisplay_FormClosing);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Panel_FormClosing);
            this.Load += new System.EventHandler(this.profileDisplay_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.profilePicture)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel2.ResumeLayout(false);
            this.splitContainer5.ResumeLayout(false);
            this.groupbox.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// Replaces the section with an empty SpaceSection, so drawing before any file is read
        /// shows only axes.
        /// </summary>
        public void init()
        {
            space = null;
            space = new SpaceSection();
        }


        /**
         * 设置显示文件
         * */
        public void setFilename(string filename)
        {
            // The name is kept only after the config has loaded; otherwise the call does nothing.
            if (sProperty != null && sProperty.iniOK)
            {
                this.fileName = filename;
            }
        }


        private void propertyIni()
        {
            // Path is StartupPath\modual\numsection\spacesection.ini, shared with
            // setinibutton_Click_1.
            string mainPath = Application.StartupPath + @"\modual\numsection";
            if (File.Exists(mainPath + @"\spacesection.ini"))
            {
                if (IniIO.getIni(mainPath + @"\spacesection.ini", sProperty))
                {
                    sProperty.iniOK = true;
                }
                else
                {
                    MessageBox.Show("空间剖面的配置文件损坏！");
                }
            }
            else
            {
                MessageBox.Show("空间剖面的配置文件不存在，无法初始化系统");
            }
            // The colour XML is loaded even when the ini failed: getColorList needs only sProperty
            // to exist.
            getColorList();
        }

        /// <summary>
        /// Stores the lon/lat endpoints used by prepareData, and turns on the selection check in
        /// drawUpProfile.
        /// </summary>
        public void setSE(PointF start, PointF end)
        {
            this.start = start;
            this.end = end;
            setSEflg = true;
        }

        /**
         * 设置气象要素的listBox
         * */
        private void setListWeatherKind()
        {
            // Lists the element subfolders found under 资料路径; an empty or unreadable folder leaves
            // the list empty.
            listBox1.Items.Clear();
            NumSingleKindData s = new NumSingleKindData();
            s.FilePath = sProperty.资料路径;
            if (s.getWeathertFolderNames() && s.ListWeatherFolderNames != null && s.ListWeatherFolderNames.Count >= 1)
            {
                for (int i = 0; i < s.ListWeatherFolderNames.Count; i++)
                {
                    listBox1.Items.Add(s.ListWeatherFolderNames[i].ToString());
                }
                s = null;
            }
            else
            {
                s = null;
            }
        }
        /**
         * 设置listBox
         * **/
        private void setListFilePath()
        {
            // Lists the files of the first height subfolder under 资料路径\weatherKind, and keeps all
            // height folder names in arrayHeight.
            listBox2.Items.Clear();
            if (weatherKind != null)
            {
                NumWeatherSData n = new NumWeatherSData();
                n.FilePath = sProperty.资料路径 + @"\" + weatherKind;
                if (n.getHeightFolderNames() && n.ListHeightFolderNames != null && n.ListHeightFolderNames.Count >= 1)
                {
                    if (n.ListHeightFolderNames != null && n.ListHeightFolderNames.Count > 0)
                    {
                        arrayHeight = null;
                        arrayHeight = new string[n.ListHeightFolderNames.Count];
                        for (int i = 0; i < n.ListHeightFolderNames.Count; i++)
                        {
                            arrayHeight[i] = n.ListHeightFolderNames[i].ToString();
                        }
                        NumSingleLayerData s = new NumSingleLayerData();
                        s.FilePath = n.FilePath + @"\" + n.ListHeightFolderNames[0].ToString();
                        // selectPath is the folder that listBox2 later opens to read the chosen
                        // file's header.
                        selectPath = s.FilePath;
                        if (s.getNoPathFileNames() && s.ListNoPathFileName != null)
                        {
                            for (int i = 0; i < s.ListNoPathFileName.Count; i++)
                            {
                                listBox2.Items.Add(s.ListNoPathFileName[i].ToString());
                            }
                            n = null;
                            s = null;
                        }
                        else
                        {
                            s = null;
                            return;
                        }
                    }
                    else
                    {
                        n = null;
                    }
                }
                else
                {
                    // With no height folders, arrayHeight is cleared so setListHeight publishes
                    // null.
                    arrayHeight = null;
                    n = null;
                }
            }
        }

        private void listBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            if (listBox1.SelectedItem == null)
                return;
            // Selecting an element refreshes the file list and publishes its height folder names
            // to ListData.
            weatherKind = listBox1.SelectedItem.ToString();
            setListFilePath();
            setListHeight();
        }

        private void listBox2_SelectedValueChanged(object sender, EventArgs e)
        {
            if (listBox2.SelectedItem == null)
                return;
            fileName = listBox2.SelectedItem.ToString();
            // Only the first line is read, to tell the file format from its header.
            StreamReader sr = new StreamReader(selectPath + "\\" + fileName);
            string temString = sr.ReadLine() ?? "";
            sr.Close();
            if (temString.IndexOf("diamond 4") >= 0)
            {
                CrossKind = "the four kind";
            }
            else
            {
                if (temString.IndexOf("diamond 11") >= 0)
                {
                    CrossKind = "the eleven kind";
                }
                else
                {
                    // For an unrecognised header, the method returns before reading, so CrossKind
                    // and the current drawing are left as they were.
                    MessageBox.Show("不支持打开的文件格式");
                    return;
                }
            }
            // A new SpaceSection per file keeps points from the previous file out of the section.
            space = null;
            space = new SpaceSection();
            readFile();
            prepareData();
            drawProfile();
        }
        /**
         * 设置高度列表
         * */
        private void setListHeight()
        {
            // Shares the current element's height folder names through the static
            // ListData.arrayWeatherKind.
            ListData.arrayWeatherKind = arrayHeight;
        }

        /**
         * 读取等值线的高度值
         * */
        public string getHeightFromGrid()
        {
            // Returns an empty string until a section exists and the config has loaded.
            string temS = "";
            if (space != null && sProperty != null && sProperty.iniOK)
            {
                temS = sProperty.主框架等值线显示高度;
            }
            return temS;
        }

        /// <summary>
        /// Renders the legend into a new bitmap handed to cB. Without data it clears the legend,
        /// and when 等值线的线数 is zero or less it returns without redrawing.
        /// </summary>
        public void drawColorBar()
        {
            if (cB == null)
                return;
            cB.Width = colorLegend1.Width;
            cB.Height = colorLegend1.Height;
            Bitmap cBmp = new Bitmap(cB.Width, cB.Height);
            Graphics bg = Graphics.FromImage(cBmp);
            bg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            if (space == null || sProperty == null || !sProperty.iniOK || space.ListSelectValuePoints == null || space.ListSelectValuePoints.Count < 1)
            {
                bg.Dispose();
                cBmp.Dispose();
                cB.colorBarBitmap = null;
                colorLegend1.Refresh();
            }
            else
            {
                if (sProperty.等值线的线数 <= 0)
                {
                    bg.Dispose();
                    cBmp.Dispose();
                    return;
                }
                float minV = space.numMin;
                float maxV = space.numMax;

                int start_index = 0; //起始颜色在颜色级数中的位置
                // end_index + 3 − start_index equals 等值线的线数, so the palette must hold exactly that
                // many colours or the legend is cleared.
                int end_index = sProperty.等值线的线数 - 3;
                int sum = sProperty.等值线的线数;
                if (Co == null || Co.AColor == null || Co.AColor.Count != end_index - start_index + 3 || cB == null)
                {
                    bg.Dispose();
                    cBmp.Dispose();
                    cB.colorBarBitmap = null;
                    colorLegend1.Refresh();
                }
                else
                {
                    // Swatch width splits the legend minus 30 px over sum + 3 slots. For example,
                    // a width of 557 and 13 levels gives (527)/16 = 32 px.
                    int w = (cB.Width - 30) / (sum + 3);
                    Font drawFont = new System.Drawing.Font("Times new Roman", 9);
                    Int32 temf = 0;
                    Brush br;
                    br = new SolidBrush(Color.Wheat);
                    bg.FillRectangle(br, new Rectangle(0, 0, cB.Width - 1, cB.Height - 1));
                    br.Dispose();
                    for (Int32 i = start_index; i < end_index + 3; i++)
                    {
                        temf = i - start_index; //转化为从零开始
                        br = new SolidBrush((Color)(Co.AColor[temf]));
                        bg.FillRectangle(br, new Rectangle(15 + temf * w, 2, w, 13));
                        br.Dispose();

                        // Every fourth swatch gets a value label minV + (maxV − minV)·i/sum. For
                        // example, with a range of 0 to 26 and 13 levels, i = 4 is labelled 8.
                        if (i % 4 == 0)
                        {
                            bg.DrawString(Math.Round((double)(minV + (maxV - minV) * i / sum), 1).ToString(), drawFont, Brushes.Black, new PointF(5 + temf * w, 13));
                        }
                    }
                    drawFont.Dispose();
                    bg.Dispose();
                    cB.colorBarBitmap = cBmp;
                    // Ownership of the bitmap passes to cB here, and the local reference is
                    // dropped.
                    cBmp = null;
                    cB.Invalidate();
                    cB.BringToFront();
                    colorLegend1.Refresh();
                }
            }
        }
        public void getColorList()
        {
            // Loads the colour schemes from StartupPath\M3_Color.xml into the static CWtColor
            // store that getColor reads.
            string path = Application.StartupPath;
            //载入颜色配置
            if (File.Exists(path + @"\M3_Color.xml") && sProperty != null)
            {
                CWtColor.LoadFromXml(path + @"\M3_Color.xml");
            }
            else
            {
                MessageBox.Show("颜色配置文件不存在");
            }
        }
        /// <summary>
        /// 读取颜色
        /// </summary>
        public void getColor()
        {
            // Maps the 配色方案 name to a palette index. Names not listed leave No at 0, so they get
            // the first palette.
            Co = null;
            Co = new CColorList();
            int No = 0;
            if (sProperty != null)
            {
                switch (sProperty.配色方案)
                {
                    case "红_绿_蓝":
                        No = 0;
                        break;
                    case "Grids颜色":
                        No = 1;
                        break;
                    case "浅红_深红":
                        No = 2;
                        break;
                    case "浅蓝_深蓝":
                        No = 3;
                        break;
                    case "红_蓝":
                        No = 4;
                        break;
                }
                Co = CWtColor.GetColorListFromNo(No);
                // SumGrade follows 等值线的线数, which the property handler keeps at 13 or more.
                Co.SumGrade = sProperty.等值线的线数;
            }
        }

        private void colorLegend1_Resize(object sender, EventArgs e)
        {
        }

        #region 事件
        /// <summary>
        /// On resize, the plot area is recomputed and, when data exists, points are remapped to the
        /// new pixels before redrawing. Otherwise only the empty axes and frame are drawn.
        /// </summary>
        private void profilePicture_Resize_1(object sender, EventArgs e)
        {
            g.Clear(System.Drawing.Color.White);
            initRectangle();
            if (space != null && sProperty != null && sProperty.iniOK)
            {
                space.xyChange(XOYR, YMin, YMax);
                // Calls drawUpProfile directly, so the colour list from the last drawProfile is
                // reused.
                drawUpProfile(g);
            }
            else
            {
                drawCoordinateFont(g);
                drawFrame(g);
                profilePicture.Refresh();
                colorLegend1.Refresh();
            }
        }

        /// <summary>
        /// Builds 资料路径\weatherKind\&lt;trimmed 主框架等值线显示高度&gt;\fileName and, only if that file
        /// exists, publishes it in needDisplayFile and notifies the shell with code -1.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            string path = sProperty.资料路径;
            path += @"\";
            path += this.weatherKind;
            if (GlobalRes.micapsLog != null)
            {
                GlobalRes.micapsLog.WriteLine("LOG_88_从剖面图打开文件" + path + @"\" + sProperty.主框架等值线显示高度.Trim() + @"\" + fileName);
            }
            if (File.Exists(path + @"\" + sProperty.主框架等值线显示高度.Trim() + @"\" + fileName))
            {
                needDisplayFile = path + @"\" + sProperty.主框架等值线显示高度.Trim() + @"\" + fileName;
                FireUIMessage(true, -1);
            }
        }
        //图片输出
        private void button1_Click(object sender, EventArgs e)
        {
            // Whatever filter is chosen, the chart is drawn again into a Metafile at the chosen
            // path, using the picture box's screen device context as reference.
            SaveFileDialog save = new SaveFileDialog();
            save.Filter = "WMF文件(*.WMF)|*.WMF|PNG文件(*.PNG)|*.Png|GIF文件(*.gif)|*.gif|BMP文件(*.BMP)|*.bmp|JPEG文件(*.JPEG;*.JPG)|*.JPEG;*.JPG";
            if (save.ShowDialog() == DialogResult.OK)
            {
                Graphics imgGraphics = null;
                Graphics pg = profilePicture.CreateGraphics();            //创建panel1的图形

                // The device context stays held until ReleaseHdc, after drawing has finished.
                IntPtr hdc = pg.GetHdc();                                 //获得此图形相关联的设备上下文

                System.Drawing.Imaging.Metafile mefile = null;
                try
                {
                    mefile = new System.Drawing.Imaging.Metafile(save.FileName, hdc);
                    imgGraphics = Graphics.FromImage(mefile);             //生成一个关联于metafile的graphics，用来绘制图形

                    imgGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    drawUpProfile(imgGraphics);                                  //绘制图形
                }
                catch
                {
                    // On failure, a message is shown unless GlobalRes.noMessageBox is set, and
                    // GlobalRes.saveWMF is cleared.
                    if (!GlobalRes.noMessageBox)
                        MessageBox.Show("无法创建矢量图！");
                    GlobalRes.saveWMF = false;
                }
                finally
                {
                    if (imgGraphics != null)                                     //清理资源
                        imgGraphics.Dispose();
                    if (mefile != null)
                        mefile.Dispose();
                    pg.ReleaseHdc(hdc);
                    pg.Dispose();
                }
            }
        }
        #endregion
        private void profileDisplay_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clears the static single-file flag so the next window opens in normal list mode, and
            // re-enables the lists that Load disabled.
            readingMicaps18 = false;
            listBox1.Enabled = true;
            listBox2.Enabled = true;
        }
    }
}
