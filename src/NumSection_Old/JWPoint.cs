/*
 * Holds one grid point: its lon/lat, level height, valid time and value, plus the U and V
 * components for wind data, with X and Y filled in later as drawing coordinates.
 */
using System;

namespace NumSection_Old
{
    /// <summary>
    /// 经纬度格点：位置、高度、时间、数值及其在图上的坐标
    /// </summary>
    public class JWPoint
    {
        public float Lon;
        public float Lat;
        public float X;//图上坐标
        public float Y;
        public float Value;
        public float ValueU;
        public float ValueV;
        public float height;
        public DateTime time;
        public int hour;//距第一个时次的小时数

        public JWPoint(float lon, float lat, float height, DateTime time, float value, float valueU, float valueV)
        {
            Lon = lon;
            Lat = lat;
            this.height = height;
            this.time = time;
            Value = value;
            ValueU = valueU;
            ValueV = valueV;
        }

        /// <summary>
        /// Scalar data uses this form, which leaves both components at zero.
        /// </summary>
        public JWPoint(float lon, float lat, float height, DateTime time, float value)
            : this(lon, lat, height, time, value, 0f, 0f)
        {
        }
    }
}
