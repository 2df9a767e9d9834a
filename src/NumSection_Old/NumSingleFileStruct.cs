/*
 * Parses one grid text file, scalar (type 4) or wind (type 11). The header tokens fix the valid
 * time, level, step, origin and grid size. The data are then walked row by row, and only points
 * inside the requested lon/lat box become JWPoint entries, with the value range tracked as they
 * are added. LoadFile returns false instead of throwing on an unknown tag, too few tokens or any
 * parse error.
 */
using System;
using System.Collections;
using System.IO;

namespace NumSection_Old
{
    /// <summary>
    /// 读一个格点文件（diamond 4 标量，diamond 11 风矢量）中区域内的格点
    /// </summary>
    class NumSingleFileStruct
    {
        public string FileName;
        public DateTime time;//有效时间
        public float layerHeight;
        public int LonNumValue;
        public int LatNumValue;
        public float LonDistanceValue;
        public float LatDistanceValue;
        public float MinLonValue;
        public float MaxLonValue;
        public float MinLatValue;
        public float MaxLatValue;
        public float numMinValue;
        public float numMaxValue;
        public ArrayList ListValueData;//JWPoint

        public bool LoadFile(float startLon, float startLat, float endLon, float endLat)
        {
            string[] header, v;
            try
            {
                using (StreamReader reader = new StreamReader(FileName, System.Text.Encoding.Default))
                {
                    header = (reader.ReadLine() ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    v = reader.ReadToEnd().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                }
                if (header.Length < 2 || header[0] != "diamond" || (header[1] != "4" && header[1] != "11"))
                    return false;
                bool wind = header[1] == "11";
                int first = wind ? 14 : 19;//数据前的数字个数
                if (v.Length < 14)
                    return false;
                Func<int, float> num = i => float.Parse(v[i], System.Globalization.CultureInfo.InvariantCulture);
                float[] f = new float[14];
                for (int i = 0; i < 14; i++)
                    f[i] = num(i);
                int year = (int)f[0];
                // Two-digit years are widened: 0 to 50 become 20xx and 51 to 99 become 19xx, so 23
                // gives 2023 and 98 gives 1998.
                if (year < 100)
                    year += year <= 50 ? 2000 : 1900;
                // Field 4 is added as hours, so a base hour of 8 with 24 added lands on hour 8 of
                // the next day.
                time = new DateTime(year, (int)f[1], (int)f[2], (int)f[3], 0, 0).AddHours(f[4]);
                layerHeight = f[5];
                float lonStep = f[6], latStep = f[7], lon0 = f[8], lat0 = f[10];
                LonNumValue = (int)f[12];
                LatNumValue = (int)f[13];
                int n = LonNumValue * LatNumValue;
                // Rejects an empty grid or a file too short to hold every value; wind needs twice
                // as many, since U and V are stored as two full grids.
                if (n < 1 || v.Length < first + (wind ? 2 * n : n))
                    return false;
                LonDistanceValue = Math.Abs(lonStep);
                LatDistanceValue = Math.Abs(latStep);
                // The step may be negative (for example latitudes running north to south), so the
                // extent is the min and max of the first and last grid lines.
                MinLonValue = Math.Min(lon0, lon0 + lonStep * (LonNumValue - 1));
                MaxLonValue = Math.Max(lon0, lon0 + lonStep * (LonNumValue - 1));
                MinLatValue = Math.Min(lat0, lat0 + latStep * (LatNumValue - 1));
                MaxLatValue = Math.Max(lat0, lat0 + latStep * (LatNumValue - 1));
                numMinValue = float.PositiveInfinity;
                numMaxValue = float.NegativeInfinity;
                ListValueData = new ArrayList();
                for (int j = 0; j < LatNumValue; j++)
                {
                    for (int i = 0; i < LonNumValue; i++)
                    {
                        float lon = lon0 + i * lonStep, lat = lat0 + j * latStep;
                        // The 1e-3 slack keeps grid lines that sit on the box edge from being lost
                        // to float rounding.
                        if (lon < startLon - 1e-3f || lon > endLon + 1e-3f || lat < startLat - 1e-3f || lat > endLat + 1e-3f)
                            continue;
                        int k = first + j * LonNumValue + i;
                        JWPoint p;
                        if (wind)
                        {
                            // V is read n tokens after U. Speed is the vector length, and 9999 in
                            // either component marks the point missing.
                            float u = num(k), w = num(k + n);
                            float speed = (u == 9999f || w == 9999f) ? 9999f : (float)Math.Sqrt(u * u + w * w);
                            p = new JWPoint(lon, lat, layerHeight, time, speed, u, w);
                        }
                        else
                        {
                            p = new JWPoint(lon, lat, layerHeight, time, num(k));
                        }
                        // Missing points (9999) are still added to the list but do not widen the
                        // range; if every point is missing, or none falls in the box, min stays
                        // +infinity and max stays -infinity.
                        if (p.Value != 9999f)
                        {
                            numMinValue = Math.Min(numMinValue, p.Value);
                            numMaxValue = Math.Max(numMaxValue, p.Value);
                        }
                        ListValueData.Add(p);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
