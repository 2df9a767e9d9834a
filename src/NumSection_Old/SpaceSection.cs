/*
 * Samples layered longitude/latitude grid data along a straight section line and lays the samples
 * out for drawing as a distance–height cross-section. getListPoints picks a crossing routine from
 * the line's direction and slope. That routine fills ListPoints with the points where the line
 * crosses grid columns or rows, ordered from startP to endP. getListForUnsureLat or
 * getListForUnsureLon then interpolates every layer of ListValue at those crossings into
 * ListSelectValuePoints, and getListPoints records the value range. xyChange must run afterwards,
 * because it reads ListPoints, ListSelectValuePoints and wholeLineDistance to place each sample on
 * screen and to build xju and yju.
 */
#region
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
#endregion

namespace NumSection_Old
{
	/// <summary>
	/// Uses ListValue and readData from Section; ListValue holds one LayerJWPoints per layer, and
	/// the first layer supplies the grid spacing and bounds.
	/// </summary>
	class SpaceSection:Section
	{
		/// <summary>
		/// Crossing points as PointF, with X as longitude and Y as latitude, ordered from the
		/// section start to its end once getListPoints returns.
		/// </summary>
		public System.Collections.ArrayList ListPoints;
		/// <summary>
		/// Interpolated JWPoint samples, grouped layer by layer in ListValue order and along the
		/// line within each layer. A crossing with no grid neighbour found in a layer adds nothing
		/// for that layer.
		/// </summary>
		public System.Collections.ArrayList ListSelectValuePoints;
		/// <summary>
		/// Straight-line distance between the first and last crossing, not between the requested
		/// endpoints; xyChange uses it as the full horizontal extent.
		/// </summary>
		public float wholeLineDistance = 0f;
		/// <summary>
		/// Smallest and largest Value over ListSelectValuePoints; they keep their previous values,
		/// the infinities at first, when a call yields no samples.
		/// </summary>
		public float numMin = float.PositiveInfinity;
		public float numMax = float.NegativeInfinity;

		/// <summary>
		/// Left X of the drawing rectangle, then the horizontal pixel gap between each pair of
		/// neighbouring crossings, so it holds one entry per crossing.
		/// </summary>
		public float[] xju = null;
		/// <summary>
		/// Screen Y of the first layer, then the difference in screen Y between each layer and the
		/// one before it.
		/// </summary>
		public float[] yju = null;

		#region xyChange
		private ArrayList Listxju;
		private ArrayList Listyju;
		#endregion   

		/// <summary>
		/// Working copies of the first layer's grid bounds. Each crossing routine reloads them and
		/// moves only the pair on its stepping axis inward to the grid lines inside the segment.
		/// The other pair keeps the grid origin, and the interpolation call that follows relies on
		/// that origin to snap crossings to grid lines.
		/// </summary>
		private float MinLon;
		private float MinLat;
		private float MaxLon;
		private float MaxLat;
		private float LonDistance;
		private float LatDistance;

		#region 读数据文件
		/// <summary>
		/// Rejects a null or empty directory or file name; otherwise hands the names and the
		/// section's bounding longitudes and latitudes to readData.
		/// </summary>
		public void readFile(string WeatherSDataPathName, string singleFileName,float sStartLon, float sStartLat, float sEndLon, float sEndLat)
		{
			if (WeatherSDataPathName == null || singleFileName == "" || singleFileName == null || WeatherSDataPathName.Length < 1 || singleFileName.Length < 1)
			{
				return;
			}
			readData(WeatherSDataPathName, singleFileName, sStartLon, sStartLat, sEndLon, sEndLat);

		}

		/// <summary>
		/// Passes a single file name straight to readData without the empty-name check.
		/// </summary>
		public void readFile(string fileName, float sStartLon, float sStartLat, float sEndLon, float sEndLat)
		{
			readData(fileName, sStartLon, sStartLat, sEndLon, sEndLat);
		}

		#endregion



