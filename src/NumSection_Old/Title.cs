/*
 * Draws a caption centred both ways in the given rectangle, using a fixed 12-point font and a
 * brush in the pen's colour.
 */
using System.Drawing;

namespace NumSection_Old
{
    /// <summary>
    /// 标题
    /// </summary>
    public static class Title
    {
        //在rect中居中绘制标题
        public static void DrawCaption(Graphics g, RectangleF rect, string text, Pen pen, int mode)
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            g.DrawString(text, new Font("黑体", 12f), new SolidBrush(pen.Color), rect, sf);
        }
    }
}
