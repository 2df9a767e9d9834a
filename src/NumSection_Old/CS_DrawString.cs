/*
 * Draws text rotated about a centre point: it measures the string, shifts and rotates the graphics
 * transform so the text box is centred there, then restores the saved transform.
 */
using System.Drawing;

namespace NumSection_Old
{
    /// <summary>
    /// 旋转文字
    /// </summary>
    public static class CS_DrawString
    {
        //以centre为中心、旋转angle度绘制文字
        public static void DrawStringR(Graphics g, string text, Font font, Brush brush, PointF centre, float angle)
        {
            System.Drawing.Drawing2D.Matrix old = g.Transform;
            SizeF size = g.MeasureString(text, font);
            g.TranslateTransform(centre.X, centre.Y);
            g.RotateTransform(angle);
            g.DrawString(text, font, brush, -size.Width / 2, -size.Height / 2);
            g.Transform = old;
        }
    }
}
