using System.Drawing;

namespace OpenTkMoleView.Images
{
    public class ColorScaleGenerator
    {
        /// <summary>
        /// count colours whose hue goes from blue at index 0 through cyan, green and yellow to red
        /// at the last one.
        /// </summary>
        public static Color[] GetRainbowColorScale(int count, int alpha)
        {
            Color[] scale = new Color[count];
            for (int i = 0; i < count; i++)
            {
                HSL hsl = new HSL();
                hsl.H = 2.0 / 3.0 * (1 - (double)i / (count - 1));
                hsl.S = 1;
                hsl.L = 0.5;
                scale[i] = Color.FromArgb(alpha, ColorUtil.HSL_to_RGB(hsl));
            }
            return scale;
        }
    }
}
