/*
 * Loads gridded weather layers from binary files and collects them in ListValue, with one
 * LayerJWPoints per file, cropped to a longitude/latitude window. The file paths come from one of
 * three places: height subfolders found by NumWeatherSData, a caller-supplied list of heights, or
 * a text list file whose entries are turned into dated names by filenameChange. Every path is then
 * loaded with NumSingleFileStruct.LoadFile. A layer is kept only when its grid geometry matches
 * the layer accepted just before it. getDateFromFilename and createFileFromDate convert between
 * twelve-character file names and times, and getNextLine reads the list file while skipping blank
 * lines.
 */
using System;
using System.Text;
using System.Collections;


using System.Windows.Forms;
using System.IO;
using System.Globalization;

namespace NumSection_Old
{
    /// <summary>
    /// 类名：Section
    /// </summary>
    internal class Section
    {
        /// <summary>
        /// Filled by the three load methods with LayerJWPoints objects, one per loaded file. Each
        /// call discards the previous contents first, so it only ever holds the result of the
        /// latest load.
        /// </summary>
        public ArrayList ListValue;//体積内所有数据对象的集合
        /// <summary>
        /// Height values that name the subfolders under the data path. Only the first readData
        /// overload fills it; readDataForTimeSection resets it to an empty list and leaves it
        /// empty.
        /// </summary>
        public ArrayList ListHeightFolderNames;//集合
       
        /// <summary>
        /// Backing field for FilePath. The load methods take their own sPathName parameter, which
        /// hides this field inside them, so setting FilePath does not change where they read.
        /// </summary>
        protected string sPathName=null;//实体类

        #region 属性获取和设置
        /////<summary>
        /////文件名称或者路径

        /////</summary>
        public string FilePath
        {
            get { return sPathName; }
            set { sPathName = value; }
        }
        #endregion

