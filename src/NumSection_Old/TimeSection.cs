/*
 * Builds a time-height section at one site from a folder of gridded forecast files. readAllFiles
 * lists the files under the first height folder, keeps those inside the requested time window,
 * thins them to a minimum spacing in hours, and snaps the target longitude and latitude to a
 * nearby grid node. It then collects one JWPoint per file and layer at that node, using 999
 * placeholders where a layer has no point there. getMinMax records the value range, and listChange
 * reorders the points from time-major to layer-major while setting xCount and yCount. xyChange
 * must run after readAllFiles: it maps every point to chart coordinates with a linear time axis
 * and a logarithmic height axis, and fills xju and yju with the column and row spacings.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using NumSection_Old;

namespace NumSection_Old
{
    /// <summary>
    /// 根据站点绘制高度时间图
    /// </summary>
    class TimeSection: Section
    {
        
        public TimeSection()
        {
        }

        #region 变量的定义
        // 选出的剖面点数据
        public ArrayList ListSelectValuePoints = new ArrayList();
        /// <summary>
        /// Height folder entries taken from NumWeatherSData; getSelectPoint casts the first entry
        /// to int, so entries are expected to be boxed ints.
        /// </summary>
        private ArrayList ListHeightFloder = new ArrayList();
        //选出的点的X和Y值
        public float[] xju = null;
        /// <summary>
        /// Filled by xyChange: yju[0] is the chart Y of the first layer and each later entry is the
        /// Y difference from the layer before; xju starts with the chart's left X, followed by the
        /// gaps between consecutive times.
        /// </summary>
        public float[] yju = null;
        /// <summary>
        /// Working lists that are rebuilt on each xyChange call before being copied into xju and
        /// yju.
        /// </summary>
        private ArrayList Listxju=new ArrayList();
        private ArrayList Listyju=new ArrayList();
        //时次数
        private int xCount = 0;
        //层数
        private int yCount = 0;
        
        //选出的点的所有数值中的最小值
        public float numMin = Single.PositiveInfinity;
        //选出的点的所有数值中的最大值
        public float numMax = Single.NegativeInfinity;
        #endregion

        #region 计算集合最小值的的角标，有相同则取最小值
        /// <summary>
        /// 计算集合最小值的的角标，有相同则取最小值
        /// </summary>
        /// <param name="distance">double[]</param>
        /// <returns>bool</returns>
        private bool indexOfShort(double[] distance, out int index)
        {
            // Sorts a copy so the caller's array keeps its order, then scans the original for the
            // first element equal to the minimum, so ties resolve to the lowest index; index stays
            // 0 whenever false is returned.
            index = 0;
            if (distance == null || distance.Length < 1)
            {
                return false;
            }

            double value;
            double[] dis = new double[distance.Length];
            for (int i = 0; i < dis.Length; i++)
            {
                dis[i] =  distance[i] ;
            }
            // Array.Sort orders NaN ahead of every number, and NaN never equals itself, so an
            // array holding NaN falls through to the final return false.
            Array.Sort(dis);

            value = dis[0];
            for (int i = 0; i < distance.Length; i++)
            {
                // Infinite entries still match: if all entries are PositiveInfinity, the minimum
                // is infinity and index 0 is returned with true.
                if (distance[i] == value)
                {
                    index = i;
                    return true;
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// 获取当前路径的数据 范围内的预报时效文件
        /// </summary>
        private bool getFilesList(string heightPath, DateTime currentTime, DateTime beginTime, DateTime endTime, int maxHoursDist, out ArrayList ListFile)
        {

            // Produces, through ListFile, the names under heightPath whose parsed time lies
            // between beginTime and endTime and at most maxHoursDist hours before endTime, one
            // name per time, sorted ascending.
            if (heightPath == null || heightPath.Length < 1)
            {
                ListFile = null;
                return false;
            }

            ListFile = new ArrayList();

            int lenth = heightPath.Length;
            lenth += 1;

            #region 得到本机上所有的时效文件列表
            NumSingleLayerData layerData = new NumSingleLayerData();
            layerData.FilePath = heightPath;
            // If listing fails, the method returns false with ListFile already set to an empty
            // list rather than null.
            if (layerData.getNoPathFileNames() == false || layerData.ListNoPathFileName == null)
            {
                layerData = null;
                return false;
            }
            try
            {
                foreach (string filename in layerData.ListNoPathFileName)
                {
                    DateTime te;
                    // Names whose time can't be parsed are skipped without affecting the result.
                    if (getDateFromFilename(filename, out te) == false)
                    {
                        continue;
                    }

                    TimeSpan span1 = endTime - te;
                    TimeSpan span2 = te - beginTime;


                    // Example: with beginTime T, endTime T+72h and maxHoursDist 48, a file at
                    // T+10h gives span1 = 62 hours and is dropped, while a file at T+30h gives
                    // span1 = 42 and passes.
                    if (span1.TotalHours < 0 || span2.TotalHours < 0 || span1.TotalHours > maxHoursDist)
                    {
                        continue;
                    }

                    TimeSpan span = te - currentTime;
                    // The three characters after the last dot are read as a tag; if fewer than
                    // three follow, Substring throws and the catch returns false for the whole
                    // listing.
                    string hour = filename.Substring(filename.LastIndexOf('.') + 1, 3);

                    // Files at or before currentTime are kept only when their tag is "000"; any
                    // file after currentTime is kept whatever its tag.
                    if (span.TotalHours <= 0 && hour == "000")
                    {
                        ListFile.Add(filename);
                    }

                    if (span.TotalHours > 0)
                    {
                        ListFile.Add(filename);
                    }
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                layerData = null;
            }
            #endregion

            // Removes duplicate times, keeping the first name seen for each time, and rewrites
            // ListFile in ascending time order, which getMinFilesList depends on.
            Hashtable HS = new Hashtable();
            foreach (string filename in ListFile)
            {
                DateTime day;
                if (getDateFromFilename(filename, out day) == false)
                {
                    continue;
                }

                if (HS.ContainsKey(day) == false)
                    HS.Add(day, filename);
            }
            ListFile.Clear();
            ArrayList Sortday = new ArrayList(HS.Keys);
            Sortday.Sort();

            foreach (DateTime day in Sortday)
            {
                ListFile.Add((string)HS[day]);
            }

            HS.Clear();
            HS = null;
            Sortday.Clear();
            Sortday = null;


            return true;
        }

        /// <summary>
        /// 去除时间间隔密集的文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="minHoursDist"></param>
        /// <param name="ListFile"></param>
        /// <returns></returns>
        private bool getMinFilesList(string path, int minHoursDist, ref ArrayList ListFile)
        {
            // On invalid input the ref list is set to null. path is only checked here and isn't
            // otherwise used.
            if (path == null || path.Length < 1 || ListFile == null || ListFile.Count < 1)
            {
                ListFile = null;
                return false;
            }

            ArrayList list1 = new ArrayList();

            bool boo1 = false;
            bool boo2 = false;

            // Walks backwards from the latest file, which is always kept and becomes the reference
            // time s1.
            string s1 = (string)ListFile[ListFile.Count - 1];
            list1.Add(s1);
            for (int i = ListFile.Count - 2; i >= 0; i--)
            {
                DateTime day1, day2;
                try
                {
                    boo1 = getDateFromFilename(s1, out day1);
                    boo2 = getDateFromFilename((string)ListFile[i], out day2);
                }
                catch (System.Exception)
                {
                    day1 = DateTime.MinValue;
                    day2 = DateTime.MinValue;
                    boo1 = false;
                    boo2 = false;
                }

                // A file is kept only if it lies at least minHoursDist hours before the last kept
                // file. Example with times 0, 3, 6 and 12 hours and minHoursDist 6: 12 is kept, 6
                // is kept (gap 6), 3 is dropped (gap 3) and 0 is kept (gap 6). If the latest
                // file's time can't be parsed, boo1 is false on every pass and only that file
                // remains.
                if (boo1 && boo2)
                {
                    TimeSpan span = day1 - day2;
                    if (span.TotalHours >= minHoursDist)
                    {
                        list1.Add(ListFile[i]);
                        s1 = (string)ListFile[i];
                    }
                }
            }
            // Restores ascending time order after the backward walk.
            list1.Reverse();
            ListFile = list1;
            return true;
        }

        #region 检查一个点是否在区域内
        /// <summary>
        /// 检查一个点是否在区域内
        /// </summary>
        /// <param name="point">点</param>
        /// <param name="ret">区域</param>
        /// <returns>bool</returns>
        private bool checkPointF(PointF point, RectangleF ret)
        {
            // All four edges are inclusive, so a point on the border counts as inside.
            if (point.X >= ret.X && point.X <= ret.X + ret.Width && point.Y >= ret.Y && point.Y <= ret.Y + ret.Height)
            {
                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// 查找所有文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="lon">经度</param>
        /// <param name="lat">纬度</param>
        /// <param name="currentTime">初始时间</param>
        /// <param name="maxHoursDist">时效</param>
        public void readAllFiles(string path, float lon, float lat, DateTime currentTime, DateTime beginTime, DateTime endTime, int maxHoursDist, int minHoursDist, float sStartLon, float sStartLat, float sEndLon, float sEndLat)
        {
            // Resets the point and folder lists so that an earlier call's results don't mix in;
            // numMin and numMax are not reset here.
            ListSelectValuePoints = null;
            ListSelectValuePoints = new ArrayList();
            ListHeightFloder = null;
            ListHeightFloder = new ArrayList();
            if (path == null || path.Length < 1) return;

            ArrayList ListFile = new ArrayList();

            #region 得到高度文件夹
            NumWeatherSData weatherData = new NumWeatherSData();
            weatherData.FilePath = path;
            if (weatherData.getHeightFolderNames() == false || weatherData.ListHeightFolderNames == null || weatherData.ListHeightFolderNames.Count < 1)
            {
                weatherData = null;
                return;
            }
            ListHeightFloder = weatherData.ListHeightFolderNames;
            // File listing and grid snapping use only the first height folder, while per-file
            // reading later receives the full folder list.
            string heightPath = weatherData.FilePath + "\\" + weatherData.ListHeightFolderNames[0].ToString();
            weatherData = null;
            #endregion

            // Each stage must succeed and leave at least one file; otherwise the method returns
            // with ListSelectValuePoints empty.
            if (getFilesList(heightPath, currentTime, beginTime, endTime ,maxHoursDist, out ListFile) == false || ListFile == null || ListFile.Count < 1) return;

            if (getMinFilesList(heightPath, minHoursDist, ref ListFile) == false || ListFile == null || ListFile.Count < 1) return;
            //需要找到的目标点
            PointF middle = new PointF(lon, lat);
            // On success, middle is replaced by the chosen grid node; if no node lies within one
            // cell diagonal, nothing is read.
            if(getSelectPoint(path, ListFile, ListHeightFloder, out middle, lon, lat, sStartLon, sStartLat, sEndLon, sEndLat)==false)return;

            DateTime day = DateTime.MinValue;
            foreach (string s in ListFile)
            {
                // Fills ListValue with the layers of file s; it is set to null after each file, so
                // each pass sees only the current file's layers.
                readDataForTimeSection(path, s, ListHeightFloder, sStartLon, sStartLat,sEndLon,sEndLat);//获得其中的数据 ListValue
                foreach (LayerJWPoints LjPoints in ListValue)
                {
                    JWPoint point = LjPoints.getPoint(middle.X, middle.Y);
                    if (point != null)
                    {
                        // hour is whole hours since the first point added in this call, which gets
                        // 0; the cast truncates, so 71.5 hours becomes 71.
                        if (ListSelectValuePoints.Count >= 1 && ListSelectValuePoints[0] != null)
                        {
                            TimeSpan span = point.time - ((JWPoint)ListSelectValuePoints[0]).time;
                            point.hour = (int)span.TotalHours;
                        }
                        else
                        {
                            point.hour = 0;
                        }

                        ListSelectValuePoints.Add(point);
                    }
                    else
                    {
                        // When a layer has no point at the node, a placeholder with value 999 is
                        // added at that layer's height and the file's time, which keeps the
                        // time-by-layer grid complete for listChange; if the time can't be parsed,
                        // nothing is added for that layer.
                        if (getDateFromFilename(s, out day))//得到数据时间
                        {
                            JWPoint point1 = new JWPoint(middle.X, middle.Y, LjPoints.height, day, 999f);
                            if (ListSelectValuePoints.Count >= 1 && ListSelectValuePoints[0] != null)
                            {
                                TimeSpan span = point1.time - ((JWPoint)ListSelectValuePoints[0]).time;
                                point1.hour = (int)span.TotalHours;
                            }
                            else
                            {
                                point1.hour = 0;
                            }

                            ListSelectValuePoints.Add(point1);
                        }
                    }
                }

                ListValue = null;               
            }
            // getMinMax works on the full list before listChange reorders it or possibly clears
            // it.
            getMinMax();
            listChange();
        }
      
        #region 取最大最小值
        /// <summary>
        /// 取最大最小值
        /// </summary>
        private void getMinMax()
        {
            // Sorting the kept values puts the minimum first and the maximum last; if nothing is
            // kept, numMin and numMax keep their previous values, which start at positive and
            // negative infinity.
            ArrayList list = new ArrayList();
            foreach (JWPoint pj in ListSelectValuePoints)
            {
                if (pj.Value != 999f && pj.Value != 9999f)//缺测值不参与最大最小值
                    list.Add(pj.Value);
            }

            if (list == null || list.Count < 1)
                return;

            list.Sort();

            numMin = (float)list[0];
            numMax = (float)list[list.Count - 1];

            list = null;
        }
        #endregion

        #region 取站点图
        /// <summary>
        /// 取站点图
        /// </summary>
        private void listChange()
        {
            // Returns early on an empty list, leaving xCount and yCount unchanged from any earlier
            // run.
            ArrayList list1 = new ArrayList();
            if (ListSelectValuePoints == null || ListSelectValuePoints.Count < 1)
                return;

            xCount = 1;
            yCount = 1;

            // yCount counts the height changes inside the leading run of points that share the
            // first time, so it equals the first file's layer count; a repeated height within that
            // run isn't counted.
            for (int i = 1; i < ListSelectValuePoints.Count; i++)
            {
                if (((JWPoint)ListSelectValuePoints[i - 1]).time == ((JWPoint)ListSelectValuePoints[i]).time && ((JWPoint)ListSelectValuePoints[i - 1]).height != ((JWPoint)ListSelectValuePoints[i]).height)
                    yCount++;

                if (((JWPoint)ListSelectValuePoints[i - 1]).time != ((JWPoint)ListSelectValuePoints[i]).time)
                    break;
            }

            // xCount is one plus the number of adjacent time changes across the whole list, that
            // is, the number of consecutive time groups.
            for (int i = 1; i < ListSelectValuePoints.Count; i++)
            {
                if (((JWPoint)ListSelectValuePoints[i - 1]).time != ((JWPoint)ListSelectValuePoints[i]).time)
                    xCount++;
            }

            // Each time must hold exactly yCount points; otherwise the list is emptied and both
            // counts become 0, which xyChange treats as nothing to draw.
            if (xCount * yCount != ListSelectValuePoints.Count)
            {
                ListSelectValuePoints.Clear();
                xCount = yCount = 0;
            }

            // Transposes from time-major to layer-major order. Example with 3 times and 2 layers:
            // [t0h0, t0h1, t1h0, t1h1, t2h0, t2h1] becomes [t0h0, t1h0, t2h0, t0h1, t1h1, t2h1].
            for (int j = 0; j < yCount; j++)
            {
                for (int i = 0; i < xCount; i++)
                {
                    if (i * yCount + j >= 0 && i * yCount + j < ListSelectValuePoints.Count)
                        list1.Add(ListSelectValuePoints[i * yCount + j]);
                }
            }

            ListSelectValuePoints = list1;
            list1 = null;
        }
        #endregion

        #region 获取目标点最近的点
        /// <summary>
        /// 获取目标点最近的点
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="ListFile">预报时效列表 </param>
        /// <param name="ListHeight">高度文件夹</param>
        /// <param name="lon">目标点经度</param>
        /// <param name="lat">目标点纬度</param>
        /// <param name="middle">要选择的点坐标</param>
        /// <returns>bool</returns>
        private bool getSelectPoint(string path, ArrayList ListFile, ArrayList ListHeight,out PointF middle, float lon, float lat, float sStartLon, float sStartLat, float sEndLon, float sEndLat)
        {
            // middle starts as the target itself. ListFile[0] is read without a count check, so
            // the caller must pass a non-empty list, which readAllFiles ensures.
            middle = new PointF(lon, lat);
            if (path == null || path.Length < 1 || ListHeight == null || ListHeight.Count < 1 || ListHeight[0] == null || ListFile == null || ListFile[0] == null || path == null || path.Length < 1) return false;
            // The target must lie inside the requested section bounds.
            if (lon < sStartLon || lon > sEndLon || lat < sStartLat || lat > sEndLat) return false;

            // Reads the earliest kept file in the first height folder; the cast to int throws if
            // that entry isn't a boxed int.
            string _filename = path + "\\" + ((int)ListHeight[0]).ToString() + "\\" + (string)ListFile[0];
            
            try
            {
                if (!File.Exists(_filename))
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            #region 读数据
            NumSingleFileStruct singleFile1 = new NumSingleFileStruct();
            singleFile1.FileName = _filename;

            // The grid parameters below are valid only after LoadFile succeeds.
            if (singleFile1.LoadFile(sStartLon, sStartLat, sEndLon, sEndLat) == false)
                return false;

            float minLon = 0f;
            float minLat = 0f;
            float maxLon = 0f;
            float maxLat = 0f;
            // minLon, maxLon, minLat and maxLat form the overlap of the requested bounds with the
            // file's extent, and the target must lie inside that overlap.
            if (sStartLon < singleFile1.MinLonValue)
            {
                minLon = singleFile1.MinLonValue;
            }
            else
                minLon = sStartLon;

            if (sEndLon > singleFile1.MaxLonValue)
            {
                maxLon = singleFile1.MaxLonValue;
            }
            else
                maxLon = sEndLon;

            if (sStartLat < singleFile1.MinLatValue)
            {
                minLat = singleFile1.MinLatValue;
            }
            else
                minLat = sStartLat;


            if (sEndLat > singleFile1.MaxLatValue)
            {
                maxLat = singleFile1.MaxLatValue;
            }
            else
                maxLat = sEndLat;
            if (lon < minLon || lon > maxLon || lat < minLat || lat > maxLat) return false;


            //经向网格数
            float lonNum = singleFile1.LonNumValue;
            //纬向网格数
            float latNum = singleFile1.LatNumValue;
            //经度方向的距离
            float lonDistance = singleFile1.LonDistanceValue;
            //纬度方向的距离
            float latDistance = singleFile1.LatDistanceValue;
            //最小经度(绘图范围内)
            float minLonValue = singleFile1.MinLonValue;
            //最小纬度(绘图范围内)
            float minLatValue = singleFile1.MinLatValue;
            //最大经度(绘图范围内)
            float maxLonValue = singleFile1.MaxLonValue;
            //最大纬度(绘图范围内)
            float maxLatValue = singleFile1.MaxLatValue;

            singleFile1 = null;
            #endregion



            RectangleF ret = new RectangleF(minLon, minLat, maxLon - minLon, maxLat - minLat);//取得数据的边界                           
            if (checkPointF(middle, ret) == false) return false;//如果检查目标点不在边界内，则退出

            #region 求取在模式格点坐标的左上点
            // Steps from the file's minimum longitude until reaching the first node not below lon
            // − lonDistance, so ToplonValue and x bracket lon. Example: minimum 100, step 0.5, lon
            // 101.2 stops at 101.0, giving the cell 101.0 to 101.5; lon 101.0 stops at 100.5,
            // which puts lon on x.
            float ToplonValue = minLonValue;
            while (ToplonValue <= maxLonValue && ToplonValue < lon - lonDistance)
            {
                ToplonValue += lonDistance;
            }
            //经纬网网格经向在绘图区域内的左上角坐标
            float x = ToplonValue + lonDistance;

            // Latitude uses the same stepping, bracketing lat between ToplatValue and y.
            float ToplatValue = minLatValue;
            while (ToplatValue <= maxLatValue && ToplatValue < lat - latDistance)
            {
                ToplatValue += latDistance;
            }
            //经纬网网格纬向在绘图区域内的左上角坐标
            float y = ToplatValue + latDistance;

            //获取左上点
            PointF topLeft = new PointF(ToplonValue, ToplatValue);
            PointF topRight = new PointF(x, ToplatValue);
            PointF downLeft = new PointF(ToplonValue, y);
            PointF downRight = new PointF(x, y);

            // The cell diagonal is the acceptance limit in findNearIn4; with steps of 0.5 and 0.5
            // it is about 0.707.
            double sanJiaoDist = Math.Sqrt(lonDistance * lonDistance + latDistance * latDistance);//对角线距离
            #endregion

            if (findNearIn4(ref middle, ret, sanJiaoDist, topLeft, topRight, downLeft, downRight))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 判断目标点与4点距离
        /// </summary>
        /// <param name="middle">PointF目标点,找到的时候在函数体内赋值</param>
        /// <param name="ret">RectangleF区域</param>
        /// <param name="sanJiaoDist">double所求数据的对角线长</param>
        /// <param name="topLeft">PointF左上点</param>
        /// <param name="topRight">PointF右上点</param>
        /// <param name="downLeft">PointF左下点</param>
        /// <param name="downRight">PointF右下点</param>
        /// <returns>bool</returns>
        private bool findNearIn4(ref PointF middle, RectangleF ret, double sanJiaoDist, PointF topLeft, PointF topRight,
            PointF downLeft, PointF downRight)
        {
            // Corners outside ret get infinite distance and so lose to any corner inside. If all
            // four are outside, index 0 comes back with infinity, the diagonal test fails and
            // middle becomes (-999, -999). Ties go in the order topLeft, topRight, downLeft,
            // downRight.
            double[] distance = new double[4];
            int index;

            if (checkPointF(topLeft, ret) == false)
            {
                distance[0] = Double.PositiveInfinity;
            }
            else
            {
                distance[0] = SectionGeometry.PointLengh(middle.X, middle.Y, topLeft.X, topLeft.Y);
            }

            if (checkPointF(topRight, ret) == false)
            {
                distance[1] = Double.PositiveInfinity;
            }
            else
            {
                distance[1] = SectionGeometry.PointLengh(middle.X, middle.Y, topRight.X, topRight.Y);
            }

            if (checkPointF(downLeft, ret) == false)
            {
                distance[2] = Double.PositiveInfinity;
            }
            else
            {
                distance[2] = SectionGeometry.PointLengh(middle.X, middle.Y, downLeft.X, downLeft.Y);
            }

            if (checkPointF(downRight, ret) == false)
            {
                distance[3] = Double.PositiveInfinity;
            }
            else
            {
                distance[3] = SectionGeometry.PointLengh(middle.X, middle.Y, downRight.X, downRight.Y);
            }

            // This is reached only when no distance equals the sorted minimum, for example with a
            // NaN distance.
            if (indexOfShort(distance, out index) == false)
            {
                middle = new PointF(-999,-999);
                return false;
            }
            // The nearest corner is accepted only within one cell diagonal of the target; on
            // success, middle takes the node's coordinates, which readAllFiles passes to getPoint.
            switch (index)
            {
                case 0: //左上点是最近点
                    {
                        if (distance[0] <= sanJiaoDist)
                        {
                            middle = topLeft;
                            return true;
                        }
                    }
                    break;
                case 1://右上点是最近点
                    {
                        if (distance[1] <= sanJiaoDist)
                        {
                            middle = topRight;
                            return true;
                        }
                    }
                    break;
                case 2: //左下点是最近点
                    {
                        if (distance[2] <= sanJiaoDist)
                        {
                            middle = downLeft;
                            return true;
                        }
                    }
                    break;
                case 3://右下点是最近点
                    {
                        if (distance[3] <= sanJiaoDist)
                        {
                            middle = downRight;
                            return true;
                        }
                    }
                    break;
            }
            middle = new PointF(-999, -999);
            return false;
        }
        #endregion

        #region x轴y轴的变换
        /// <summary>
        /// x轴y轴的变换
        /// </summary>
        /// <param name="XOYR">RectangleF</param>
        /// <param name="YMin">float</param>
        /// <param name="YMax">float</param>
        public void xyChange(RectangleF XOYR, float YMin, float YMax)
        {
            #region 条件判断
            // The count check works only after readAllFiles has run listChange, so the points are
            // in layer-major order here.
            if (ListSelectValuePoints == null || ListSelectValuePoints.Count < 1 ||
                 ListHeightFloder == null || ListHeightFloder.Count < 1 ||
                 xCount * yCount != ListSelectValuePoints.Count)
            {
                return;
            }
            #endregion
            
            // In layer-major order, the first entry is the first time of the first layer and the
            // last entry is the last time of the last layer, so their difference spans the series;
            // the cast truncates to whole hours.
            TimeSpan span = ((JWPoint)ListSelectValuePoints[ListSelectValuePoints.Count - 1]).time - ((JWPoint)ListSelectValuePoints[0]).time;//得到时间跨度
            int hour = (int)span.TotalHours;//得到小时数 
            int YMinValue = 0;
            float kx = 0;
            // kx is the chart width per hour, for example 360 over 72 hours gives 5; with a single
            // time, hour is 0 and kx stays 0.
            if (hour - YMinValue != 0)
            {
                kx = XOYR.Width / (hour - YMinValue);//x轴缩放倍数
            }
            // This scale is for a logarithmic vertical axis: with YMin 1000, YMax 100 and height
            // 460, ln 1000 − ln 100 ≈ 2.303, so ky ≈ 199.8. Equal YMin and YMax divide by zero and
            // give an infinite ky, not an exception.
            float ky = (float)(XOYR.Height / (Math.Log(YMin) - Math.Log(YMax)));//y轴缩放倍数
            //图表的左下角坐标
            PointF LeftBottom = new PointF(XOYR.X, XOYR.Y + XOYR.Height);

            // Each point's X and Y are overwritten in place with chart coordinates from
            // PointChange.LnPXYChange, which receives the hours since the first point and the
            // layer height.
            for (int i = 0; i < ListSelectValuePoints.Count; i++)
            {
                TimeSpan span1 = ((JWPoint)ListSelectValuePoints[i]).time - ((JWPoint)ListSelectValuePoints[0]).time;
                PointF point = new PointF((float)(span1.TotalHours), ((JWPoint)ListSelectValuePoints[i]).height);
                PointF pointTemp = PointChange.LnPXYChange(point, LeftBottom, YMinValue, YMin, kx, ky);

                ((JWPoint)ListSelectValuePoints[i]).X = pointTemp.X;
                ((JWPoint)ListSelectValuePoints[i]).Y = pointTemp.Y;
            }
            Listyju = new ArrayList();
            // Index t * xCount is the first time of layer t, so one transformed Y is taken per
            // layer, giving the row positions that yju turns into differences.
            for (int t = 0; t < yCount; t++)//求YJu
            {
                PointF temp = new PointF(0, ((JWPoint)ListSelectValuePoints[t * xCount]).height);
                PointF tempPoint = PointChange.LnPXYChange(temp,LeftBottom, YMinValue, YMin, kx, ky);
                float yjuTemp = tempPoint.Y;
                Listyju.Add(yjuTemp);
            }
            yju = new float[Listyju.Count];

            if (Listyju.Count > 0 && Listyju[0] != null)
            {
                yju[0] = (float)Listyju[0];
            }

            for (int i = 1; i < Listyju.Count; i++)
            {
                yju[i] = (float)Listyju[i] - (float)Listyju[i - 1];
            }


            // Starts from the chart's left X, then adds the horizontal gap between consecutive
            // times, measured on the first layer's run (indices 0 to xCount − 1) using each
            // point's stored hour.
            Listxju = new ArrayList();
            Listxju.Add(LeftBottom.X);

            for (int h = 1; h < xCount; h++)//求XJu
            {
                PointF temp = new PointF(((JWPoint)ListSelectValuePoints[h - 1]).hour, ((JWPoint)ListSelectValuePoints[h - 1]).height);
                PointF tempPoint = PointChange.LnPXYChange(temp, LeftBottom, YMinValue, YMin, kx, ky);

                PointF temp1 = new PointF(((JWPoint)ListSelectValuePoints[h]).hour, ((JWPoint)ListSelectValuePoints[h]).height);
                PointF tempPoint1 = PointChange.LnPXYChange(temp1,LeftBottom, YMinValue, YMin, kx, ky);

                

                float xjuTemp = Math.Abs(tempPoint.X - tempPoint1.X);
               
                Listxju.Add(xjuTemp);
            }
            xju = (float[])Listxju.ToArray(typeof(float));
        }
        #endregion

    }
}
