/*
 * Loads a bitmap and samples every downsampling-th pixel in both directions, turning each sample
 * into a Pixel with a centred position, RGB fractions and LCH values. After all pixels are read,
 * lightness and chroma are divided by their largest values. Each is then counted into a 256-bin
 * histogram, and every pixel records its own bin position and the bin's height relative to the
 * tallest bin.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using OpenTkMoleView.Images;

namespace OpenTkMoleView.Images
{
    public class ImageReader
    {
        public struct Pixel
        {
            public float X, Y, R, G, B, L, C, H;
            public float HistoLX, HistoLY, HistoHX, HistoHY;
            public System.Drawing.Color OriginColor;
        };
        /// <summary>
        /// Holds the samples in row-major order, top row first.
        /// </summary>
        public Pixel[] ImageData;

        private CultureInfo ci;
        /// <summary>
        /// downsampling must be at least 1; it is the step for both the row and column counters.
        /// </summary>
        public ImageReader(string fileName, int downsampling)
        {
            ci = CultureInfo.GetCultureInfo("en-US");

            Bitmap bitmap = (Bitmap)Bitmap.FromFile(fileName);

            List<Pixel> datList = new List<Pixel>();

            int i = 0, j = 0, c = 0;

            float lmax = 0.0f;
            float hmax = 0.0f;

            float wdh = (float)bitmap.Width / (float)bitmap.Height;
            while (i < bitmap.Height)
            {
                while (j < bitmap.Width)
                {
                    Color col = bitmap.GetPixel(j, i);
                    RGB rgb = new RGB(col.R, col.G, col.B);
                    XYZ xyz = ColorUtil.RGB_to_XYZ(col.R, col.G, col.B);
                    Lab lab = ColorUtil.XYZ_to_Lab(xyz);
                    LCH lch = ColorUtil.Lab_to_LCH(lab);

                    Pixel pix = new Pixel();
                    pix.OriginColor = col;
                    //Read in pixel and store it
                    pix.X = ((float)j / (float)bitmap.Width) - 0.5f;
                    // Equals 0.5 - i / Width, so rows are spaced by the image width like X and the
                    // aspect ratio is kept. In a 200 x 100 image, row 0 gives Y = 0.5 and row 99
                    // gives 0.005.
                    pix.Y = 1.0f - ((i) / ((float)bitmap.Height * wdh)) - 0.5f;
                    pix.R = (float)rgb.R / 255.0f;
                    pix.G = (float)rgb.G / 255.0f;
                    pix.B = (float)rgb.B / 255.0f;
                    
                    pix.L = (float)lch.L;
                    // The colour wheel takes C as its angle, the hue turned half a turn to face
                    // its R, G and B marks, and H, the chroma, as its radius.
                    pix.C = (float)(lch.H + System.Math.PI);
                    pix.H = (float)lch.C;

                    if (pix.H > hmax) hmax = pix.H;
                    if (pix.L > lmax) lmax = pix.L;
                    
                    j += downsampling;
                    c++;
                    datList.Add(pix);
                }
                j = 0;
                i += downsampling;
            }
            bitmap.Dispose();
            ImageData = datList.ToArray();

            int max = 255;
            int[] rhist = new int[max + 1];
            int[] ghist = new int[max + 1];
            Pixel tmp;
            int rm = 0, gm = 0, k = 0;
 
            for (int l = 0; l < ImageData.Length; l++)
            {

                // After dividing by the largest value seen, L and H lie in 0 to 1, so each bin
                // index (int)(v * 255) stays within 0 to 255. A largest value of 0 leaves them at 0.
                if (lmax > 0) ImageData[l].L /= lmax;
                if (hmax > 0) ImageData[l].H /= hmax;
                
                tmp = ImageData[l];
                k = (int)(tmp.L * max);
                rhist[k]++;
                // rm and gm track the tallest bin counts for lightness and chroma.
                if (rhist[k] > rm) rm = rhist[k];
                k = (int)(tmp.H * max);
                ghist[k]++;
                if (ghist[k] > gm) gm = ghist[k];
            }

            for (int l = 0; l < ImageData.Length; l++)
            {
                tmp = ImageData[l];
                k = (int)(tmp.L * max);
                // Bin height divided by the tallest bin, so the fullest bin gives 1; HistoLX is
                // the bin index scaled back to 0..1.
                ImageData[l].HistoLY = (float)rhist[k] / (float)rm;
                ImageData[l].HistoLX = ((float)k / (float)max);

                k = (int)(tmp.H * max);
                ImageData[l].HistoHY = (float)ghist[k] / (float)gm;
                ImageData[l].HistoHX = ((float)k / (float)max);
            }
        }
    }
}
