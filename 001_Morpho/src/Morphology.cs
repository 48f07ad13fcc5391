/*
 * Computes per-pixel distance and feature values for a flat float image through a native library,
 * then answers queries about single pixels. ComputeDTFT must run first. It pins the image, calls
 * the native transform and copies both result buffers into managed arrays. It then reads three
 * parallel band arrays and records the largest distance. GetDistance scales a pixel's distance by
 * that maximum, and GetClosestPoint maps a pixel's feature value to band coordinates. The static
 * bitmap helpers work on their own: GetDistanceMap builds an integer map by repeated erosion, and
 * DistanceMapToBitmap renders it in grey.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;



namespace Morpho
{
    public class Morphology
    {
        /// <summary>
        /// Row-major dimensions: every lookup uses index = X + Y * ImageWidth, and the native
        /// transform receives them to read the flat array.
        /// </summary>
        public int ImageHeight;
        public int ImageWidth;
        #region Distance Feature transform

        [DllImport("DistanceFeatureTransform.dll")]
        static extern int test();

        [DllImport("DistanceFeatureTransform.dll",CallingConvention = CallingConvention.Cdecl)]
        static extern float test1(float f);


        /// <summary>
        /// Returns two native buffers; the caller reads img.Length floats from each.
        /// </summary>
        [DllImport("DistanceFeatureTransform.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void ComputeFTD(IntPtr img, out IntPtr tabFT,out IntPtr tabDT, int width, int height);


        /// <summary>
        /// Entry count for the three arrays filled by GetBand; it sizes their managed copies.
        /// </summary>
        [DllImport("DistanceFeatureTransform.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int GetBandLenght();

        [DllImport("DistanceFeatureTransform.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void GetBand(out IntPtr xBand, out IntPtr yBand, out IntPtr indexBand);

        #endregion
        #region Variables
        /// <summary>
        /// Per-pixel feature values, matched against indexBand entries; null until ComputeDTFT runs
        /// or after Clear.
        /// </summary>
        float[] tabFT;
        float[] tabDT;
        /// <summary>
        /// Largest value in tabDT and the divisor in GetDistance.
        /// </summary>
        float MaxDist;

        /// <summary>
        /// Parallel arrays: entry i pairs the point (xBand[i], yBand[i]) with the feature value
        /// indexBand[i].
        /// </summary>
        float[] xBand;
        float[] yBand;
        float[] indexBand;
        float[] Img;

        #endregion
        #region Fonctions
        /// <summary>
        /// Only stores the sizes; no arrays exist until ComputeDTFT.
        /// </summary>
        public Morphology(int widht, int height)
        {
            ImageHeight = height;
            ImageWidth = widht;
        }
        private void ComputeFTD(float[] img)
        {
            IntPtr O1, O2;
            // Pinning stops the collector from moving the array while the native call reads it;
            // the handle is freed right after, so the address is valid only during the call.
            GCHandle pinnedArray = GCHandle.Alloc(img, GCHandleType.Pinned);
            IntPtr pointer = Marshal.UnsafeAddrOfPinnedArrayElement(img, 0);
            ComputeFTD(pointer, out O1, out O2, ImageWidth, ImageHeight);
            pinnedArray.Free();
            // Sized from img.Length, so img should hold ImageWidth * ImageHeight values.
            tabFT = new float[img.Length];
            tabDT = new float[img.Length];
            Marshal.Copy(O1, tabFT, 0, img.Length);
            Marshal.Copy(O2, tabDT, 0, img.Length);

        }
        private void GetManaegedBand(out float[] xBand, out float[] yBand, out float[] indexBand)
        {

            IntPtr O1, O2, O3;
            int size;
            size = GetBandLenght();
            GetBand(out O1, out O2, out O3);
            xBand = new float[size];
            yBand = new float[size];
            indexBand = new float[size];
            Marshal.Copy(O1, xBand, 0, size);
            Marshal.Copy(O2, yBand, 0, size);
            Marshal.Copy(O3, indexBand, 0, size);
        }

        public void ComputeDTFT(float[] img)
        {
            this.Img = img;
            ComputeFTD(img);
            int size;
            size= GetBandLenght();

            GetManaegedBand(out xBand, out yBand, out indexBand);
      
            // Enumerable.Max throws on an empty array.
            MaxDist = tabDT.Max();
        }
        public float GetDistance(Point p)
        {
           
            // Points outside the image, or queries before a transform, give 0. For example, width
            // 4 and point (1,2) read index 9.
            if (tabDT == null || p.Y<0 || p.X<0|| p.Y >= ImageHeight || p.X>= ImageWidth)
                {
                return 0;
            }
            int index = p.X + p.Y * ImageWidth;
            return tabDT[index]/MaxDist;
        }
        public Point GetClosestPoint(Point p)
        {


            // These guards return the origin, which is also a possible real answer.
            if (tabFT == null || p.Y < 0 || p.X < 0 || p.Y >= ImageHeight || p.X >= ImageWidth || xBand.Length == 0)
            {
                 
                return new Point(0, 0);
            }
            int index = p.X + p.Y * ImageWidth;
            if (index < 0)
                {
                return new Point(0, 0);
            }

            if (index > tabFT.Length)
            {
                return new Point(0, 0);
            }
                
           
                // A linear search finds the first band entry equal to the pixel's feature value.
                // If nothing matches, cpt stays 0 and the first band point is returned.
                float closestPoint = tabFT[index];
                int cpt = 0;
                for (int i = 0; i < indexBand.Length; i++)
                    {
                        if (indexBand[i] == closestPoint)
                            {
                                 cpt = i;
                                break;
                            }
                    }
          
            // The float coordinates are truncated toward zero.
            return new Point((int)xBand[cpt], (int)yBand[cpt]);
        }
        /// <summary>
        /// Transform DT map to a bitmap
        /// </summary>
        public static Bitmap DistanceMapToBitmap(int[,] DistanceMap, int MaxDistance)
        {
            // The map is indexed [y, x], so dimension 1 gives the width.
            Bitmap bmp = new Bitmap(DistanceMap.GetLength(1), DistanceMap.GetLength(0), PixelFormat.Format24bppRgb);
            BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height),ImageLockMode.WriteOnly , PixelFormat.Format24bppRgb);

            unsafe
            {
                byte* p = (byte*)(void*)bmpData.Scan0;

                for (int y=0;y<DistanceMap.GetLength(0) ;y++)
                {
                    for (int x = 0; x < DistanceMap.GetLength(1); x++)
                    {
                        // Values are scaled linearly: 5 with a maximum of 10 gives 127.5, stored
                        // as 127 in all three channels.
                        p[0] = p[1] = p[2] = (byte)(((double)(DistanceMap[y, x]) / MaxDistance) * 255);

                        p = p + 3;
                    }
                    // Skip the row padding.
                    p += bmpData.Stride - bmp.Width * 3;
                }
            }
            bmp.UnlockBits(bmpData);
            return bmp;
        }

        /// <summary>
        /// /Compute DT map by successive erosions (very slow);
        /// </summary>
        public static void GetDistanceMap(Bitmap bmp, out int[,] DistanceMap, out int MaxDistance)
        {
            DistanceMap = new int[bmp.Height, bmp.Width];
            // A cross-shaped element uses only the four direct neighbours, so distances grow in
            // city-block steps.
            byte[,] Morph = new byte[3, 3] { { 0, 1, 0 }, { 1, 1, 1 }, { 0, 1, 0 } };
            // It is incremented before the first pass, so the first eroded ring is recorded as 2.
            int distance = 1;
            bool change = false;
            // Work on a copy, so the caller's picture is not eroded.
            bmp = (Bitmap)bmp.Clone();
            // The eroded result is written into this second copy, so every window in a pass reads
            // the previous pass's values.
            Bitmap erode = (Bitmap)bmp.Clone();
            BitmapData erodeData = erode.LockBits(new Rectangle(0, 0, erode.Width, erode.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte[,] structElem = Morph;

            unsafe
            {
                do
                {
                    distance++;
                    change = false;
                    
                    byte* p = (byte*)(void*)bmpData.Scan0;
                    byte* erod = (byte*)(void*)erodeData.Scan0;
                    // Starts at pixel (1,1). Border pixels are never processed and keep 0 in the
                    // map.
                    p = p + bmpData.Stride + 3;
                    erod = erod + bmpData.Stride + 3;
                    int nOffset = bmpData.Stride - bmp.Width * 3;

                    for (int y = 1; y < bmpData.Height - 1; ++y)
                    {
                        for (int x = 1; x < bmpData.Width - 1; ++x)
                        {
                            byte* pImage = p - bmpData.Stride - 3;
                            byte min = 255;
                            for (int ys = 0; ys < 3; ++ys)
                            {
                                for (int xs = 0; xs < 3; ++xs)
                                {
                                    // Only the first byte of each pixel is read when taking the
                                    // minimum under the element.
                                    if (min > pImage[bmpData.Stride * ys + xs * 3] && structElem[ys, xs] != 0)
                                        min = pImage[bmpData.Stride * ys + xs * 3];
                                }
                            }


                            // The neighbourhood holds a zero while this pixel is still nonzero, so
                            // the pixel vanishes in this pass and gets the current distance.
                            if (min == 0 && erod[0] != 0)
                            {
                                change = true;
                                DistanceMap[y, x] = distance;
                            }
                            // erosion
                            erod[0] = erod[1] = erod[2] = min;
                            p += 3;
                            erod = erod + 3;
                        }
                        // Skips the row padding plus the last pixel of this row and the first
                        // pixel of the next.
                        p += nOffset + 2 * 3;
                        erod = erod + nOffset + 2 * 3;
                    }
                    // Copies the eroded image back so the next pass erodes this result.
                    byte* pori = (byte*)(void*)erodeData.Scan0;
                    byte* pA = (byte*)(void*)bmpData.Scan0;
                    for (int y = 0; y < bmpData.Height; ++y)
                    {
                        for (int x = 0; x < bmpData.Width; ++x)
                        {
                            pA[0] = pori[0];
                            pA[1] = pori[1];
                            pA[2] = pori[2];
                            pori = pori + 3;
                            pA += 3;
                        }
                        pori += nOffset;
                        pA += nOffset;
                    }
                }
                while (change);

                // The last pass changed nothing, so this is one more than the largest stored
                // value. If the first pass changes nothing, it is 2 and the map stays all zero.
                MaxDistance = distance;
                bmp.UnlockBits(bmpData);
                erode.UnlockBits(erodeData);
                // Only the copies are disposed; the caller's bitmap is left intact.
                bmp.Dispose();
                erode.Dispose();
            }



        }

        /// <summary>
        /// Get TDF
        /// </summary>
        public float[] GetFeatures()
        {
            // Returns the field itself, so changes made by the caller show up in later queries.
            return tabFT;
        }
        /// <summary>
        /// Get Distance Map
        /// </summary>
        public float[] GetDistances()
        {
            return tabDT;
        }

        public void Clear()
        {
            // After this, queries return 0 or the origin; MaxDist and the dimensions are kept.
            tabFT = null;
            tabDT = null;
            xBand = null;
            yBand = null;
            indexBand = null;
            Img = null;
        }
        #endregion





    }
}
