/*
 * Geometry helpers for a section line: the distance between two points, and the slope and
 * intercept of the line through them.
 */
using System;
using System.Drawing;

namespace NumSection_Old
{
    /// <summary>
    /// 剖面线的几何计算
    /// </summary>
    public static class SectionGeometry
    {
        //两点距离
        public static double PointLengh(float x1, float y1, float x2, float y2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        //直线的斜率和截距，竖直线返回false
        public static bool getKandB(PointF start, PointF end, out float k, out float b)
        {
            k = 0f;
            b = 0f;
            // A vertical line has no slope, so k and b stay zero and callers must check the
            // result.
            if (start.X == end.X)
                return false;
            k = (end.Y - start.Y) / (end.X - start.X);
            b = start.Y - k * start.X;
            return true;
        }
    }
}
