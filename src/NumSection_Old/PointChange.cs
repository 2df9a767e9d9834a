/*
 * Maps a data point to pixels: x is linear from xMin, and y is scaled by log pressure so that yMin
 * sits at origin.Y and lower pressures rise up the screen.
 */
using System;
using System.Drawing;

namespace NumSection_Old
{
    /// <summary>
    /// 坐标变换
    /// </summary>
    public static class PointChange
    {
        /// <summary>
        /// x线性，y为对数气压：yMin（气压最大值）在原点
        /// </summary>
        public static PointF LnPXYChange(PointF point, PointF origin, float xMin, float yMin, float kx, float ky)
        {
            return new PointF(origin.X + (point.X - xMin) * kx, (float)(origin.Y - (Math.Log(yMin) - Math.Log(point.Y)) * ky));
        }
    }
}
