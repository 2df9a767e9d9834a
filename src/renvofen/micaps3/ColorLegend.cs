/*
 * A control that paints colorBarBitmap at its top-left corner after the base paint, and paints
 * nothing extra while the field is null.
 */
using System.Drawing;
using System.Windows.Forms;

namespace renvofen.micaps3
{
	/// <summary>
	/// 色标控件，显示colorBarBitmap
	/// </summary>
	public class ColorLegend : UserControl
	{
		public Bitmap colorBarBitmap = null;

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (colorBarBitmap != null)
				e.Graphics.DrawImage(colorBarBitmap, 0, 0);
		}
	}
}
