/*
 * Checks Morphology's distance and feature transform and its erosion distance map against small
 * grids worked out by hand. Features hold the flat index y × width + x of the nearest zero cell.
 * The erosion map is indexed by row, then column. DistanceMapToBitmap scales that map to grey
 * levels.
 */
using System;
using System.Drawing;
using System.Linq;
using Morpho;
using Xunit;

namespace MoleView.Tests
{
    public class MorphoTests
    {
        [Fact]
        public void DistanceAndFeatureTransformOfAKnownGrid()
        {
            // Non-zero cells are inside; the zero cells are the left column.
            var m = new Morphology(5, 4);
            m.ComputeDTFT(new float[]
            {
                0, 1, 1, 1, 1,
                0, 1, 1, 1, 1,
                0, 1, 1, 1, 1,
                0, 1, 1, 1, 1,
            });
            // In each row the nearest zero is in column 0, so the distance equals x.
            Assert.Equal(new float[] { 0, 1, 2, 3, 4 }, m.GetDistances().Take(5));
            // Cell (3, 2) has flat index 13, and its nearest zero (0, 2) has flat index 2 × 5 + 0
            // = 10.
            Assert.Equal(10f, m.GetFeatures()[2 * 5 + 3]);
            // GetDistance gives 0.75 here, where the raw distance of this cell is 3.
            Assert.Equal(0.75f, m.GetDistance(new Point(3, 2)));
            Assert.Equal(new Point(0, 2), m.GetClosestPoint(new Point(3, 2)));
            // Column 5 lies past the 5-wide grid, and it reads as 0.
            Assert.Equal(0f, m.GetDistance(new Point(5, 0)));

            // After Clear, any lookup reads 0 and (0, 0).
            m.Clear();
            Assert.Equal(0f, m.GetDistance(new Point(3, 2)));
            Assert.Equal(new Point(0, 0), m.GetClosestPoint(new Point(3, 2)));
        }

        [Fact]
        public void DistancesAreEuclideanToTheNearestZeroCell()
        {
            float[] img = Enumerable.Repeat(1f, 6 * 5).ToArray();
            img[0] = 0;             // (0, 0)
            img[4 * 6 + 5] = 0;     // (5, 4)
            var m = new Morphology(6, 5);
            m.ComputeDTFT(img);
            float[] dt = m.GetDistances(), ft = m.GetFeatures();
            // Cell (2, 2) is √8 from (0, 0) but √13 from (5, 4), so its feature is index 0.
            Assert.Equal((float)Math.Sqrt(2 * 2 + 2 * 2), dt[2 * 6 + 2], 5);
            Assert.Equal(0f, ft[2 * 6 + 2]);
            Assert.Equal((float)Math.Sqrt(1 + 1), dt[3 * 6 + 4], 5);
            // Cell (4, 3) is √2 from (5, 4), index 4 × 6 + 5 = 29, against 5 from (0, 0).
            Assert.Equal(29f, ft[3 * 6 + 4]);
            Assert.Equal(new Point(5, 4), m.GetClosestPoint(new Point(4, 3)));
        }

        [Fact]
        public void ErosionDistanceMapOfANonSquarePicture()
        {
            // 9 x 6 (rows padded to 28 bytes): a white block inside a black border.
            var bmp = new Bitmap(9, 6);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Black);
                g.FillRectangle(Brushes.White, 1, 1, 7, 4);
            }
            int[,] map;
            int max;
            Morphology.GetDistanceMap(bmp, out map, out max);
            // The source bitmap keeps its colours.
            Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(4, 2).ToArgb());
            Assert.Equal(6, map.GetLength(0));
            Assert.Equal(9, map.GetLength(1));
            // Row 1 borders the black edge, row 2 is deepest, and column 8 is border.
            Assert.Equal(2, map[1, 4]);
            Assert.Equal(3, map[2, 4]);
            Assert.Equal(2, map[2, 7]);
            Assert.Equal(0, map[2, 8]);
            Assert.Equal(4, max);

            Bitmap grey = Morphology.DistanceMapToBitmap(map, max);
            Assert.Equal(new Size(9, 6), grey.Size);
            // Grey levels behave as value × 255 / max, truncated. Row 3 mirrors row 2, so 3 × 255
            // / 4 = 191.25 gives 191, and 2 × 255 / 4 = 127.5 gives 127.
            Assert.Equal(191, grey.GetPixel(4, 3).R);
            Assert.Equal(127, grey.GetPixel(7, 3).G);
            Assert.Equal(0, grey.GetPixel(8, 3).B);
        }
    }
}
