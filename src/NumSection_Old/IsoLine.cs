/*
 * Turns a gridded field into contour lines or shaded contour bands and draws them with GDI+. Each
 * public draw method first runs a private analysis step that calls a native routine in
 * micapsBaseA.dll and copies its result into anaLineL or anaLine. It then walks that flat float
 * array as records that begin with a point count and a contour value, followed by grid-position
 * pairs. conv maps those positions to drawing coordinates, Spline3 smooths them, and the result is
 * stroked and labelled or filled. isoLine gathers values from JWPoint data and draws labelled
 * lines using settings from property.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
namespace NumSection_Old
{

	public class ShowDataStruct
	{
        public DateTime time;
		public float lineDistance;
		public float Value;
	}

	public class IsoLine
	{
		public IsoLine()
		{
			property =new NumSection_Old.Property();
		}
		/// <summary>
		/// Each native import returns a pointer to a float buffer whose first element gives a size;
		/// callers subtract a header length and Cols*Rows from it and read line records from index
		/// 2.
		/// </summary>
		[DllImport("micapsBaseA.dll")]
		public static extern unsafe float  *micapsCntrShadD(float[] grid,int isiz,int jsiz,float[] anaVals,
			int[] clrs,int lvs,float u,int jplus,float[] xj,float[] yj);

		[DllImport("micapsBaseA.dll")]
		public static extern unsafe float* contour2D(float[] grid, float hund,  int isiz,  int jsiz,  
			int mode, float startv,  float endv,  float interval,  float[] anaValue,  int LineNum, float StartLon,
			float StartLat,  float LonInterval,  float LatInterval);

		[DllImport("micapsBaseA.dll")]
		public static extern unsafe float  *micapsCntrShad(float[] r,int isiz,int jsiz,float[] vs,
			int[] clrs,int lvs,float u, float StartLon,float StartLat, float LonInterval,
			float LatInterval,int jplus);
		/// <summary>
		/// anaLineL holds records for plain lines and anaLine holds records for shaded bands. Each
		/// analysis call resets its field to null first, so a null native result leaves nothing to
		/// draw.
		/// </summary>
		private float[] anaLineL=null;
		private float[] anaLine=null;
		public Property property;

		public object GetPropertyInstance()
		{
			return(this.property);
		}
        private unsafe void isoLanalysisL(Graphics pDC, float[] grid1, float[] xju, float[] yju, int LineNum, float numMin, float numMax)
        {
            anaLineL = null;
            float u = 9999;
            float* anaValue2;
            float[] anaValues=null;
            int MaxLiLunNum = LineNum;
            float StartV = numMin;
            float interval = ( numMax - numMin) / LineNum;
            int[] index;
            int Cols,Rows;
            // Grid size comes from the spacing arrays, so grid1 is expected to hold Cols*Rows
            // values.
            Cols = xju.Length;
            Rows = yju.Length;

            int i;
            // getIsolineInterval overwrites the line count, StartV and interval, so numMin, numMax
            // and LineNum only seed the choice; the levels become StartV, StartV+interval, and so
            // on.
            LineNum = renvofen.micaps3.GlobalRes.getIsolineInterval(grid1, Cols, Rows, u, 20, ref StartV, ref  interval, ref interval);
            anaValues = new float[LineNum];
            index = new int[LineNum];
            for (i = 0; i < LineNum; i++)
            {
                index[i] = i;
                anaValues[i] = StartV + i * interval;
            }

          // Passing origin 0,0 and spacing 1 keeps the returned points in grid-position units,
          // which conv later maps using the real spacings.
          anaValue2 = contour2D(grid1, u, Cols, Rows, 2, anaValues[0], anaValues[LineNum - 1], 1, anaValues, LineNum, 0.0f,0.0f, 1,1);
          
			if (anaValue2 != null)
			{
				anaLineL=new float[(int)(*anaValue2)-9-2-Cols*Rows];
				for(i=0;i<*anaValue2-9-2-Cols*Rows;i++)
				{
					anaLineL[i]=anaValue2[2+i];

				}
			}
        }

        /// <summary>
        /// Maps a fractional grid position by summing spacings: x is xj[0] through xj[ix] plus the
        /// fraction times xj[ix+1]. For xj = {5, 10, 10, 10} and X = 1.5, the sum is 15 and the
        /// fraction adds 5, giving 20; y is built the same way from yj.
        /// </summary>
        private void conv(float X, float Y, out  float x, out  float y, float[] xj, float[] yj)
        {
            int ix = (int)X; // 浮点 转换成 整数


            float xx = 0;
            for (int i = 0; i <= ix; i++)
            {
                xx += xj[i];
            }

            if ((X - ix) > 0)
                xx += (X - ix) * xj[ix + 1];

            x = xx;

            ix = (int)Y;
            xx = 0;

            for (int i = 0; i <= ix; i++)
            {
                xx += yj[i];
            }
            if ((Y - ix) > 0)
                xx += (Y - ix) * yj[ix + 1];

            y = xx;

        }
        public void isoLDrawL(Graphics pDC, Pen sectionPen, float[] grid1, float[] xju, float[] yju, int LineNum, float numMin, float numMax, ArrayList ListColor)
        {
            if ((sectionPen == null))
                return;
            anaLineL = null;
            isoLanalysisL(pDC, grid1, xju, yju, LineNum, numMin, numMax);
            if ((anaLineL != null))
            {
                Pen g = new Pen( sectionPen.Color);
                int npp = 0;
                int j = 0;
                // Each record is a count, a contour value and that many x,y pairs. A negative
                // count consumes only the two header values, and the walk continues with the next
                // float.
                while (j < anaLineL.Length - 1)
                {
                    float num = anaLineL[j];
                    j += 1;
                    float num1 = anaLineL[j];
                    j = j + 1;
                    if (num >= 0)
                    {
                        PointF[] ppz = new PointF[(int)num];
                        int k = 0;
                        while (k < num)
                        {
                            float num2 = anaLineL[j];
                            j = j + 1;
                            float num3 = anaLineL[j];
                            j = j + 1;
                            float X;
                            float Y;
                            conv(num2, num3, out X, out Y, xju, yju);
                            ppz[k].X = X;
                            ppz[k].Y = Y;
                            k = k + 1;
                        }
                        // Spline3 reports its point count through npp, and the smoothed curve is
                        // drawn only when more than one point results.
                        PointF[] pp1 =  renvofen.micaps3.GlobalRes.Spline3(ppz.Length, ppz, 0, ppz.Length - 1, 3, ref npp);
                        if (npp > 1)
                        {
                            ppz = new PointF[npp];
                            for (int n = 0; n < npp; n++)
                                ppz[n] = pp1[n];



                            pDC.DrawLines(g, ppz);
                        }
                        using (Font labelFont = new Font("Times New Roman", 10f))
                            pDC.DrawString(num1.ToString(), labelFont, Brushes.Black, ppz[npp - 1]);
                        ppz = null;
                        pp1 = null;
                    }
                    
                }
                g.Dispose();
            }
        }

        /// <summary>
        /// Builds LineNum evenly spaced levels starting at numMin, for example 0, 10, … 90 for the
        /// range 0 to 100 with 10 lines, and passes the real spacing arrays to micapsCntrShadD.
        /// </summary>
        private  unsafe void isoLanalysis(Graphics pDC,float[] grid1,float[] xju,float[] yju,int LineNum,float numMin,float numMax)
        {
            
			anaLine=null;
			float* anaValue;
			float[] anaValues=null;
			int MaxLiLunNum=LineNum;
			float StartV=numMin;
			float interval=( numMax - numMin) / LineNum;
  
		  anaValues=new float[LineNum];
			int[] index=new int[LineNum];
			int Cols,Rows;
			Cols=xju.Length;
			Rows=yju.Length;

			int i;
			for( i=0;i<LineNum;i++)
			{
				index[i]=i;
				anaValues[i]=StartV+i*interval;
			}
			anaValue=micapsCntrShadD(grid1,Cols,Rows,anaValues,index,MaxLiLunNum,999.0f,Rows,xju,yju);
			if(anaValue!=null)
			{
				anaLine= new float[(int)(*anaValue)-9-Cols*Rows];
				for(i=0;i<*anaValue-9-Cols*Rows;i++)
				{
					anaLine[i]=anaValue[2+i];

				}
			}
		}
		/// <summary>
		/// Picks levels the same way as isoLanalysisL but calls micapsCntrShad, passing the level
		/// indices as the colour array.
		/// </summary>
		private unsafe void isoLanalysisNew(System.Drawing.Graphics pDC,float[] grid1,float[] xju,float[] yju,int LineNum,float numMin,float numMax)
		{
			anaLine=null;
			float* anaValue;
			float[] anaValues=null;
			int MaxLiLunNum=LineNum;
			float u = 9999;
			float StartV=numMin;
			float interval=( numMax - numMin) / LineNum;
  
			int[] index=null;
			int Cols,Rows;
			Cols=xju.Length;
			Rows=yju.Length;

			int i;
			LineNum = renvofen.micaps3.GlobalRes.getIsolineInterval(grid1, Cols, Rows, u, 20, ref StartV, ref  interval, ref interval);
			anaValues=new float[LineNum];
			index=new int[LineNum];
			for( i=0;i<LineNum;i++)
			{
				index[i]=i;
				anaValues[i]=StartV+i*interval;
			}
			anaValue=micapsCntrShad(grid1,Cols,Rows,anaValues,index,LineNum,9999.0f, 0,0,1,1 ,Rows);
			if(anaValue!=null)
			{
				anaLine= new float[(int)(*anaValue)-9-Cols*Rows];
				for(i=0;i<*anaValue-9-Cols*Rows;i++)
				{
					anaLine[i]=anaValue[2+i];

				}
			}
		}
	public void isoLDraw(Graphics pDC,Pen sectionPen,float[] grid1,float[] xju,float[] yju,int LineNum,float numMin,float numMax,ArrayList ListColor)
		{
        if((sectionPen==null))
			return ;
		anaLine=null;
        
		isoLanalysisNew(pDC,grid1,xju,yju,LineNum, numMin, numMax);
		if(anaLine!=null)
		{
			int npp=0;
            int i;
			i=0;
			// Records here carry a third header value, which is skipped, and a negative count ends
			// the walk.
			while(i<anaLine.Length-1)
			{
				float index1= anaLine[i];
				i++;
				float index2= anaLine[i];
				i++;
				i++;
				if(index1<0)
					break;
				PointF[] ppz=new PointF[(int)index1];
				for(int j=0;j<index1;j++)
				{
					float j1,k1;
					conv(anaLine[i],anaLine[i+1],out j1,out k1,xju,yju);
					i++;
					i++;
					ppz[j].X=j1;ppz[j].Y=k1;
				}
				//重绘
				PointF[] pp1;
				pp1=renvofen.micaps3.GlobalRes.Spline3(ppz.Length,ppz,0,ppz.Length-1,6,ref npp);
				PointF[] ppz1=new PointF[npp];
				for(int n=0;n<npp;n++)
					ppz1[n]=pp1[n];
				SolidBrush ShadeBrush;
				
				try
				{
				// The colour index is the first k for which the truncated value is at most
				// numMin+(numMax-numMin)*k/LineNum, using the caller's LineNum. For the range 0 to
				// 100 with 10 lines, a value of 35 gives index 4; an index past the list uses the
				// last colour.
				int color=0;
				while((int)index2>numMin+(numMax-numMin)*color/LineNum)
					color++;
				if(color>=0&&color<ListColor.Count)
					ShadeBrush=new SolidBrush((Color)ListColor[color]);
				else
					ShadeBrush=new SolidBrush((Color)ListColor[ListColor.Count-1]);
				}
				catch
				{
					return;
				}
				pDC.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				if(ShadeBrush!=null)
				{
					pDC.FillPolygon(ShadeBrush,ppz1);
					pDC.DrawLines(sectionPen,ppz1);
					ShadeBrush.Dispose();

				}
			}
		}
	}

		/// <summary>
		/// Returns without drawing when data, colours or spacings are missing or when contour
		/// display is off. Otherwise the JWPoint values, in list order, become the grid, which
		/// isoLDrawL draws with a 2-pixel pen in the configured colour and line count.
		/// </summary>
		public void isoLine(Graphics pDC,ArrayList ListData,float[] xju,float[] yju,float  numMin,float numMax,ArrayList ListColor)
		{
		ArrayList valueArray;
		float[] f;
		Pen p=null;
		int mLineNum,j;
		if(ListData==null||(!(property.等值线显示))||ListColor==null||ListColor.Count < 13||xju==null||yju==null)//色斑图的颜色不能少于13种
			return ;

		valueArray=new  ArrayList();
		f=null;
		p=new Pen(property.等值线画笔颜色,2);
		 mLineNum=property.等值线的线数;
		for(j=0;j<ListData.Count;j++)
		{
						
			valueArray.Add(((JWPoint)ListData[j]).Value);
					
		}
		f=(float [])valueArray.ToArray(typeof(float));
		valueArray.Clear();

		isoLDrawL(pDC, p, f, xju, yju, mLineNum, numMin, numMax, ListColor);
		p.Dispose();
		}

    }
}
