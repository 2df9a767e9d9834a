/*
 * Builds colour ramps for rendering: named lists of RGB control colours are read from an XML file
 * into the static CWtColor.ColorList, and each CColorList turns its control colours into SumGrade
 * evenly spaced colours. The gaps between neighbouring control colours become CColorDuan segments.
 * Each segment's length in steps is its largest R, G or B difference. The segments are laid end to
 * end, sampled at equal spacing, and each sample is interpolated inside the segment it falls in.
 * The results are cached in the list until diaphaneity is set again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.Collections;


namespace renvofen.micaps3
{
    public class CColorList
    {
        #region "成员"
        /// <summary>
        /// Control colours in ramp order; AColor needs at least two of them.
        /// </summary>
        public System.Collections.ArrayList PointColor = new System.Collections.ArrayList();
        public System.Collections.ArrayList ColorUnit = new System.Collections.ArrayList();

        public string Name;
        private int sdiaphaneity = 255;
        private ArrayList ColorDuan = new ArrayList();
        private ArrayList tPointColor;
        /// <summary>
        /// Marks sAColor as current; only the diaphaneity setter clears it, so setting SumGrade or
        /// PointColor afterwards leaves the cached ramp unchanged.
        /// </summary>
        private bool IsAColor = false;
        private ArrayList sAColor = new ArrayList();
        private CColorDuan Temp_ColorDuan;

        #endregion

        /// <summary>
        /// 颜色渐变级数
        /// </summary>
        public int SumGrade;
        #region "属性" 
        /// <summary>
        /// 透明度的属性。从0-255递增，0完全透明，255不透明。
        /// </summary>
        public int diaphaneity
        {
            get { return sdiaphaneity; }
            // Clamps the value to 0–255, then rebuilds PointColor with that alpha on every control
            // colour while keeping their RGB, e.g. 300 gives alpha 255.
            set
            {
                if (value < 0) sdiaphaneity = 0;
                else
                {
                    if (value > 255) sdiaphaneity = 255;
                    else sdiaphaneity = value;
                }

                tPointColor = new System.Collections.ArrayList();
                for (int i = 0; i < PointColor.Count; i++)
                    tPointColor.Add(Color.FromArgb(sdiaphaneity, ((Color)PointColor[i]).R, ((Color)PointColor[i]).G, ((Color)PointColor[i]).B));

                PointColor = new System.Collections.ArrayList();
                PointColor.AddRange(tPointColor);
                IsAColor = false;
            }
        }

        #endregion
        /// <summary>
        /// 得到对应的W的段数
        /// </summary>
        private int GetNoOfDuan(int Width)
        {
            int tWidth = 0, t2Width = 0, iNo = -1;

            // With segment lengths 100 and 50, a width of 120 fails this test, then falls in
            // 100–150 at i = 0 and gives segment 1; widths past the total length return -1.
            if (Width <= ((CColorDuan)ColorDuan[0]).MaxColorLen) return 0;
            for (int i = 0; i < ColorDuan.Count - 1; i++)
            {
                tWidth += ((CColorDuan)ColorDuan[i]).MaxColorLen;
                t2Width = tWidth + ((CColorDuan)ColorDuan[i + 1]).MaxColorLen;
                if (Width >= tWidth && Width <= t2Width) { iNo = i + 1; break; }
            }
            return iNo;
        }

        /// <summary>
        /// 返回对应段的H值的高度
        /// </summary>
        private int GetHHOfDuan(int width)
        {
            int w = 0;
            // Adds up the lengths of all segments before the one holding width, so the result is
            // the offset inside it; for lengths 100 and 50, width 120 gives 20.
            for (int i = 0; i < GetNoOfDuan(width); i++)
            {
                w += ((CColorDuan)ColorDuan[i]).MaxColorLen;
            }

            return width - w;
        }

        /// <summary>
        /// 返回整个颜色区间总的像素个数
        /// </summary>
        private int MaxColorLen
        {
            get
            {
                sMaxColorLen = 0;
                for (int i = 0; i < ColorDuan.Count; i++)
                    sMaxColorLen += ((CColorDuan)ColorDuan[i]).MaxColorLen;
                return sMaxColorLen;
            }
        }


        private int sMaxColorLen;

        /// <summary>
        /// 返回均匀分布的颜色
        /// </summary>
        public ArrayList AColor
        {
            get
            {
                double xw;

                #region 得到均匀分布的颜色
                if (!IsAColor)
                {
                    xw = 0;

                    Temp_ColorDuan = new CColorDuan();
                    ColorDuan = new ArrayList();
                    sAColor = new ArrayList();

                    if (PointColor.Count < 2) return null;


                    for (int i = 0; i < PointColor.Count - 1; i++)
                    {
                        Temp_ColorDuan = new CColorDuan();
                        Temp_ColorDuan.StartColor = (Color)PointColor[i];
                        Temp_ColorDuan.EndColor = (Color)PointColor[i + 1];
                        ColorDuan.Add(Temp_ColorDuan);
                    }

                    // Spreads SumGrade samples over the total length, so the first and last
                    // samples land on the two end colours; with SumGrade of 1 or less only those
                    // two end colours are returned.
                    if (SumGrade > 1) xw = MaxColorLen / (double)(SumGrade - 1);

                    sAColor.Add(PointColor[0]);

                    // Example: red→yellow→green gives two segments of 255, total 510; SumGrade 5
                    // gives spacing 127.5. The samples at 127, 255 and 382 map to (255,127,0),
                    // yellow and (128,255,0).
                    for (int i = 1; i < SumGrade - 1; i++)
                    {
                        int iNoOfDuan = GetNoOfDuan((int)(xw * i));
                        int hh = GetHHOfDuan((int)(xw * i));
                        sAColor.Add(((CColorDuan)ColorDuan[iNoOfDuan]).GetColorFromW(hh));
                    }
                    sAColor.Add(PointColor[PointColor.Count - 1]);
                    IsAColor = true;
                }
                #endregion

                return sAColor;
            }
        }

    }

    /// <summary>
    /// 表示一段一通道渐变颜色
    /// </summary>
    class CColorDuan
    {
        public Color StartColor;
        public Color EndColor;

        private bool IsMaxColorLen = false;
        TColor<int> stColorLen;
        int sMaxColorLen;

        /// <summary>
        /// 最长通道的差值
        /// </summary>
        public int MaxColorLen
        {
            // Computed on the first read and kept; alpha differences are ignored, so a segment
            // whose colours differ only in alpha has length 0.
            get
            {
                if (!IsMaxColorLen)
                {
                    sMaxColorLen = 0;
                    if (Math.Abs(tColorLen.R) > sMaxColorLen) sMaxColorLen = Math.Abs(tColorLen.R);
                    if (Math.Abs(tColorLen.G) > sMaxColorLen) sMaxColorLen = Math.Abs(tColorLen.G);
                    if (Math.Abs(tColorLen.B) > sMaxColorLen) sMaxColorLen = Math.Abs(tColorLen.B);
                    IsMaxColorLen = true;
                }
                return sMaxColorLen;
            }
        }

        public TColor<int> tColorLen
        {
            // Recomputes the signed per-channel differences End minus Start on every read, e.g.
            // red to yellow gives R 0, G 255, B 0.
            get
            {
                stColorLen.A = EndColor.A - StartColor.A;
                stColorLen.R = EndColor.R - StartColor.R;
                stColorLen.G = EndColor.G - StartColor.G;
                stColorLen.B = EndColor.B - StartColor.B;


                return stColorLen;
            }
        }


        public Color GetColorFromW(int width)
        {
            // Offsets beyond the segment length give white rather than an interpolated colour.
            if (width > MaxColorLen) return Color.White;
            // Linear interpolation by the fraction of the segment, truncating toward zero; Start
            // (0,0,0), End (200,100,0) at width 50 gives x 0.25 and colour (50,25,0).
            double x = (double)width / MaxColorLen;
            TColor<int> tColor;
            tColor = new TColor<int>();
            tColor.A = StartColor.A + (int)(x * tColorLen.A);
            tColor.R = StartColor.R + (int)(x * tColorLen.R);
            tColor.G = StartColor.G + (int)(x * tColorLen.G);
            tColor.B = StartColor.B + (int)(x * tColorLen.B);
            return Color.FromArgb(tColor.A,tColor.R,tColor.G,tColor.B);
        }
    }


    /// <summary>
    /// 颜色的加载等处理
    /// </summary>
    public static class CWtColor
    {

        /// <summary>
        /// 颜色列表
        /// </summary>
        public static ArrayList ColorList = new ArrayList();
        private static CColorList Temp_ColorList;
        /// <summary>
        /// 从XML文件中加载所有的颜色列表
        /// </summary>
        public static void LoadFromXml(string XMLFile)
        {
            
            // Each load replaces the previous lists instead of adding to them.
            ColorList = new ArrayList();

            #region Code

            char[] Split = { ',' };
            string[] strRGB;
            XmlDocument xDom;
            XmlNode xn1;
            XmlNode xn;

            xDom = new XmlDocument();
            // Leaves the resolver unset, so external resources referenced by the file are not
            // resolved.
            xDom.XmlResolver = null;
            xDom.Load(XMLFile);

            // Scans only the root element's direct children; any child not named ColorList is
            // ignored.
            for (xn1 = xDom.DocumentElement.FirstChild; xn1 != null; xn1 = xn1.NextSibling)
            {
                if (xn1.Name == "ColorList")
                {
                    Temp_ColorList = new CColorList();
                    // The list name is read from the element's first attribute, whatever that
                    // attribute is called.
                    Temp_ColorList.Name = xn1.Attributes[0].Value;
                    for (xn = xn1.FirstChild; xn != null; xn = xn.NextSibling)
                    {
                        if (xn.Name == "Color")
                        {
                            strRGB = xn.InnerText.Split(Split);
                            // Text such as "255,128,0" gives an opaque colour; fields past the
                            // third are ignored, and non-numeric text makes int.Parse throw.
                            Temp_ColorList.PointColor.Add(Color.FromArgb(255, int.Parse(strRGB[0]), int.Parse(strRGB[1]), int.Parse(strRGB[2])));
                        }
                    }
                    // Lists keep document order, which is the zero-based index used by
                    // GetColorListFromNo.
                    ColorList.Add(Temp_ColorList);
                }
            }

            #endregion

        }

        /// <summary>
        /// 按名字查找颜色列表
        /// </summary>
        public static CColorList GetColorListFromName(string sName)
        {
            // If no name matches, the caller gets a fresh empty list whose AColor returns null.
            Temp_ColorList = new CColorList();
            for (int i = 0; i < ColorList.Count; i++)
            {
                if (((CColorList)ColorList[i]).Name == sName)
                {
                    // Returns the stored instance itself, so setting its diaphaneity affects later
                    // lookups of the same name.
                    Temp_ColorList = (CColorList)ColorList[i];
                    break;
                }
            }

            return Temp_ColorList; 

        }


        /// <summary>
        /// 按序号查找颜色列表
        /// </summary>
        public static CColorList GetColorListFromNo(int iNo)
        {
            // An index outside 0 to Count − 1 makes the ArrayList indexer throw.
            return (CColorList)ColorList[iNo];
        }


    }
}
