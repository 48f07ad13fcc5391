/*
 * Checks the colour conversions of ColorUtil: RGB to XYZ to Lab and back, Lab to LCH and back, the
 * CIEDE2000 difference, and RGB to HSL and back. Expected values are given with xUnit's precision
 * argument, which compares both numbers after rounding them to that many decimal places.
 */
using System.Drawing;
using OpenTkMoleView.Images;
using Xunit;

namespace MoleView.Tests
{
    public class ColorUtilTests
    {
        [Fact]
        public void RgbToLabAndBack()
        {
            // White must come out at L 100 with a and b near 0, the neutral axis.
            Lab white = ColorUtil.XYZ_to_Lab(ColorUtil.RGB_to_XYZ(255, 255, 255));
            Assert.Equal(100, white.L, 2);
            Assert.Equal(0, white.a, 1);
            Assert.Equal(0, white.b, 1);

            Lab red = ColorUtil.XYZ_to_Lab(ColorUtil.RGB_to_XYZ(255, 0, 0));
            // Expected Lab values of pure red, checked to one decimal.
            Assert.Equal(53.24, red.L, 1);
            Assert.Equal(80.09, red.a, 1);
            Assert.Equal(67.20, red.b, 1);

            // The round trip must return exactly 255, 0, 0, so the inverse conversions have to
            // undo the forward ones within rounding.
            RGB back = ColorUtil.XYZ_to_RGB(ColorUtil.Lab_to_XYZ(red));
            Assert.Equal(255, back.R);
            Assert.Equal(0, back.G);
            Assert.Equal(0, back.B);

            // A near-black grey of 2 must also survive the round trip exactly, where a small error
            // is a large fraction of the value.
            Lab dark = ColorUtil.XYZ_to_Lab(ColorUtil.RGB_to_XYZ(2, 2, 2));
            RGB darkBack = ColorUtil.XYZ_to_RGB(ColorUtil.Lab_to_XYZ(dark));
            Assert.Equal(2, darkBack.R);
        }

        [Fact]
        public void LchAndDeltaE2000MatchKnownValues()
        {
            var lab1 = new Lab { L = 50, a = 2.6772, b = -79.7751 };
            var lab2 = new Lab { L = 50, a = 0, b = -82.7485 };
            // For two blues of equal lightness, the difference must be 2.0425 to three decimals,
            // and the difference of a colour with itself must be 0.
            Assert.Equal(2.0425, ColorUtil.deltaE2000(lab1, lab2), 3);
            Assert.Equal(0, ColorUtil.deltaE2000(lab1, lab1), 6);
            // Hues either side of 0 degrees.
            Assert.Equal(4.3065, ColorUtil.deltaE2000(new Lab { L = 50, a = 2.5, b = 0 }, new Lab { L = 50, a = 0, b = -2.5 }), 3);

            // C is the chroma, H the hue angle in 0..2 pi; LCH_to_Lab turns them back.
            LCH lch = ColorUtil.Lab_to_LCH(new Lab { L = 50, a = 0, b = -2 });
            Assert.Equal(50, lch.L);
            Assert.Equal(2, lch.C, 6);
            // With a = 0 and b = -2, the angle atan2(-2, 0) is -π/2. Mapping it into 0..2π gives
            // 3π/2.
            Assert.Equal(3 * System.Math.PI / 2, lch.H, 6);
            Lab back = ColorUtil.LCH_to_Lab(lch);
            Assert.Equal(0, back.a, 6);
            Assert.Equal(-2, back.b, 6);
        }

        [Fact]
        public void HslConversions()
        {
            HSL red = ColorUtil.RGB_to_HSL(Color.FromArgb(255, 0, 0));
            // H is a fraction of a full turn: red is 0 and blue is 2/3, that is 240 degrees.
            Assert.Equal(0, red.H, 5);
            Assert.Equal(1, red.S, 5);
            Assert.Equal(0.5, red.L, 5);

            HSL blue = ColorUtil.RGB_to_HSL(Color.FromArgb(0, 0, 255));
            // Blue must convert back to exactly the same ARGB value.
            Assert.Equal(2.0 / 3.0, blue.H, 5);
            Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), ColorUtil.HSL_to_RGB(blue).ToArgb());

            var grey = new HSL { H = 0.3, S = 0, L = 0.5 };
            // With saturation 0 the hue has no effect, and L 0.5 must give the grey 127, not 128.
            Assert.Equal(Color.FromArgb(127, 127, 127).ToArgb(), ColorUtil.HSL_to_RGB(grey).ToArgb());
            // Setting L above 1 must read back as 1, so the test requires the L setter to clamp.
            grey.L = 1.5;
            Assert.Equal(1, grey.L);
        }
    }
}
