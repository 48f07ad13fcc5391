using System.Drawing;

namespace OpenTkMoleView
{
    /// <summary>
    /// One displayed element (a trail point or an image pixel) with its home position
    /// (OriginalPosX/Y), its paired position (OriginalPosX1/Y1) and the forces of this frame.
    /// </summary>
    public class Shape
    {
        public float X, Y, Z;
        public float OriginalPosX, OriginalPosY;
        public float OriginalPosX1, OriginalPosY1;
        public int ClusterID;
        public float ClusterIDF;
        public Color OriginColor;

        Vector2 Force;

        public Shape(float x, float y, float z, int clusterID)
            : this(x, y, z, clusterID, 0)
        {
        }

        public Shape(float x, float y, float z, int clusterID, float clusterIDF)
        {
            X = OriginalPosX = OriginalPosX1 = x;
            Y = OriginalPosY = OriginalPosY1 = y;
            Z = z;
            ClusterID = clusterID;
            ClusterIDF = clusterIDF;
        }

        /// <summary>
        /// Adds a force to the sum of this frame.
        /// </summary>
        public void AddForce(Vector2 f)
        {
            Force.X += f.X;
            Force.Y += f.Y;
        }

        /// <summary>
        /// Moves the shape once by the summed force, then resets it.
        /// </summary>
        public void ApplyForces()
        {
            X += Force.X;
            Y += Force.Y;
            Force = new Vector2(0, 0);
        }
    }
}