		#region 读出XOY坐标系上的直线于点数据交点的点
		/// <summary>
		/// Each branch below calls its crossing routine with the endpoints ordered so the first has
		/// the smaller X, or the smaller Y for vertical lines. When the requested direction runs
		/// the other way, the branch reverses ListPoints so it starts near startP. Lines with |k|
		/// &lt;= 1, horizontal lines included, step across grid columns and interpolate in
		/// latitude. Steeper and vertical lines step across grid rows and interpolate in longitude.
		/// </summary>
		public void getListPoints(System.Drawing.PointF startP, System.Drawing.PointF endP)
		{
			ListPoints = new ArrayList();

			float k, b;

			// With identical endpoints ListPoints stays empty, and ListSelectValuePoints and the
			// range fields keep their earlier contents.
			if (startP == endP)
			{
				return;
			}
			if (ListValue == null || ListValue.Count < 1)
			{
				return;
			}
			if (startP.Y == endP.Y && endP.X > startP.X)
			{
				getCrossA(startP, endP);
				getListForUnsureLat(MinLat, MaxLat, LatDistance);
			}

			// Example: start (100,30) to end (104,32) has slope 0.5 and takes this branch. Start
			// (104,32) to end (100,30) has the same slope with both coordinates falling, so the
			// branch at 118 runs getCrossC on the swapped points and then reverses the list.
			if (endP.X > startP.X && endP.Y > startP.Y && (endP.Y - startP.Y) / (endP.X - startP.X) <= 1 && (endP.Y - startP.Y) / (endP.X - startP.X) > 0)//0<k<=1
			{
				if (!SectionGeometry.getKandB(startP, endP, out k, out b)) return;
				getCrossC(startP, endP, k, b);
				getListForUnsureLat(MinLat, MaxLat, LatDistance);
			}

			if (endP.X > startP.X && endP.Y > startP.Y && (endP.Y - startP.Y) / (endP.X - startP.X) > 1)//k>1
			{
				if (!SectionGeometry.getKandB(startP, endP, out k, out b)) return;
				getCrossB(startP, endP, k, b);
				getListForUnsureLon(MinLon, MaxLon, LonDistance);
			}

			if (startP.X == endP.X && endP.Y > startP.Y)
			{
				getCrossD(startP, endP);
				getListForUnsureLon(MinLon, MaxLon, LonDistance);
			}

			if (endP.Y > startP.Y && endP.X < startP.X && (endP.Y - startP.Y) / (endP.X - startP.X) < -1)//K<-1
			{
				if (!SectionGeometry.getKandB(startP, endP, out k, out b)) return;
				getCrossL(endP, startP, k, b);
				// getCrossL was given endP first, so its output runs from endP; reversing makes it
				// start from startP.
				ListPoints.Reverse();
				getListForUnsureLon(MinLon, MaxLon, LonDistance);
			}

			if (endP.Y > startP.Y && endP.X < startP.X && (endP.Y - startP.Y) / (endP.X - startP.X) >= -1 && (endP.Y - startP.Y) / (endP.X - startP.X) < 0)//-1<k<0
			{
				if (!SectionGeometry.getKandB(startP, endP, out k, out b)) return;
				getCrossK(endP, startP, k, b);
				ListPoints.Reverse();
				getListForUnsureLat(MinLat, MaxLat, LatDistance);
			}

			if (startP.Y == endP.Y && startP.X > endP.X)
			{
				getCrossA(endP, startP);
				ListPoints.Reverse();
				getListForUnsureLat(MinLat, MaxLat, LatDistance);
			}

			if (endP.X < startP.X && endP.Y < startP.Y && (endP.Y - startP.Y) / (endP.X - startP.X) <= 1 && (endP.Y - startP.Y) / (endP.X - startP.X) > 0)//0<k<=1
			{
				if (!SectionGeometry.getKandB(startP, endP, out k, out b)) return;
				getCrossC(endP, startP, k, b);
				ListPoints.Reverse();
				getListForUnsureLat(MinLat, MaxLat, LatDistance);
			}

			if (endP.X < startP.X && endP.Y < startP.Y && (endP.Y - startP.Y) / (endP.X - startP.X) > 1)//k>1
			{
				if (!SectionGeometry.getKandB(startP, endP, out k, out b)) return;
				getCrossB(endP, startP, k, b);
				ListPoints.Reverse();
				getListForUnsureLon(MinLon, MaxLon, LonDistance);
			}

			if (startP.X == endP.X && endP.Y < startP.Y)
			{
				getCrossD(endP, startP);
				ListPoints.Reverse();
				getListForUnsureLon(MinLon, MaxLon, LonDistance);
			}

			if (endP.Y < startP.Y && endP.X > startP.X && (endP.Y - startP.Y) / (endP.X - startP.X) < -1)//K<-1
			{
				if (!SectionGeometry.getKandB(startP, endP, out k, out b)) return;
				getCrossL(startP, endP, k, b);
				getListForUnsureLon(MinLon, MaxLon, LonDistance);
			}

			if (endP.Y < startP.Y && endP.X > startP.X && (endP.Y - startP.Y) / (endP.X - startP.X) >= -1 && (endP.Y - startP.Y) / (endP.X - startP.X) < 0)//-1<k<0
			{
				if (!SectionGeometry.getKandB(startP, endP, out k, out b)) return;
				getCrossK(startP, endP, k, b);
				getListForUnsureLat(MinLat, MaxLat, LatDistance);
			}
			// Measured between the outermost crossings after clipping to the grid, so a line
			// reaching past the grid only gets the length of its in-grid part.
			if (ListPoints != null && ListPoints.Count >= 1)
			{
				wholeLineDistance = (float)SectionGeometry.PointLengh(((PointF)(ListPoints[0])).X, ((PointF)(ListPoints[0])).Y, ((PointF)(ListPoints[ListPoints.Count - 1])).X, ((PointF)(ListPoints[ListPoints.Count - 1])).Y);
			}
			// The values are collected and sorted only to read the two extremes.
			System.Collections.ArrayList ForValueList = new System.Collections.ArrayList();
			foreach (JWPoint p in ListSelectValuePoints)
			{
				ForValueList.Add(p.Value);
			}

			if (ForValueList == null || ForValueList.Count < 1) return;
			ForValueList.Sort();
			numMin = (float)ForValueList[0];
			numMax = (float)ForValueList[ForValueList.Count - 1];

			ForValueList = null;
		}

