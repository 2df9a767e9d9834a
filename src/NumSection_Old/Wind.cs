/*
 * Draws a wind symbol at each JWPoint's X,Y through GlobalRes.DrawWind, skipping points whose U or
 * V component equals 9999 or 999.
 */
using System;
using System.Collections;
using System.Drawing;
namespace NumSection_Old
{
	public class Wind
	{
		public void DrawWind(Graphics pDC,Pen sectionPen,ArrayList ListData)
		{
			if(ListData==null)
				return ;
			for(int i=0;i<ListData.Count;i++)
			{
				if(((JWPoint)ListData[i]).ValueU!=9999&&((JWPoint)ListData[i]).ValueU!=999&&((JWPoint)ListData[i]).ValueV!=9999
					&&((JWPoint)ListData[i]).ValueV!=999)
				{

					JWPoint p=(JWPoint)ListData[i];
					// Speed is the vector length and direction is atan2(V,U) in degrees; U=3, V=4
					// gives 5 and about 53.1.
					renvofen.micaps3.GlobalRes.DrawWind( pDC,new PointF(p.X,p.Y),
						(float)Math.Sqrt(p.ValueU*p.ValueU+ p.ValueV*p.ValueV),
						(float)(Math.Atan2(p.ValueV, p.ValueU) *180.0 / Math.PI),  1.8f,sectionPen,0);//1.8f 为了使用以前的风的长度及箭头

				}
			}
		}
	}
}
