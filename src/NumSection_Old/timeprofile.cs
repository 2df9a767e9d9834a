/*
 * Shows a time–height section at one lon/lat point: for each element chosen, TimeSection reads the
 * files between the two dates of every level folder and takes the grid point nearest the chosen
 * point. The section is drawn on a log-pressure axis into one screen-sized bitmap that the picture
 * box displays. Settings come from timesection.ini into sProperty, and nothing loads unless
 * sProperty.iniOK is set. The shell program is notified through the disposePanel event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using renvofen.micaps3;

namespace NumSection_Old
{
    /// <summary>
    /// 时间剖面窗体
    /// </summary>
    public class timeprofile : Form, FORM_Interface
    {
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PictureBox profilePicture;
        public System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.GroupBox groupbox;
        private System.Windows.Forms.ListBox listBox1;
        public System.Windows.Forms.DateTimePicker dateTimePicker1;//开始时间
        public System.Windows.Forms.DateTimePicker dateTimePicker2;//结束时间
        private UIPanel disposePanelHandlers;

        /// <summary>
        /// Name of the selected element folder, appended to the data path; readFile does nothing
        /// until one is chosen.
        /// </summary>
        private string weatherKind; //要素種類
        /// <summary>
        /// Sized once to the primary screen's working area rather than to the picture box; g draws
        /// into it for the form's whole lifetime.
        /// </summary>
        private Bitmap bmp;//bitmap绘图主窗口，统一在上面绘图
        private Graphics g;
        public TimeProperty sProperty;//属性
        private TimeSection time;
        private CColorList Co = null;//颜色
        private IsoLine isoline = new IsoLine();//等值线对象
        /// <summary>
        /// Pressure levels in hPa. drawProfile labels all of them except the first (1060) and the
        /// last (75), which are the bottom and top of the axis.
        /// </summary>
        private int[] PY = { 1060, 1000, 850, 700, 500, 400, 300, 200, 150, 100, 75 };
        public RectangleF XOYR = new RectangleF();//坐标轴的范围
        private float YMax = 75.0f;//坐标轴顶部气压
        private float YMin = 1060.0f;//坐标轴底部气压

        /// <summary>
        /// 窗体的构造函数
        /// </summary>
        public timeprofile()
        {
            bmp = new Bitmap(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
            g = Graphics.FromImage(bmp);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            InitializeComponent();
            // This must follow InitializeComponent, which creates the picture box.
            profilePicture.Image = bmp;
            sProperty = new TimeProperty();
            propertyIni();
        }

        #region 程序部分
        /// <summary>
        /// 新的时间剖面
        /// </summary>
        public void init()
        {
            // Replaces any previous section. readFile and the drawing checks skip their work while
            // this is null, so init must be called before data can appear.
            time = new TimeSection();
        }

        /// <summary>
        /// 读取选点在两个时间之间的数据
        /// </summary>
        public void readFile()
        {
            // Reads only when a section exists, the ini has loaded and an element is selected;
            // otherwise the previous data stay in place.
            if (time != null && sProperty.iniOK && weatherKind != null)
            {
                time.readAllFiles(sProperty.资料路径 + @"\" + weatherKind, sProperty.选点经度, sProperty.选点纬度, DateTime.Now,
                    dateTimePicker1.Value, dateTimePicker2.Value, sProperty.最大时效, sProperty.最小时间间隔,
                    (float)sProperty.起始点经度, (float)sProperty.起始点纬度, (float)sProperty.终止点经度, (float)sProperty.终止点纬度);
            }
        }

        /// <summary>
        /// 准备数据
        /// </summary>
        public void prepareData()
        {
            // Leaves margins of 80 px left, 40 px right, 50 px top and 90 px bottom for labels.
            XOYR = new RectangleF(80, 50, profilePicture.Width - 120, profilePicture.Height - 140);
            // xyChange receives the new area and the bottom and top pressures, so point pixel
            // positions match the axes drawn later; drawProfile relies on this having run after
            // each read.
            if (time != null && sProperty.iniOK)
                time.xyChange(XOYR, YMin, YMax);
        }

        /// <summary>
        /// 画时间剖面图：坐标轴、边框、时次、标题、等值线和点
        /// </summary>
        public void drawProfile()
        {
            // When 叠加显示 is set the bitmap is not cleared, so each redraw paints over the previous
            // picture.
            if (!sProperty.叠加显示)
                g.Clear(Color.White);
            Pen p = new Pen(Color.Black);
            Font font = new Font("宋体", 9, FontStyle.Regular);
            // Pixels per unit of ln p across the axis. With the default 466-pixel picture, the
            // height is 326, and ln 1060 − ln 75 ≈ 2.65, which gives about 123 pixels.
            float ky = (float)(XOYR.Height / (Math.Log(YMin) - Math.Log(YMax)));
            PointF originPoint = new PointF(XOYR.X, XOYR.Y + XOYR.Height);
            for (int i = 1; i < PY.Length - 1; i++)
            {
                // Passing x 0 with kx 0 puts every label at the left edge, XOYR.X. For example,
                // 500 hPa lands ln(1060/500)·ky ≈ 0.75·123 ≈ 92 pixels above the bottom.
                PointF left = PointChange.LnPXYChange(new PointF(0, PY[i]), originPoint, 0, YMin, 0, ky);
                g.DrawString(PY[i].ToString(), font, Brushes.Black, left.X - 30, left.Y - 5);
                g.DrawString(PY[i].ToString(), font, Brushes.Black, left.X + XOYR.Width + 5, left.Y - 5);
                g.DrawLine(p, left.X - 4, left.Y, left.X + 4, left.Y);
                g.DrawLine(p, left.X + XOYR.Width - 4, left.Y, left.X + XOYR.Width + 4, left.Y);
            }
            g.DrawRectangle(p, XOYR.X - 2, XOYR.Y - 2, XOYR.Width + 4, XOYR.Height + 4);
            g.DrawRectangle(p, XOYR.X, XOYR.Y, XOYR.Width, XOYR.Height);
            g.DrawRectangle(p, 2, 2, profilePicture.Width - 4, profilePicture.Height - 4);
            // Rotating by 270 degrees runs the axis label from bottom to top, centred 20 pixels
            // from the left edge.
            CS_DrawString.DrawStringR(g, "压强（hpa）", new Font("黑体", 12), Brushes.Black, new PointF(20, profilePicture.Height / 2), 270);
            if (sProperty.标题显示)
            {
                string caption = "选点 经" + Math.Round(sProperty.选点经度, 1) + " 纬" + Math.Round(sProperty.选点纬度, 1) + "  "
                    + dateTimePicker1.Value.ToString("M月d日H时") + "—" + dateTimePicker2.Value.ToString("M月d日H时");
                Title.DrawCaption(g, new RectangleF(0, 0, profilePicture.Width, 30), caption, p, 1);
                Title.DrawCaption(g, new RectangleF(0, profilePicture.Height - 40, profilePicture.Width, 30), "时间", p, 1);
            }
            // Data are drawn only with at least one point and xju set; the tick loop then needs
            // the list to hold at least xju.Length points.
            if (time != null && sProperty.iniOK && time.ListSelectValuePoints != null && time.ListSelectValuePoints.Count >= 1 && time.xju != null)
            {
                // The first row of the section holds one point per time.
                for (int i = 0; i < time.xju.Length; i++)
                {
                    JWPoint point = (JWPoint)time.ListSelectValuePoints[i];
                    g.DrawLine(p, point.X, XOYR.Y + XOYR.Height + 2, point.X, XOYR.Y + XOYR.Height + 10);
                    g.DrawString(point.time.ToString("d日\nH时"), sProperty.字体字号, Brushes.Black, point.X - 12, XOYR.Y + XOYR.Height + 12);
                }
                // The colour list is looked up by scheme name on each draw, and its grade count is
                // set to the line count before the isolines use it.
                Co = CWtColor.GetColorListFromName(sProperty.配色方案);
                Co.SumGrade = sProperty.等值线的线数;
                isoline.property = sProperty;
                isoline.isoLine(g, time.ListSelectValuePoints, time.xju, time.yju, time.numMin, time.numMax, Co.AColor);
                if (sProperty.点显示)
                    Circle.DrawCircle(g, new Pen(sProperty.点画笔颜色, 2), time.ListSelectValuePoints, 2);
            }
            // The picture box holds a reference to bmp as its Image, so Refresh is enough to show
            // what was just drawn.
            profilePicture.Refresh();
        }

        private void propertyIni()
        {
            // The ini path is fixed under the program's start folder. A missing file and a failed
            // parse each show a message, and only a successful read sets iniOK.
            string ini = Application.StartupPath + @"\modual\numsection\timesection.ini";
            if (!File.Exists(ini))
                MessageBox.Show("时间剖面的配置文件不存在，无法初始化系统");
            else if (IniIO.getIni(ini, sProperty))
                sProperty.iniOK = true;
            else
                MessageBox.Show("时间剖面的配置文件损坏！");
            if (File.Exists(Application.StartupPath + @"\M3_Color.xml"))
                CWtColor.LoadFromXml(Application.StartupPath + @"\M3_Color.xml");
            else
                MessageBox.Show("颜色配置文件不存在");
        }

        //气象要素列表
        private void setListWeatherKind()
        {
            // Lists the element subfolders under the data path; if the lookup fails, the list is
            // left empty.
            listBox1.Items.Clear();
            NumSingleKindData s = new NumSingleKindData();
            s.FilePath = sProperty.资料路径;
            if (s.getWeathertFolderNames())
                listBox1.Items.AddRange(s.ListWeatherFolderNames.ToArray());
        }
        #endregion

        #region 事件处理函数
        private void timeprofile_Load(object sender, EventArgs e)
        {
            // The element list and property grid are filled only when the ini has loaded; the axes
            // are drawn either way.
            if (sProperty.iniOK)
            {
                setListWeatherKind();
                this.propertyGrid1.SelectedObject = sProperty;
            }
            prepareData();
            drawProfile();
        }

        private void listBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            // A null selection is ignored, so weatherKind keeps its last value.
            if (listBox1.SelectedItem == null)
                return;
            weatherKind = listBox1.SelectedItem.ToString();
            redraw(sender, e);
        }

        //重新读取并绘制
        private void redraw(object sender, EventArgs e)
        {
            // The order matters: new data first, then pixel positions for the current area, then
            // drawing. This method is also the ValueChanged handler of both date pickers.
            readFile();
            prepareData();
            drawProfile();
        }

        private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Changing the data path refreshes the element list, but weatherKind keeps the
            // previous element.
            if (e.ChangedItem.Label == "资料路径")
                setListWeatherKind();
            // The line count is held at 13 or more, so a smaller value typed in the grid is raised
            // back to 13.
            if (sProperty.等值线的线数 < 13)
                sProperty.等值线的线数 = 13;
            redraw(s, e);
        }

        private void timeprofile_FormClosing(object sender, FormClosingEventArgs e)//窗口关闭，向主程序发消息
        {
            // Tells the host through disposePanel that this panel is closing, passing 2 as
            // fromPanel.
            FireUIMessage(true, 2);
        }
        #endregion

        #region FORM_Interface接口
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

        public void FireUIMessage(bool panelDisposed, int fromPanel)
        {
            if (disposePanelHandlers != null)
                disposePanelHandlers(panelDisposed, fromPanel, null, null);
        }
        #endregion

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// The picture box on the left; on the right the property grid above the element list and
        /// the begin and end dates.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.profilePicture = new System.Windows.Forms.PictureBox();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.groupbox = new System.Windows.Forms.GroupBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.profilePicture)).BeginInit();
            this.groupbox.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.profilePicture);
            this.splitContainer1.Panel2.Controls.Add(this.propertyGrid1);
            this.splitContainer1.Panel2.Controls.Add(this.groupbox);
            this.splitContainer1.Size = new System.Drawing.Size(742, 466);
            this.splitContainer1.SplitterDistance = 557;
            this.splitContainer1.SplitterWidth = 10;
            this.splitContainer1.TabIndex = 0;
            // 
            // profilePicture
            // 
            this.profilePicture.BackColor = System.Drawing.Color.White;
            this.profilePicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.profilePicture.Name = "profilePicture";
            this.profilePicture.TabStop = false;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.TabIndex = 1;
            this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
            // 
            // groupbox
            // 
            this.groupbox.Controls.Add(this.listBox1);
            this.groupbox.Controls.Add(this.dateTimePicker1);
            this.groupbox.Controls.Add(this.dateTimePicker2);
            this.groupbox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupbox.Name = "groupbox";
            this.groupbox.Size = new System.Drawing.Size(175, 190);
            this.groupbox.TabIndex = 2;
            this.groupbox.TabStop = false;
            this.groupbox.Text = "气象要素";
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Name = "listBox1";
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedValueChanged += new System.EventHandler(this.listBox1_SelectedValueChanged);
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CustomFormat = "开始 yyyy-MM-dd HH时";
            this.dateTimePicker1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.TabIndex = 1;
            this.dateTimePicker1.ValueChanged += new System.EventHandler(this.redraw);
            // 
            // dateTimePicker2
            // 
            this.dateTimePicker2.CustomFormat = "结束 yyyy-MM-dd HH时";
            this.dateTimePicker2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dateTimePicker2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker2.Name = "dateTimePicker2";
            this.dateTimePicker2.TabIndex = 2;
            this.dateTimePicker2.ValueChanged += new System.EventHandler(this.redraw);
            // 
            // timeprofile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 466);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "timeprofile";
            this.Text = "数值分析文件时间剖面图";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.timeprofile_FormClosing);
            this.Load += new System.EventHandler(this.timeprofile_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.profilePicture)).EndInit();
            this.groupbox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