		#region Geometry

		/// <summary>
		/// Handles -1 &lt;= k &lt; 0, with startP the end of smaller X and therefore larger Y. It
		/// steps through grid longitudes between the ends, computes each latitude from y = kx + b,
		/// then drops points whose latitude falls outside the grid's latitude span.
		/// </summary>
		public void getCrossK(System.Drawing.PointF startP, System.Drawing.PointF endP, float k, float b)//通过getCrossA中来的-1<k<0
		{
			LayerJWPoints lp = new LayerJWPoints();
			if (ListValue[0] == null)
			{
				return;
			}
			else
			{
				lp = (LayerJWPoints)ListValue[0];
			}

			float s_x, e_x;
			s_x = startP.X;
			e_x = endP.X;
			// Spacing and bounds come from the first layer only; the interpolation later reads
			// every layer at grid positions derived from them.
			LonDistance = lp.LonDistance;
			LatDistance = lp.LatDistance;

			float startlon = lp.StartLon, startlat = lp.StartLat;
			float endlon = lp.EndLon, endlat = lp.EndLat;

			MinLon = lp.MinLon;
			MinLat = lp.MinLat;
			MaxLon = lp.MaxLon;
			MaxLat = lp.MaxLat;

			// Rejects a segment whose X range misses the longitude span, whose highest end (startP
			// here) lies below startlat, or whose lowest end lies above endlat.
			if (e_x < startlon || s_x > endlon || startP.Y < startlat || endP.Y > endlat)
			{
				return;
			}
			// Moves MinLon onto the first grid column at or beyond both s_x and startlon, for
			// example from 70 with spacing 2.5 and s_x 101 to 102.5. The next loop moves MaxLon
			// down to the last column not beyond e_x or endlon.
			while (MinLon < s_x || MinLon < startlon)
			{
				MinLon += LonDistance;
			}
			while (MaxLon > e_x || MaxLon > endlon)
			{
				MaxLon -= LonDistance;
			}
			// Example: columns every 1 from 70 and a segment from x 100.3 to 103.7 give crossings
			// at 101, 102 and 103.
			for (float i = MinLon; i <= MaxLon; i += LonDistance)
			{
				if (i <= e_x && i >= MinLon && i <= endlon && i >= startlon)
				{
					PointF p = new PointF();
					p.X = i;
					p.Y = i * k + b;
					ListPoints.Add(p);
				}
			}

			// The column range above limits only X, and a sloped line can leave the grid's rows
			// while still inside its columns, so latitudes are clipped here.
			System.Collections.ArrayList arrayList=new ArrayList();
			for(int i=0;i<ListPoints.Count;i++)
			{
				if(((PointF)ListPoints[i]).Y<=endlat&&((PointF)ListPoints[i]).Y>=startlat)
				{
					arrayList.Add(ListPoints[i]);
				}
			}
			ListPoints.Clear();
			for(int i=0;i<arrayList.Count;i++)
			{
				ListPoints.Add(arrayList[i]);
			}
			arrayList.Clear();

		}

