/*
 * Holds the points that one file gives for one level, with the file's grid extent and spacing, and
 * finds the stored point nearest a requested position.
 */
using System;
using System.Collections;

namespace NumSection_Old
{
    /// <summary>
    /// 一个文件一个层次的格点数据
    /// </summary>
    class LayerJWPoints
    {
        public string filePathName;
        public float StartLon;//所取区域（已限制在格点范围内）
        public float EndLon;
        public float StartLat;
        public float EndLat;
        public float height;
        public DateTime time;
        public int LonNum;
        public int LatNum;
        public float LonDistance;
        public float LatDistance;
        public float MinLon;//文件的格点范围
        public float MinLat;
        public float MaxLon;
        public float MaxLat;
        public float numMax;
        public float numMin;
        public ArrayList ListPointsValue;//JWPoint

        /// <summary>
        /// 距(lon, lat)最近的格点，经纬向都须在半个格距之内，否则为null
        /// </summary>
        public JWPoint getPoint(float lon, float lat)
        {
            JWPoint nearest = null;
            double min = double.MaxValue;
            if (ListPointsValue == null)
                return null;
            foreach (JWPoint p in ListPointsValue)
            {
                float dx = Math.Abs(p.Lon - lon), dy = Math.Abs(p.Lat - lat);
                // A point only qualifies if it lies within half a grid step in both directions;
                // among those, the smallest squared distance wins, and a tie keeps the earlier
                // point. Example: with LonDistance 0.5, a point 0.3 away in longitude is rejected
                // however close it is in latitude.
                if (dx <= LonDistance / 2 && dy <= LatDistance / 2 && dx * dx + dy * dy < min)
                {
                    min = dx * dx + dy * dy;
                    nearest = p;
                }
            }
            return nearest;
        }
    }
}