        /// <summary>
        /// 路径-文件名
        /// </summary>
        /// <param name="sPathName">路径</param>
        /// <param name="fileName">文件（无路径）</param>
        /// <param name="sStartLon">开始经度</param>
        /// <param name="sStartLat">开始纬度</param>
        /// <param name="sEndLon">结束经度</param>
        /// <param name="sEndLat">结束纬度</param>
        public void readData(string sPathName, string fileName, float sStartLon, float sStartLat, float sEndLon, float sEndLat)
        {
            // Full paths of the files found for the chosen name across all height folders, in
            // folder order; the second phase loads them in this order.
            ArrayList aFileList = new ArrayList();//存储已经检测到的文件名全称的所有高度的文件名全里列表集合

            #region 集合的初始化
            // Both lists are replaced before validation, so a call that returns early still leaves
            // empty lists rather than the previous results.
            ListValue = null;
            ListValue = new ArrayList();
            ListHeightFolderNames = null;
            ListHeightFolderNames = new ArrayList();
            #endregion 

            #region 检测参数是否合法

            // The path must be non-empty and the name exactly 12 characters long, which is the
            // length getDateFromFilename also requires; any other length is rejected before the
            // disk is touched.
            bool flag = false;
            flag = flag || (sPathName == null || sPathName.Length < 1);
            flag = flag || (fileName == null || fileName.Length < 1 || fileName.Length != 12);
            if (flag)
            {
              
                MessageBox.Show("文件识别错误_请检查长度 文件名 路径_" + fileName);
                return;
            }

            #endregion

            #region (1) 获取所有高度的文件路径

            //1 为了减少添加文件时的时间：选择界面必须设计为全部选择（先暂时这么处理）
            //2 以前 都经过一层循还是按照以前的设计进行处理
            NumWeatherSData Nwdata = new NumWeatherSData();
            // NumWeatherSData scans the path given here, so FilePath must be set before
            // getHeightFolderNames is called.
            Nwdata.FilePath = sPathName;
            Nwdata.getHeightFolderNames();
            // The list object is shared with NumWeatherSData rather than filled here, and it is
            // assigned before the try, so it stays set even if the scan below fails.
            ListHeightFolderNames = Nwdata.ListHeightFolderNames;//获取组成文件名的高度集合
            try
            {
                // Each element is cast to int. An element that is not an int throws, and the catch
                // below ends the whole load with no files.
                foreach (int iHeight in Nwdata.ListHeightFolderNames)
                {


                    // Builds path\height\name. For example, path D:\data, height 500 and name
                    // 23051512.024 give D:\data\500\23051512.024.
                    string FileNameFull = sPathName + "\\" + iHeight.ToString() + "\\" + fileName;
                    // Height folders without this file are skipped silently, so aFileList may hold
                    // fewer entries than there are heights, or none.
                    if (!File.Exists(FileNameFull))
                    {
                        continue;
                    }
                    aFileList.Add(FileNameFull);

                }
            }
            catch
            {
                // Any failure while collecting paths returns with ListValue empty; the finally
                // block still runs first.
                return;
            }
            finally
            {
                Nwdata = null;
            }
            #endregion

            #region  数据读取进来

            // Errors thrown from here on are not caught, unlike in the path collection above.
            foreach (string FileNameFull in aFileList)
            {
                NumSingleFileStruct oldFile = new NumSingleFileStruct();//二进制文件数据结构

                oldFile.FileName = FileNameFull;

                // LoadFile receives the requested window; a file it reports as unreadable is
                // skipped and the remaining heights still load.
                if (!oldFile.LoadFile(sStartLon, sStartLat, sEndLon, sEndLat))
                {
                    continue;
                }


                LayerJWPoints llpoints = new LayerJWPoints();
                llpoints.filePathName = oldFile.FileName;
                // The four branches intersect the requested window with the file's extent. For
                // example, a request of 70–140° against a file covering 80–130° stores StartLon 80
                // and EndLon 130. A window outside the file is not rejected here.
                if (sStartLon >= oldFile.MinLonValue)
                {
                    llpoints.StartLon = sStartLon;
                }
                else
                {
                    llpoints.StartLon = oldFile.MinLonValue;
                }
                if (sEndLon <= oldFile.MaxLonValue)
                {
                    llpoints.EndLon = sEndLon;
                }
                else
                {
                    llpoints.EndLon = oldFile.MaxLonValue;
                }
                if (sStartLat >= oldFile.MinLatValue)
                {
                    llpoints.StartLat = sStartLat;
                }
                else
                {
                    llpoints.StartLat = oldFile.MinLatValue;
                }
                if (sEndLat <= oldFile.MaxLatValue)
                {
                    llpoints.EndLat = sEndLat;
                }
                else
                {
                    llpoints.EndLat = oldFile.MaxLatValue;
                }

                // Grid metadata is copied as it stands so that later users of the layer can index
                // ListPointsValue without the file.
                llpoints.height = oldFile.layerHeight;
                llpoints.time = oldFile.time;
                llpoints.LonNum = oldFile.LonNumValue;
                llpoints.LatNum = oldFile.LatNumValue;
                llpoints.LonDistance = oldFile.LonDistanceValue;
                llpoints.LatDistance = oldFile.LatDistanceValue;
                llpoints.MinLon = oldFile.MinLonValue;
                llpoints.MinLat = oldFile.MinLatValue;
                llpoints.MaxLon = oldFile.MaxLonValue;
                llpoints.MaxLat = oldFile.MaxLatValue;

                llpoints.numMax = oldFile.numMaxValue;
                llpoints.numMin = oldFile.numMinValue;

                // The point data is shared with the loader object by reference, not rebuilt.
                llpoints.ListPointsValue = oldFile.ListValueData;//当前高度数据写入对象中



                // Because && binds tighter than ||, the condition reads "list empty, or every grid
                // field equals the last accepted layer". The first loaded file therefore fixes the
                // grid, and any later file with a different size, spacing or extent is dropped.
                // Later files are compared against the last kept layer, not against the dropped
                // one.
                if (ListValue.Count <= 0 || ((LayerJWPoints)ListValue[ListValue.Count - 1]).LonNum == llpoints.LonNum
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).LatNum == llpoints.LatNum
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).LonDistance == llpoints.LonDistance
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).LatDistance == llpoints.LatDistance
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).MinLon == llpoints.MinLon
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).MinLat == llpoints.MinLat
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).MaxLon == llpoints.MaxLon
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).MaxLat == llpoints.MaxLat
                    )
                {
                    ListValue.Add(llpoints);
                }
                else
                {
                    // A mismatched layer is discarded, so ListValue can end up with fewer layers
                    // than aFileList has entries.
                    llpoints = null;
                    continue;
                }

            }
            #endregion 
        }
        /// <summary>
        /// 配置文件-没有路径的文件名
        /// </summary>
        /// <param name="sFilename"></param>
        /// <param name="sStartLon"></param>
        /// <param name="sStartLat"></param>
        /// <param name="sEndLon"></param>
        /// <param name="sEndLat"></param>
        public void readData(string sFilename,  float sStartLon, float sStartLat, float sEndLon, float sEndLat)
        {
            // Paths built from the list file's entries after date substitution; they are loaded in
            // file order.
            ArrayList aFileList = new ArrayList();//存储已经检测到的文件名全称的所有高度的文件名全里列表集合

            #region 集合的初始化

            ListValue = null;
            ListValue = new ArrayList();

            #endregion 

            int iNum = 0;

            string strDateTime = System.DateTime.Now.ToString("s");

            strDateTime = strDateTime.Substring(2, 2) + strDateTime.Substring(5, 2) + strDateTime.Substring(8, 2);

          
            #region (1)获取*.txt文件中的全部数值文件文件名全部的列表及路径（为了与生成的文件相同，老文件全部转换为长文件名称）
            
            // Encoding.Default uses the system's ANSI code page, so the list file must be saved in
            // that encoding for non-ASCII path characters to come through.
            StreamReader fileReader = new StreamReader(sFilename, System.Text.Encoding.Default);//'注意此处的.Default


            // The first five non-blank lines are read as a header, and only the fifth is used.
            // Because getNextLine skips empty lines, blank lines inside the header do not shift
            // this count.
            string str = getNextLine(fileReader);//第一行不用判断
            str = getNextLine(fileReader);
            str = getNextLine(fileReader);

            str = getNextLine(fileReader);
            str = getNextLine(fileReader);

            int iCount;//折线内文件的总个数
            try
            {
                // If the file ends before the fifth line, str is null and Convert.ToInt32 returns
                // 0 without throwing; the while loop below is then skipped and no files load.
                iCount = Convert.ToInt32(str);
            }
            catch
            {
                // A fifth line that is not an integer closes the reader and ends the load with
                // ListValue empty.
                iCount = 0;
                fileReader.Close();
                return;
            }

            // The loop ends when getNextLine returns null, at end of file or on a read failure.
            while (str != null)//外循环（是文件名中所有小时的循环）
            {
                str = getNextLine(fileReader);
                if (str != null)
                {
                    //1转换为文件名称的列表
                    string[] split = System.Text.RegularExpressions.Regex.Split(str.Trim(), "[ ]+");

                    // The date used for name substitution is the current local time at the moment
                    // each line is read, not a date from the file.
                    DateTime dtNowDate = DateTime.Now;//读取文件的时间值（此即为根据文件名称获得的时间值长格式时间）

                    if (split.Length > 1)//用日期中的天数来进行偏移
                    {
                        try
                        {
                            // For example, a second token of -1 gives yesterday's date. A token
                            // that is not an integer falls back to today, with no offset.
                            dtNowDate = dtNowDate.AddDays(Convert.ToInt32(split[1]));
                        }
                        catch
                        {
                            dtNowDate = System.DateTime.Now;
                        }

                    }

                    //2 取单个日期时间的文件名称
                    if (str.IndexOf("/") >= 0)//判断文件的有效性与合法性
                    {
                        ++iNum;
                        #region 内循环（读取小时次数与文件中网格数所有读取的次数）

                        // The first entry containing '/' is skipped, and only the second and later
                        // entries become files.
                        if (iNum > 1)
                        {
                            string str3 = split[0];
                            // A second character of ':' marks a drive-letter path such as C:/...,
                            // which is kept as written. Any other entry is treated as relative to
                            // the list file's folder.
                            if (split[0].Substring(1, 1) != ":")
                            {
                                try
                                {
                                    int iSite = split[0].IndexOf("/");
                                    int iLength = split[0].Length - iSite;
                                    // Everything before the first '/' in the entry is dropped, and
                                    // the rest, with its leading '/', is appended to the list
                                    // file's folder, which already ends in a separator. A failure
                                    // here keeps the raw entry and shows it in a message box.
                                    str3 = sFilename.Substring(0, sFilename.LastIndexOfAny(new char[] { '\\', '/' }) + 1) + split[0].Substring(iSite, iLength);
                                }
                                catch
                                {
                                    str3 = split[0];
                                    MessageBox.Show(str3);

                                }

                            }
                            // Paths are normalised to backslashes so that the name can be split at
                            // the last '\\' below.
                            str3 = str3.Replace('/', '\\');

                            #region 提取文件的长名及生成长名文件

                            // Takes the name part after the last backslash; only this part has its
                            // date tokens replaced, and the folder part keeps its text.
                            string str4 = str3.Substring(str3.LastIndexOf('\\') + 1, str3.Length - str3.LastIndexOf('\\') - 1);
                            // For example, on 2023-05-15 08:00 a name yyMMddhh.000 becomes
                            // 23051508.000.
                            str4 = filenameChange(dtNowDate, str4);

                            str3 = str3.Substring(0, str3.LastIndexOf('\\') + 1) + str4;
                            #endregion      提取文件的长名及生成长名文件

                            aFileList.Add(str3);
                        }
                        #endregion    内循环（读取小时次数与文件中网格数所有读取的次数）
                    }
                }
            }
            // The reader is closed only on this path and on the bad-count path above; an exception
            // inside the loop leaves it open.
            fileReader.Close();


            #endregion

            #region 数据读取到记录集合中---应该只是一个三维数组


            // Loading, clamping and the grid check below work the same way as in the first
            // readData overload.
            foreach (string FileNameFull in aFileList)
            {
                NumSingleFileStruct oldFile = new NumSingleFileStruct();//二进制文件数据结构

                oldFile.FileName = FileNameFull;

                if (!oldFile.LoadFile(sStartLon, sStartLat, sEndLon, sEndLat))
                {
                    continue;
                }


                LayerJWPoints llpoints = new LayerJWPoints();
                llpoints.filePathName = oldFile.FileName;
                if (sStartLon >= oldFile.MinLonValue)
                {
                    llpoints.StartLon = sStartLon;
                }
                else
                {
                    llpoints.StartLon = oldFile.MinLonValue;
                }
                if (sEndLon <= oldFile.MaxLonValue)
                {
                    llpoints.EndLon = sEndLon;
                }
                else
                {
                    llpoints.EndLon = oldFile.MaxLonValue;
                }
                if (sStartLat >= oldFile.MinLatValue)
                {
                    llpoints.StartLat = sStartLat;
                }
                else
                {
                    llpoints.StartLat = oldFile.MinLatValue;
                }
                if (sEndLat <= oldFile.MaxLatValue)
                {
                    llpoints.EndLat = sEndLat;
                }
                else
                {
                    llpoints.EndLat = oldFile.MaxLatValue;
                }

                llpoints.height = oldFile.layerHeight;
                llpoints.time = oldFile.time;
                llpoints.LonNum = oldFile.LonNumValue;
                llpoints.LatNum = oldFile.LatNumValue;
                llpoints.LonDistance = oldFile.LonDistanceValue;
                llpoints.LatDistance = oldFile.LatDistanceValue;
                llpoints.MinLon = oldFile.MinLonValue;
                llpoints.MinLat = oldFile.MinLatValue;
                llpoints.MaxLon = oldFile.MaxLonValue;
                llpoints.MaxLat = oldFile.MaxLatValue;

                llpoints.numMax = oldFile.numMaxValue;
                llpoints.numMin = oldFile.numMinValue;

                llpoints.ListPointsValue = oldFile.ListValueData;//当前高度数据写入对象中



                // As above, && binds first: a layer is kept only if the list is empty or its grid
                // matches the last layer kept.
                if (ListValue.Count <= 0 || ((LayerJWPoints)ListValue[ListValue.Count - 1]).LonNum == llpoints.LonNum
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).LatNum == llpoints.LatNum
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).LonDistance == llpoints.LonDistance
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).LatDistance == llpoints.LatDistance
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).MinLon == llpoints.MinLon
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).MinLat == llpoints.MinLat
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).MaxLon == llpoints.MaxLon
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).MaxLat == llpoints.MaxLat
                    )
                {
                    ListValue.Add(llpoints);
                }
                else
                {
                    llpoints = null;//注意
                    continue;
                }
            }


            #endregion 
        }
        //新的----------------高度已经知晓，不需要判定

        /// <summary>
        ///  时间剖面读取数据
        /// </summary>
        /// <param name="sPathName">传送路径</param>
        /// <param name="fileName">文件名</param>
        /// <param name="ListHeight">确定的高度值：大气压</param>
        /// <param name="sStartLon"> 开始经度</param>
        /// <param name="sStartLat">开始纬度</param>
        /// <param name="sEndLon">结束经度</param>
        /// <param name="sEndLat">结束纬度</param>
        public void readDataForTimeSection(string sPathName, string fileName, ArrayList ListHeight, float sStartLon, float sStartLat, float sEndLon, float sEndLat)
        {
            #region 集合的初始化--主要对数据的集合进行一些约束（保证数据集合全部装全）
            // The lists are reset before validation, so early returns leave them empty;
            // ListHeightFolderNames is not filled again by this method.
            ListValue = null;
            ListValue = new ArrayList();
            ListHeightFolderNames = null;
            ListHeightFolderNames = new ArrayList();
            #endregion 


            #region (1) 获取所有高度的文件路径
            ArrayList aFileList = new ArrayList();//存储已经检测到的文件名全称的所有高度的文件名全里列表集合
            #endregion

            #region 检测参数是否合法

            // Same checks as readData, but an invalid name or path returns silently without a
            // message box.
            bool flag = false;
            flag = flag || (sPathName == null || sPathName.Length < 1);
            flag = flag || (fileName == null || fileName.Length < 1 || fileName.Length != 12);
            if (flag)
            {
                // Returns with ListValue empty.
                return;
            }

            #endregion

            #region (1) 获取所有高度的文件路径

            try
            {
                // The heights come from the caller instead of a folder scan. Each element must be
                // an int, or the catch below ends the load with no files.
                foreach (int iHeight in ListHeight)
                {
                    string FileNameFull = sPathName + "\\" + iHeight.ToString() + "\\" + fileName;
                    if (!File.Exists(FileNameFull))
                    {
                        continue;
                    }
                    // Only heights whose folder contains the file are kept, in the order of
                    // ListHeight.
                    aFileList.Add(FileNameFull);

                }
            }
            catch
            {
                // No finally here; any exception during path collection simply ends the load with
                // ListValue empty.
                return;
            }
          
            #endregion


            #region  数据读取到记录集合中

            // The same load, clamp and geometry filter as the other overloads, applied to the
            // caller's heights.
            foreach (string FileNameFull in aFileList)
            {
                NumSingleFileStruct oldFile = new NumSingleFileStruct();//二进制文件数据结构

                oldFile.FileName = FileNameFull;

                if (!oldFile.LoadFile(sStartLon, sStartLat, sEndLon, sEndLat))
                {
                    continue;
                }


                LayerJWPoints llpoints = new LayerJWPoints();
                llpoints.filePathName = oldFile.FileName;
                if (sStartLon >= oldFile.MinLonValue)
                {
                    llpoints.StartLon = sStartLon;
                }
                else
                {
                    llpoints.StartLon = oldFile.MinLonValue;
                }
                if (sEndLon <= oldFile.MaxLonValue)
                {
                    llpoints.EndLon = sEndLon;
                }
                else
                {
                    llpoints.EndLon = oldFile.MaxLonValue;
                }
                if (sStartLat >= oldFile.MinLatValue)
                {
                    llpoints.StartLat = sStartLat;
                }
                else
                {
                    llpoints.StartLat = oldFile.MinLatValue;
                }
                if (sEndLat <= oldFile.MaxLatValue)
                {
                    llpoints.EndLat = sEndLat;
                }
                else
                {
                    llpoints.EndLat = oldFile.MaxLatValue;
                }

                llpoints.height = oldFile.layerHeight;
                llpoints.time = oldFile.time;
                llpoints.LonNum = oldFile.LonNumValue;
                llpoints.LatNum = oldFile.LatNumValue;
                llpoints.LonDistance = oldFile.LonDistanceValue;
                llpoints.LatDistance = oldFile.LatDistanceValue;
                llpoints.MinLon = oldFile.MinLonValue;
                llpoints.MinLat = oldFile.MinLatValue;
                llpoints.MaxLon = oldFile.MaxLonValue;
                llpoints.MaxLat = oldFile.MaxLatValue;

                llpoints.numMax = oldFile.numMaxValue;
                llpoints.numMin = oldFile.numMinValue;

                llpoints.ListPointsValue = oldFile.ListValueData;//当前高度数据写入对象中



                // The first layer that loads fixes the grid; later layers with different geometry
                // are dropped.
                if (ListValue.Count <= 0 || ((LayerJWPoints)ListValue[ListValue.Count - 1]).LonNum == llpoints.LonNum
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).LatNum == llpoints.LatNum
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).LonDistance == llpoints.LonDistance
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).LatDistance == llpoints.LatDistance
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).MinLon == llpoints.MinLon
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).MinLat == llpoints.MinLat
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).MaxLon == llpoints.MaxLon
                    && ((LayerJWPoints)ListValue[ListValue.Count - 1]).MaxLat == llpoints.MaxLat
                    )
                {
                    ListValue.Add(llpoints);
                }
                else
                {
                    llpoints = null;
                    continue;
                }

            }
            #endregion 
        }

        #region 为配置文件设计的辅助方法
        
        /// <summary>
        /// 获取文件日期
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <param name="fileDateTime">输出时间</param>
        /// <returns>是否成功</returns>
        public bool getDateFromFilename(string filename, out DateTime fileDateTime)
        {
            // Every false return leaves fileDateTime at DateTime.MinValue.
            fileDateTime = DateTime.MinValue;
            string strName = filename;
            //处理所有路径到文件名称-----no/grads（要求）
            strName = strName.Substring(strName.LastIndexOf("\\") + 1, strName.Length - strName.LastIndexOf("\\") - 1);//提取文件名（无路径全名）

            // The name layout is yyMMddHH, one skipped character at index 8, then a three-digit
            // hour offset at indexes 9–11.
            if (strName.Length != 12)//检测文件名称长度
            {
                return false;
            }

            // For example, 23051512.024 splits into year 23, month 05, day 15, hour 12 and an
            // offset of 024.
            string strYear = strName.Substring(0, 2);
            string strMonth = strName.Substring(2, 2);
            string strDay = strName.Substring(4, 2);
            string strHour = strName.Substring(6, 2);
            int iHours;

            //得到日历.确保月的天数
            System.Globalization.Calendar myCalendar = CultureInfo.InvariantCulture.Calendar;

            try
            {
                // Any part that is not a number, or a date that does not exist such as month 13,
                // throws and is turned into a false return.
                iHours = Convert.ToInt32(strName.Substring(9, 3));
                // Two-digit years from 00 to 50 map to 2000–2050, and 51 to 99 map to 1951–1999.
                if (Convert.ToInt32(strYear) <= 50)
                {
                    fileDateTime = new DateTime(Convert.ToInt32(strYear) + 2000, Convert.ToInt32(strMonth),
                        Convert.ToInt32(strDay), Convert.ToInt32(strHour), 0, 0);
                    // The offset is added after the base time is built, so it can roll over days
                    // and months. For example, 23051512.024 gives 2023-05-16 12:00.
                    fileDateTime = myCalendar.AddHours(fileDateTime, iHours);//加上偏移小时数
                    return true;
                }
                else
                {
                    fileDateTime = new DateTime(Convert.ToInt32(strYear) + 1900, Convert.ToInt32(strMonth),
                        Convert.ToInt32(strDay), Convert.ToInt32(strHour), 0, 0);
                    fileDateTime = myCalendar.AddHours(fileDateTime, iHours);
                    return true;
                }
            }
            catch
            {
                // Parse failures and invalid dates both end here.
                return false;
            }
        }
        /// <summary>
        ///根据文件名转换成当前时间的文件名称（即长文件名）
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="filePattern">文件名模板</param>
        /// <param name="myDateTime">对应的时间</param>
        /// <returns>字符串</returns>
        protected string createFileFromDate(string path, string filePattern, DateTime myDateTime)
        {
            //替换日期变量文件名


            string  Destfilename = "";
            // The fixed format yields 14 digits, so the Substring below always has eight
            // characters to take.
            string strTime = myDateTime.ToString("yyyyMMddHHmmss");
            // Characters 2–9 are yyMMddHH, and filePattern loses its first character. For example,
            // 2023-05-15 12:30 with pattern *.024 gives path\23051512.024. An empty pattern makes
            // Substring throw.
            Destfilename = path + "\\" + strTime.Substring(2, 8) + filePattern.Substring(1, filePattern.Length - 1);
            return Destfilename;
        }

          /// <summary>
        /// 当前文件名转换成长文件名称------------主要用于文件服务的(主要用于文件名称的替换)
        /// </summary>
        /// <param name="dt">时间</param>
        /// <param name="oldfilename">原来的文件类型及格式</param>
        /// <returns></returns>
        public string filenameChange(DateTime dt, string oldfilename)
        {
            // Each token is replaced at its first occurrence only; a second occurrence is left as
            // literal text.
            int i = 0;
            string fileDay, fileHour, fileMinute, fileYear, fileYear2, fileMonth;
            fileYear = dt.Year.ToString().Trim();
            // Takes the last two digits of the year and assumes a four-digit year string.
            fileYear2 = fileYear.Substring(2, 2);
            fileMonth = dt.Month.ToString().Trim();
            // Month, day, hour and minute are padded to two digits so that each token keeps its
            // width.
            if (fileMonth.Length == 1) fileMonth = "0" + fileMonth;
            fileDay = dt.Day.ToString().Trim();
            if (fileDay.Length == 1) fileDay = "0" + fileDay;
            fileHour = dt.Hour.ToString().Trim();
            if (fileHour.Length == 1) fileHour = "0" + fileHour;
            fileMinute = dt.Minute.ToString().Trim();
            if (fileMinute.Length == 1) fileMinute = "0" + fileMinute;
            //文件名中的MM代表月份
            i = oldfilename.IndexOf("MM");
            // MM and mm are matched case-sensitively before the name is lowercased, which keeps
            // month and minute apart.
            if (i >= 0)
            {
                oldfilename = oldfilename.Substring(0, i) + fileMonth
                    + oldfilename.Substring(i + 2, oldfilename.Length - i - 2);
            }
            //文件名中的mm代表分钟 
            i = oldfilename.IndexOf("mm");
            if (i >= 0)
            {
                oldfilename = oldfilename.Substring(0, i) + fileMinute
                    + oldfilename.Substring(i + 2, oldfilename.Length - i - 2);
            }
            // From here on the name is lowercased, so the returned name is lowercase throughout,
            // including any extension, and yyyy, yy, dd and hh match in any case.
            string strTem = oldfilename.ToLower();
            //文件名中的yyyy代表4位的年份
            i = strTem.IndexOf("yyyy");
            // yyyy is replaced before yy; in the other order, yyyy would lose two of its letters
            // and be left with half a token.
            if (i >= 0)
            {
                strTem = strTem.Substring(0, i) + fileYear
                    + strTem.Substring(i + 4, strTem.Length - i - 4);
            }
            //文件名中的yy代表2位的年份 
            i = strTem.IndexOf("yy");
            if (i >= 0)
            {
                strTem = strTem.Substring(0, i) + fileYear2
                    + strTem.Substring(i + 2, strTem.Length - i - 2);
            }
            //文件名中的dd代表天数

            i = strTem.IndexOf("dd");
            if (i >= 0)
            {
                strTem = strTem.Substring(0, i) + fileDay
                    + strTem.Substring(i + 2, strTem.Length - i - 2);
            }
            // Because of the lowercasing, HH in the template is replaced here as well.
            i = strTem.IndexOf("hh");
            if (i >= 0)
            {
                strTem = strTem.Substring(0, i) + fileHour
                    + strTem.Substring(i + 2, strTem.Length - i - 2);
            }
            // The lowercased, substituted string is the result.
            oldfilename = strTem;
            return oldfilename;
        }
        /// <summary>
        /// 读取文件的有效行
        /// </summary>
        /// <param name="fileReader"></param>
        /// <returns></returns>
        public string getNextLine(System.IO.StreamReader fileReader)
        {
            // End of file on the first read returns null directly.
            string str = fileReader.ReadLine();
            if (str == null)
                return null;
            try
            {
                // Lines that are empty or whitespace-only are skipped. If the file ends while
                // skipping, ReadLine returns null and Trim throws, which the catch turns into a
                // null result.
                while (str.Trim().Length < 1)//挖掉无效行
                {
                    str = fileReader.ReadLine();
                }
            }
            catch
            {
                // Callers treat null as end of input, so a read error ends their loops the same
                // way that end of file does.
                return null ;
            }
            return str;
        }
        #endregion
    }
}