		/// <summary>
		/// Handles k &lt; -1, with startP the end of smaller X and larger Y. It steps grid
		/// latitudes from the lower end up to startP.Y and solves x = (y - b) / k. It then reverses
		/// the list so it runs from startP downwards and removes points outside the longitude span.
		/// </summary>
		public void getCrossL(System.Drawing.PointF startP, System.Drawing.PointF endP, float k, float b)//通过getCrossA中来的K<-1
		{
			// A zero slope would make (i - b) / k divide by zero.
			if (k == 0)
			{
				return;
			}
			LayerJWPoints lp = new LayerJWPoints();
			if (ListValue[0] == null)
			{
				return;
			}
			else
			{
				lp = (LayerJWPoints)ListValue[0];
			}
			float s_y, e_y;
			s_y = startP.Y;
			e_y = endP.Y;
			LonDistance = lp.LonDistance;
			LatDistance = lp.LatDistance;

			float startlon = lp.StartLon, startlat = lp.StartLat;
			float endlon = lp.EndLon, endlat = lp.EndLat;

			MinLon = lp.MinLon;
			MinLat = lp.MinLat;
			MaxLon = lp.MaxLon;
			MaxLat = lp.MaxLat;


			if (s_y < startlat || e_y > endlat || startP.X > endlon || endP.X < startlon)
			{
				return;
			}
			// Here e_y is the lower end, so rows run from the first one at or above both e_y and
			// startlat up to the last one not above s_y or endlat.
			while (MinLat < e_y || MinLat < startlat)
			{
				MinLat += LatDistance;
			}
			while (MaxLat > s_y || MaxLat > endlat)
			{
				MaxLat -= LatDistance;
			}
			for (float i = MinLat; i <= MaxLat; i += LatDistance)
			{
				if (i <= s_y && i >= MinLat && i <= endlat && i >= startlat)
				{
					PointF p = new PointF();
					p.Y = i;
					p.X = (i - b) / k;
					ListPoints.Add(p);
				}
			}
			// Rows came out with latitude rising, which for a negative slope means X falling;
			// reversing restores the order from startP.
			ListPoints.Reverse();

			System.Collections.ArrayList arrayList=new ArrayList();
			for(int i=0;i<ListPoints.Count;i++)
			{
				if(((PointF)ListPoints[i]).X<=endlon&&((PointF)ListPoints[i]).X>=startlon)
				{
					arrayList.Add(ListPoints[i]);
				}
			}
			ListPoints.Clear();
			for(int i=0;i<arrayList.Count;i++)
			{
				ListPoints.Add(arrayList[i]);
			}
			arrayList.Clear();

		}

		/// <summary>
		/// Handles 0 &lt; k &lt;= 1, with startP the lower-left end, stepping grid longitudes and
		/// clipping the results to the latitude span. It differs from getCrossK only in the
		/// rejection test, because startP holds the smaller Y here.
		/// </summary>
		public void getCrossC(System.Drawing.PointF startP, System.Drawing.PointF endP, float k, float b)//通过getCrossA中来的0<k<=1
		{
			LayerJWPoints lp=new LayerJWPoints();
			if (ListValue[0] == null)
			{
				return;
			}
			else
			{
				lp = (LayerJWPoints)ListValue[0];
			}
			float s_x, e_x;
			s_x = startP.X;
			e_x = endP.X;
			LonDistance = lp.LonDistance;
			LatDistance = lp.LatDistance;

			float startlon = lp.StartLon, startlat = lp.StartLat;
			float endlon = lp.EndLon, endlat = lp.EndLat;

			MinLon = lp.MinLon;
			MinLat = lp.MinLat;
			MaxLon = lp.MaxLon;
			MaxLat = lp.MaxLat;


			// startP is the lowest end and endP the highest, the reverse of getCrossK's test.
			if (e_x < startlon || s_x > endlon || startP.Y > endlat || endP.Y < startlat)
			{
				return;
			}
			while (MinLon < s_x || MinLon < startlon)
			{
				MinLon += LonDistance;
			}
			while (MaxLon > e_x || MaxLon > endlon)
			{
				MaxLon -= LonDistance;
			}
			for (float i = MinLon; i <= MaxLon; i += LonDistance)
			{
				if (i <= e_x && i >= MinLon && i <= endlon && i >= startlon)
				{
					PointF p = new PointF();
					p.X = i;
					p.Y = i * k + b;
					ListPoints.Add(p);
				}
			}

			System.Collections.ArrayList arrayList=new ArrayList();
			for(int i=0;i<ListPoints.Count;i++)
			{
				if(((PointF)ListPoints[i]).Y<=endlat&&((PointF)ListPoints[i]).Y>=startlat)
				{
					arrayList.Add(ListPoints[i]);
				}
			}
			ListPoints.Clear();
			for(int i=0;i<arrayList.Count;i++)
			{
				ListPoints.Add(arrayList[i]);
			}
			arrayList.Clear();

		}

