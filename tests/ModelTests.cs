/*
 * Checks the moving-shape model and the colour scale against known numbers. A spring loop like the
 * magnifier's must pull a displaced Shape back to its original position, and a zero-length pull
 * must not produce NaN. Forces must add up and be used by one ApplyForces call only. The rainbow
 * scale must run from blue through green to red.
 */
using System.Drawing;
using OpenTkMoleView;
using OpenTkMoleView.Images;
using Xunit;

namespace MoleView.Tests
{
    public class ModelTests
    {
        [Fact]
        public void ASpringBackHomeConvergesAndAShapeAtHomeStaysPut()
        {
            var s = new Shape(0.2f, 0.3f, 0.5f, 1);
            s.X = 0.6f;
            for (int i = 0; i < 200; i++)
            {
                // The spring of FormOpenTk.DoMouseMagnifier.
                var toHome = new Vector2(new PointF(s.X, s.Y), new PointF(s.OriginalPosX, s.OriginalPosY));
                // Normalize returns the length it divided out, so the force is a tenth of the gap.
                // The 0.4 offset in X should then shrink by 0.9 each pass, to about 0.4 × 0.9^200,
                // far inside four decimals.
                float dist = toHome.Normalize();
                s.AddForce(Vector2.Multiply(toHome, 0.1f * dist));
                s.ApplyForces();
            }
            Assert.Equal(0.2f, s.X, 4);
            Assert.Equal(0.3f, s.Y, 4);

            // A zero-length vector reports length 0, and applying it must leave X a number rather
            // than NaN.
            var atHome = new Vector2(new PointF(s.X, s.Y), new PointF(s.X, s.Y));
            Assert.Equal(0f, atHome.Normalize());
            s.AddForce(Vector2.Multiply(atHome, 0.1f));
            s.ApplyForces();
            Assert.False(float.IsNaN(s.X));
        }

        [Fact]
        public void ForcesAddUpAndApplyOnce()
        {
            var s = new Shape(0, 0, 0, 0);
            s.AddForce(new Vector2(0.1f, 0));
            s.AddForce(new Vector2(0, 0.2f));
            s.ApplyForces();
            // The second call must add nothing, or X and Y would come out doubled.
            s.ApplyForces();
            Assert.Equal(0.1f, s.X, 5);
            Assert.Equal(0.2f, s.Y, 5);
        }

        [Fact]
        public void RainbowGoesFromBlueToRed()
        {
            Color[] scale = ColorScaleGenerator.GetRainbowColorScale(300, 100);
            Assert.Equal(300, scale.Length);
            // ToArgb is compared because Color equality also compares names, not just channels.
            Assert.Equal(Color.FromArgb(100, 0, 0, 255).ToArgb(), scale[0].ToArgb());
            Assert.Equal(Color.FromArgb(100, 255, 0, 0).ToArgb(), scale[299].ToArgb());
            Color middle = scale[150];
            Assert.True(middle.G > middle.R && middle.G > middle.B);
        }
    }
}
