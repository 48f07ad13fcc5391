/*
 * Checks the painted brush grid and its distance map through BrushDTFT's public calls, with no GL
 * window. Each test paints or erases discs, recomputes the map, and reads distances and closest
 * points in [0,1] coordinates with Y down.
 */
using System;
using System.Drawing;
using OpenTkMoleView;
using Xunit;

namespace MoleView.Tests
{
    public class BrushTests
    {
        [Fact]
        public void APaintedDiscHasDistancesInsideAndItsEdgeAsClosestPoint()
        {
            // On a 100x100 grid, each brush coordinate step of 0.01 is one cell.
            var brush = new BrushDTFT(100, 100);
            // Radius 0.2 on 100 cells is 20 cells, centred on cell (50, 50).
            brush.AddBrush(0.5f, 0.5f, 0.2f);
            brush.ComputeDistanceMap();

            // Inside the disc, the centre lies farther from the edge than a point 10 cells to its
            // right, so its distance must be larger.
            Assert.True(brush.GetDistanceMapValue(0.5f, 0.5f) > brush.GetDistanceMapValue(0.6f, 0.5f));
            Assert.True(brush.GetDistanceMapValue(0.6f, 0.5f) > 0);
            // Point 0.8 lies 30 cells from the centre, outside the 20-cell disc, so it is
            // unpainted.
            Assert.Equal(0f, brush.GetDistanceMapValue(0.8f, 0.5f));
            PointF edge = brush.GetClosestPoint(0.6f, 0.5f);
            // The disc edge in row 50 is about 20 cells right of centre. (70 + 0.5) / 100 gives
            // the 0.705 expected to two decimals, and (50 + 0.5) / 100 gives the Y of 0.505.
            Assert.Equal(0.705f, edge.X, 2);
            Assert.Equal(0.505f, edge.Y, 2);

            // Erasing a 10-cell disc at the centre turns the centre cell unpainted, so its
            // distance drops to 0.
            brush.RemoveBrush(0.5f, 0.5f, 0.1f);
            brush.ComputeDistanceMap();
            Assert.Equal(0f, brush.GetDistanceMapValue(0.5f, 0.5f));

            // ClearBrush resets the distance map as well, so reads return 0 without another
            // ComputeDistanceMap.
            brush.ClearBrush();
            Assert.Equal(0f, brush.GetDistanceMapValue(0.6f, 0.5f));
        }

        [Fact]
        public void ComputingWithNothingPaintedGivesNoDistance()
        {
            var brush = new BrushDTFT(20, 20);
            brush.AddBrush(0.5f, 0.5f, 0.2f);
            // The erasing radius of 0.3 covers the whole painted 0.2 disc, leaving no painted
            // cell, so ComputeDistanceMap takes its empty branch.
            brush.RemoveBrush(0.5f, 0.5f, 0.3f);
            brush.ComputeDistanceMap();
            Assert.Equal(0f, brush.GetDistanceMapValue(0.5f, 0.5f));
        }

        [Fact]
        public void BrushingALinePaintsAlongItsPoints()
        {
            var brush = new BrushDTFT(100, 100);
            // Brush converts [-1,1] Y-up points. (-0.5, 0.5) maps to (0.25, 0.25), (0.5, -0.5)
            // maps to (0.75, 0.75), and width 0.1 gives a radius of 0.05, or 5 cells.
            brush.Brush(new[] { new Shape(-0.5f, 0.5f, 0, 0), new Shape(0.5f, -0.5f, 0, 0) }, 0.1f);
            brush.ComputeDistanceMap();
            Assert.True(brush.GetDistanceMapValue(0.25f, 0.25f) > 0);
            Assert.True(brush.GetDistanceMapValue(0.75f, 0.75f) > 0);
            // Only the two points are painted, not the segment between them; (0.25, 0.75) lies
            // away from both.
            Assert.Equal(0f, brush.GetDistanceMapValue(0.25f, 0.75f));
        }
    }
}