		/// <summary>
		/// Handles k &gt; 1, with startP the lower-left end. It steps grid latitudes from s_y up to
		/// e_y, solves x = (y - b) / k, then keeps only points inside the longitude span.
		/// </summary>
		public void getCrossB(System.Drawing.PointF startP, System.Drawing.PointF endP, float k, float b)//通过getCrossA中来的K>1
		{
			if (k == 0)
			{
				return;
			}
			LayerJWPoints lp=new LayerJWPoints();
			if (ListValue[0] == null)
			{
				return;
			}
			else
			{
				lp = (LayerJWPoints)ListValue[0];
			}
			float s_y, e_y;
			s_y = startP.Y;
			e_y = endP.Y;
			LonDistance = lp.LonDistance;
			LatDistance = lp.LatDistance;

			float startlon = lp.StartLon, startlat = lp.StartLat;
			float endlon = lp.EndLon, endlat = lp.EndLat;

			MinLon = lp.MinLon;
			MinLat = lp.MinLat;
			MaxLon = lp.MaxLon;
			MaxLat = lp.MaxLat;


			if (e_y < startlat || s_y > endlat || startP.X > endlon || endP.X < startlon)
			{
				return;
			}
			while (MinLat < s_y || MinLat < startlat)
			{
				MinLat += LatDistance;
			}
			while (MaxLat > e_y || MaxLat > endlat)
			{
				MaxLat -= LatDistance;
			}
			// Example: rows every 2.5 from 0 and a segment from y 31 to 38 give MinLat 32.5,
			// MaxLat 37.5 and crossings at 32.5, 35 and 37.5.
			for (float i = MinLat; i <= MaxLat; i += LatDistance)
			{
				if (i <= e_y && i >= MinLat && i <= endlat && i >= startlat)
				{
					PointF p = new PointF();
					p.Y = i;
					p.X = (i - b) / k;
					ListPoints.Add(p);
				}
			}

			System.Collections.ArrayList arrayList=new ArrayList();
			for(int i=0;i<ListPoints.Count;i++)
			{
				if(((PointF)ListPoints[i]).X<=endlon&&((PointF)ListPoints[i]).X>=startlon)
				{
					arrayList.Add(ListPoints[i]);
				}
			}
			ListPoints.Clear();
			for(int i=0;i<arrayList.Count;i++)
			{
				ListPoints.Add(arrayList[i]);
			}
			arrayList.Clear();

		}

		/// <summary>
		/// Vertical segment with startP the lower end: one crossing per grid row between the ends,
		/// at the constant longitude. There is no clipping pass because that longitude was checked
		/// against the grid span before stepping.
		/// </summary>
		public void getCrossD(System.Drawing.PointF startP, System.Drawing.PointF endP)//通过getCrossA中来的startP.X == endP.X
		{
			if (startP.X != endP.X)
			{
				return;
			}
			LayerJWPoints lp= new LayerJWPoints();
			if (ListValue[0] == null)
			{
				return;
			}
			else
			{
				lp = (LayerJWPoints)ListValue[0];
			}
			float s_y, e_y;
			s_y = startP.Y;
			e_y = endP.Y;
			LonDistance = lp.LonDistance;
			LatDistance = lp.LatDistance;

			float startlon = lp.StartLon, startlat = lp.StartLat;
			float endlon = lp.EndLon, endlat = lp.EndLat;

			MinLon = lp.MinLon;
			MinLat = lp.MinLat;
			MaxLon = lp.MaxLon;
			MaxLat = lp.MaxLat;


			if (e_y < startlat || s_y > endlat || startP.X < startlon || startP.X > endlon)
			{
				return;
			}
			while (MinLat < s_y || MinLat < startlat)
			{
				MinLat += LatDistance;
			}
			while (MaxLat > e_y || MaxLat > endlat)
			{
				MaxLat -= LatDistance;
			}
			for (float i = MinLat; i <= MaxLat; i += LatDistance)
			{
				if (i <= e_y && i >= MinLat && i <= endlat && i >= startlat)
				{
					PointF p = new PointF();
					p.X = startP.X;
					p.Y = i;
					ListPoints.Add(p);
				}
			}

		}

