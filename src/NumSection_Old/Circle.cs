/*
 * Draws each point in ListPoints as an r-by-r ellipse whose bounding box starts at the point's
 * X,Y; a null list draws nothing.
 */
using System.Drawing;
using System.Collections;
namespace NumSection_Old
{
	public static class Circle
	{
		public static void DrawCircle(Graphics pDC,Pen sectionPen,ArrayList ListPoints,int r)
		{
			if(ListPoints==null)
				return ;
			for(int i=0;i<ListPoints.Count;i++)
			{
				pDC.DrawEllipse(sectionPen,((JWPoint)ListPoints[i]).X,((JWPoint)ListPoints[i]).Y,r,r);
			}
		}
	}
}
