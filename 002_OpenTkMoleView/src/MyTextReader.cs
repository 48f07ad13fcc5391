/*
 * Reads a delimited text file of points into polylines and rescales their values to fixed ranges.
 * The constructor skips the first line, then splits each non-empty line, starts a new list
 * whenever the id column changes, and records each column's minimum and maximum through the MinMax
 * overloads. A second pass maps X and Y into -1..1, and Z and the cluster number into 0..1.
 */
using System;
using System.IO;
using System.Collections.Generic;
namespace OpenTkMoleView
{
    public class MyTextReader
    {
        /// <summary>
        /// A fixed culture makes "." the decimal separator whatever the machine locale.
        /// </summary>
        public static System.Globalization.CultureInfo MyCultureInfo = new System.Globalization.CultureInfo("en-US");
        public List<List<Shape>> Lines;
        /// <summary>
        /// RemoveEmptyEntries collapses runs of these separators, so "1,  2" yields two fields.
        /// </summary>
        char[] splits = new char[] { ';', ' ', '\t', ',' };
        public MyTextReader(string fileName,int IndexId, int IndexX, int IndexY, int IndexZ, int IndexClusterNumber)
        {
            Lines = new List<List<Shape>>();
            using (StreamReader sr = new StreamReader(fileName))
            {
                String line;
                int lastId = -1;
                // Sentinels start at the opposite extremes so the first parsed value replaces both
                // bounds.
                Shape max = new Shape(float.MinValue, float.MinValue, float.MinValue, int.MinValue);
                Shape min = new Shape(float.MaxValue, float.MaxValue, float.MaxValue, int.MaxValue);
                // The first line is read and discarded as a header.
                line = sr.ReadLine();
                while ((line = sr.ReadLine()) != null)
                {
                    if (!string.IsNullOrEmpty(line))
                    {
                        string[] strs = line.Split(splits,StringSplitOptions.RemoveEmptyEntries);
                        int polymerId = int.Parse(strs[IndexId]);
                        // Only consecutive equal ids share a list; an id that reappears later
                        // starts a new list.
                        if (polymerId != lastId)
                        {
                            Lines.Add(new List<Shape>());
                            lastId = polymerId;
                        }
                        Shape s = new Shape(MinMax(strs, IndexX, ref (min.X), ref (max.X)), MinMax(strs, IndexY, ref (min.Y), ref (max.Y)), MinMax(strs, IndexZ, ref (min.Z), ref (max.Z)),
                            MinMax(strs,IndexClusterNumber,ref(min.ClusterID),ref (max.ClusterID)));
                        Lines[Lines.Count - 1].Add(s);
                    }
                }
                foreach (List<Shape> points in Lines)
                {
                    for (int p = 0; p < points.Count; p++)
                    {
                        var point = points[p];
                        point.X = Scale(points[p].X, min.X, max.X, -1, 1);
                        point.Y = Scale(points[p].Y, min.Y, max.Y, -1, 1);
                        point.Z = Scale(points[p].Z, min.Z, max.Z, 0,1);
                        point.ClusterIDF = Scale(points[p].ClusterID, min.ClusterID, max.ClusterID, 0, 1);
                        // Rebuilds the point with the scaled values, keeping the integer ClusterID
                        // and adding its scaled float.
                        points[p] = new Shape(point.X, point.Y, point.Z,point.ClusterID,point.ClusterIDF);
                    }
                }
            }
        }

        private float Scale(float value, float min, float max, float minScale, float maxScale)
        {
            // A constant column would divide by zero, so every value maps to 0.
            if (min == max)
                return 0;
            float delta = maxScale - minScale;
            // Example: value 5, min 0, max 10, range -1..1 gives -1 + 0.5 * 2 = 0.
            float v = minScale + (((value - min) / (max - min)) * delta);
            return v;
        }

        private float MinMax(string[] strs, int p, ref float min, ref float max)
        {
            float value = float.Parse(strs[p],MyCultureInfo);
            if (value < min)
                min = value;
            if (value > max)
                max = value;
            return value;
        }
        private int MinMax(string[] strs, int p, ref int min, ref int max)
        {
            // Parsing as double and casting truncates toward zero, so "3.7" gives 3.
            int value = (int)double.Parse(strs[p],MyCultureInfo);
            if (value < min)
                min = value;
            if (value > max)
                max = value;
            return value;
        }
    }
}