		/// <summary>
		/// Horizontal segment with startP the end of smaller X: one crossing per grid column
		/// between the ends, at a latitude already checked against the latitude span.
		/// </summary>
		public void getCrossA(System.Drawing.PointF startP, System.Drawing.PointF endP)//startP.Y == endP.Y
		{
			if (startP.Y != endP.Y)
			{
				return;
			}
			LayerJWPoints lp= new LayerJWPoints();
			if (ListValue[0] == null)
			{
				return;
			}
			else
			{
				lp = (LayerJWPoints)ListValue[0];
			}
			float s_x, e_x;
			s_x = startP.X;
			e_x = endP.X;
			LonDistance = lp.LonDistance;
			LatDistance = lp.LatDistance;

			float startlon = lp.StartLon, startlat = lp.StartLat;
			float endlon = lp.EndLon, endlat = lp.EndLat;

			MinLon = lp.MinLon;
			MinLat = lp.MinLat;
			MaxLon = lp.MaxLon;
			MaxLat = lp.MaxLat;


			if (e_x < startlon || s_x > endlon || endP.Y < startlat || endP.Y > endlat)
			{
				return;
			}
			while (MinLon < s_x || MinLon < startlon)
			{
				MinLon += LonDistance;
			}
			while (MaxLon > e_x || MaxLon > endlon)
			{
				MaxLon -= LonDistance;
			}
			for (float i = MinLon; i <= MaxLon; i += LonDistance)
			{
				if (i <= e_x && i >= MinLon && i <= endlon && i >= startlon)
				{
					PointF p = new PointF();
					p.X = i;
					p.Y = startP.Y;
					ListPoints.Add(p);
				}
			}
		}

		/// <summary>
		/// Serves column-stepping crossings, whose latitudes fall between grid rows. The parameters
		/// hide the fields of the same names, and callers pass the grid-origin latitude and the row
		/// spacing.
		/// </summary>
		private void getListForUnsureLat(float MinLat, float MaxLat, float LatDistance)
		{
			// Duplicates are removed first so each position is sampled only once per layer.
			deleteRe();
			ListSelectValuePoints = new ArrayList();
			if (ListValue != null && ListPoints != null)
			{
				for (int i = 0; i < ListValue.Count; i++)
				{

					for (int j = 0; j < ListPoints.Count; j++)
					{
						// Snaps the latitude down to the grid row below (SP) and up to the row
						// above (EP). For example, MinLat 0, spacing 2.5 and Y 11 give rows 10 and
						// 12.5. The int cast truncates toward zero, which equals flooring only
						// when Y is at or above MinLat.
						PointF SP = new PointF(((PointF)ListPoints[j]).X, (int)((((PointF)ListPoints[j]).Y - MinLat) / LatDistance) * LatDistance + MinLat);
						PointF EP = new PointF(((PointF)ListPoints[j]).X, (int)((((PointF)ListPoints[j]).Y - MinLat) / LatDistance + 1) * LatDistance + MinLat);
						JWPoint point = ((LayerJWPoints)ListValue[i]).getPoint(SP.X, SP.Y);
						JWPoint point_1 = ((LayerJWPoints)ListValue[i]).getPoint(EP.X, EP.Y);
						if (point != null && point_1 != null)
						{
							// Each neighbour is weighted by the crossing's distance to the other
							// neighbour, divided by the spacing. For Y 11 between rows 10 and
							// 12.5, the upper row gets 1/2.5 = 0.4 and the lower row 1.5/2.5 =
							// 0.6. ValueU and ValueV use the same weights, and height and time
							// come from the lower row.
							float newValue = (float)(Math.Abs((((PointF)ListPoints[j]).Y - point.Lat) / LatDistance) * point_1.Value + Math.Abs((((PointF)ListPoints[j]).Y - point_1.Lat) / LatDistance) * point.Value);
							float newValueU = (float)(Math.Abs((((PointF)ListPoints[j]).Y - point.Lat) / LatDistance) * point_1.ValueU + Math.Abs((((PointF)ListPoints[j]).Y - point_1.Lat) / LatDistance) * point.ValueU);
							float newValueV = (float)(Math.Abs((((PointF)ListPoints[j]).Y - point.Lat) / LatDistance) * point_1.ValueV + Math.Abs((((PointF)ListPoints[j]).Y - point_1.Lat) / LatDistance) * point.ValueV);
							JWPoint newPoint = new JWPoint(((PointF)ListPoints[j]).X, ((PointF)ListPoints[j]).Y, point.height, point.time, newValue, newValueU, newValueV);//float height; JP_DateTime time;float v;float vu;float vv
							ListSelectValuePoints.Add(newPoint);
						}
						else if (point != null && point_1 == null)
						{
							// When only one neighbour is found, its values are copied unchanged;
							// with neither, the crossing gets no sample in this layer.
							JWPoint newPoint = new JWPoint(((PointF)ListPoints[j]).X, ((PointF)ListPoints[j]).Y, point.height, point.time, point.Value, point.ValueU, point.ValueV);
							ListSelectValuePoints.Add(newPoint);
						}
						else if (point == null && point_1 != null)
						{
							JWPoint newPoint = new JWPoint(((PointF)ListPoints[j]).X, ((PointF)ListPoints[j]).Y, point_1.height, point_1.time, point_1.Value, point_1.ValueU, point_1.ValueV);
							ListSelectValuePoints.Add(newPoint);
						}
					}
				}
			}
		}

