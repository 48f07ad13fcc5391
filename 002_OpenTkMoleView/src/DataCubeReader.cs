using System.Collections.Generic;

namespace OpenTkMoleView
{
    /// <summary>
    /// Reads a point cloud through MyTextReader and keeps every downSampling-th point, in file order.
    /// </summary>
    public class DataCubeReader
    {
        public List<Shape> Points = new List<Shape>();

        public DataCubeReader(string fileName, int indexId, int indexX, int indexY, int indexZ, int indexClusterID, int downSampling)
        {
            MyTextReader reader = new MyTextReader(fileName, indexId, indexX, indexY, indexZ, indexClusterID);
            int index = 0;
            foreach (List<Shape> line in reader.Lines)
            {
                foreach (Shape s in line)
                {
                    if (index++ % downSampling == 0)
                        Points.Add(s);
                }
            }
        }
    }
}