		/// <summary>
		/// Counterpart of getListForUnsureLat for row-stepping crossings, snapping longitude to the
		/// columns on either side with the same weighting. Example: MinLon 70, spacing 1 and X
		/// 101.3 give column 101 with weight 0.7 and column 102 with weight 0.3.
		/// </summary>
		private void getListForUnsureLon(float MinLon, float MaxLon, float LonDistance)
		{
			deleteRe();
			ListSelectValuePoints = new ArrayList();
			if (ListValue != null && ListPoints != null)
			{
				for (int i = 0; i < ListValue.Count; i++)
				{

					for (int j = 0; j < ListPoints.Count; j++)
					{
						PointF SP = new PointF((int)((((PointF)ListPoints[j]).X - MinLon) / LonDistance) * LonDistance + MinLon, ((PointF)ListPoints[j]).Y);
						PointF EP = new PointF((int)((((PointF)ListPoints[j]).X - MinLon) / LonDistance + 1) * LonDistance + MinLon, ((PointF)ListPoints[j]).Y);
						JWPoint point = ((LayerJWPoints)ListValue[i]).getPoint(SP.X, SP.Y);
						JWPoint point_1 = ((LayerJWPoints)ListValue[i]).getPoint(EP.X, EP.Y);

						if (point != null && point_1 != null)
						{
							float newValue = (float)(Math.Abs((((PointF)ListPoints[j]).X - point.Lon) / LonDistance) * point_1.Value + Math.Abs((((PointF)ListPoints[j]).X - point_1.Lon) / LonDistance) * point.Value);
							float newValueU = (float)(Math.Abs((((PointF)ListPoints[j]).X - point.Lon) / LonDistance) * point_1.ValueU + Math.Abs((((PointF)ListPoints[j]).X - point_1.Lon) / LonDistance) * point.ValueU);
							float newValueV = (float)(Math.Abs((((PointF)ListPoints[j]).X - point.Lon) / LonDistance) * point_1.ValueV + Math.Abs((((PointF)ListPoints[j]).X - point_1.Lon) / LonDistance) * point.ValueV);
							JWPoint newPoint = new JWPoint(((PointF)ListPoints[j]).X, ((PointF)ListPoints[j]).Y, point.height, point.time, newValue, newValueU, newValueV);//float height; JP_DateTime time;float v;float vu;float vv
							ListSelectValuePoints.Add(newPoint);
						}
						else if (point != null && point_1 == null)
						{
							JWPoint newPoint = new JWPoint(((PointF)ListPoints[j]).X, ((PointF)ListPoints[j]).Y, point.height, point.time, point.Value, point.ValueU, point.ValueV);
							ListSelectValuePoints.Add(newPoint);
						}
						else if (point == null && point_1 != null)
						{
							JWPoint newPoint = new JWPoint(((PointF)ListPoints[j]).X, ((PointF)ListPoints[j]).Y, point_1.height, point_1.time, point_1.Value, point_1.ValueU, point_1.ValueV);
							ListSelectValuePoints.Add(newPoint);
						}
					}
				}
			}
		}

		#endregion
		#endregion

		#region 坐标变换
		/// <summary>
		/// Maps the section into XOYR, with distance along the line across and height on a
		/// natural-log scale between YMin and YMax. getListPoints must have filled the lists first.
		/// </summary>
		public void xyChange(RectangleF XOYR, float YMin, float YMax)
		{
			if (ListSelectValuePoints == null)
			{
				return;
			}
			float PXLeft, PXRight, PXTop;
			#region 根据线的类型求西，东，上，下坐标的物理像素坐标
			// Pixels per distance unit, Width divided by wholeLineDistance; it stays 0 for a
			// zero-length line instead of dividing by zero.
			float x1 = wholeLineDistance;
			PXLeft = 0;
			PXRight = 0;
			if ((x1 - PXLeft) != 0)
			{
				PXRight = XOYR.Width / (x1 - PXLeft);
			}

			// Pixels per unit of ln(height). Example: Height 400, YMin 1000 and YMax 100 give 400
			// / ln 10 ≈ 173.7.
			PXTop = (float)(XOYR.Height / (Math.Log(YMin) - Math.Log(YMax)));
			#endregion
			#region 求XOYR的左下坐标
			// Bottom-left corner of the rectangle, since screen Y grows downward.
			PointF oriPoint_ = new PointF(XOYR.X, XOYR.Y + XOYR.Height);
			#endregion

			#region 求二次插值点的物理坐标
			if (ListPoints == null || ListPoints.Count < 1)
			{
				return;
			}
			// Distances are measured from the first crossing, so that crossing maps from distance
			// 0.
			float startLon = ((PointF)ListPoints[0]).X;
			float startlat = ((PointF)ListPoints[0]).Y;
			float distance = 0;
			// Screen positions are written back into the JWPoint objects in ListSelectValuePoints.
			for (int i = 0; i < ListSelectValuePoints.Count; i++)
			{
				distance = (float)SectionGeometry.PointLengh(startLon, startlat, ((JWPoint)ListSelectValuePoints[i]).Lon, ((JWPoint)ListSelectValuePoints[i]).Lat);
				PointF p1 = new PointF(distance, ((JWPoint)ListSelectValuePoints[i]).height);

				PointF result_for_jwpoint = PointChange.LnPXYChange(p1, oriPoint_, PXLeft, YMin, PXRight, PXTop);
				((JWPoint)ListSelectValuePoints[i]).X = result_for_jwpoint.X;
				((JWPoint)ListSelectValuePoints[i]).Y = result_for_jwpoint.Y;

			}
			#endregion

			#region 高度物理坐标
			//y的确定
			Listyju = new ArrayList();
			// Each layer's height is mapped with distance 0, and only the resulting Y is kept.
			for (int i = 0; i < ListValue.Count; i++)
			{

				PointF p = new PointF(0, ((LayerJWPoints)ListValue[i]).height);
				PointF result = PointChange.LnPXYChange(p, oriPoint_, PXLeft, YMin, PXRight, PXTop);
				float yjux = result.Y;

				Listyju.Add(yjux);
			}
			// First entry absolute, the rest differences between neighbours: screen Y values of
			// 300, 250 and 180 give 300, -50 and -70.
			yju = new float[Listyju.Count];
			if (Listyju.Count > 0 && Listyju[0] != null)
			{
				yju[0] = (float)Listyju[0];
			}
			for (int i = 1; i < Listyju.Count; i++)
			{
				yju[i] = (float)Listyju[i] - (float)Listyju[i - 1];
			}
			#endregion

			#region x
			//x的确定
			Listxju = new ArrayList();

			Listxju.Add(oriPoint_.X);
			// Both neighbouring crossings are mapped with the same scale and the absolute
			// difference of their screen X is stored.
			for (int i = 0; i < ListPoints.Count - 1; i++)
			{
				float xlength = (float)SectionGeometry.PointLengh(startLon, startlat, ((PointF)ListPoints[i]).X, ((PointF)ListPoints[i]).Y);
				PointF p = new PointF(xlength, 0);
				PointF p_1 = PointChange.LnPXYChange(p, oriPoint_, PXLeft, YMin, PXRight, PXTop);
				float xlength_1 = (float)SectionGeometry.PointLengh(startLon, startlat, ((PointF)ListPoints[i + 1]).X, ((PointF)ListPoints[i + 1]).Y);
				PointF p1 = new PointF(xlength_1, 0);
				PointF p_1_1 = PointChange.LnPXYChange(p1, oriPoint_, PXLeft, YMin, PXRight, PXTop);
				float result = Math.Abs( p_1.X-p_1_1.X);
				Listxju.Add(result);

			}
			// ToArray with typeof(float) needs every element to be a boxed float, which
			// oriPoint_.X and each Math.Abs result are.
			xju = (float[])Listxju.ToArray(typeof(float));
			#endregion

		}

		#endregion
		#region 去交点的多余部分
		/// <summary>
		/// Rebuilds ListPoints, keeping the first occurrence of each exact coordinate pair in the
		/// original order; the cost grows with the square of the number of crossings.
		/// </summary>
		private void deleteRe()
		{
			if (ListPoints == null)
			{
				return;
			}
			ArrayList arraylist = new ArrayList();
			for (int i = 0; i < ListPoints.Count; i++)
			{
				arraylist.Add(ListPoints[i]);
			}
			ListPoints.Clear();
			for (int i = 0; i < arraylist.Count; i++)
			{
				if (!InOrNot(ListPoints, (PointF)arraylist[i]))
					ListPoints.Add(arraylist[i]);

			}
			arraylist.Clear();

		}

		/// <summary>
		/// Linear search with exact float equality, so points that differ only by rounding count as
		/// distinct.
		/// </summary>
		private bool InOrNot(ArrayList ListT, System.Drawing.PointF jpoint)
		{
			bool count = false;
			for (int i = 0; i < ListT.Count; i++)
			{
				if (((PointF)ListT[i]).X == jpoint.X && ((PointF)ListT[i]).Y == jpoint.Y)
				{
					count = true;
					break;
				}
			}
			return count;
		}
		#endregion
	}
}
