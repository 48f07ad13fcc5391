using System;
using System.Drawing;
using Morpho;
using OpenTK.Graphics.OpenGL;

namespace OpenTkMoleView
{
    /// <summary>
    /// A painted brush grid and the distance and feature transform of its painted region.
    /// Positions are in [0,1] with Y down.
    /// </summary>
    public class BrushDTFT
    {
        int Width, Height;
        float[] Grid;
        Morphology TheMorphology;
        int TextureID = -1;
        bool TextureDirty = true;

        public BrushDTFT(int width, int height)
        {
            Width = width;
            Height = height;
            Grid = new float[Width * Height];
            TheMorphology = new Morphology(Width, Height);
        }

        public void AddBrush(float x, float y, float radius)
        {
            Paint(x, y, radius, 1);
        }

        public void RemoveBrush(float x, float y, float radius)
        {
            Paint(x, y, radius, 0);
        }

        /// <summary>
        /// Paints along every point of a line, whose X and Y are in [-1,1] with Y up.
        /// </summary>
        public void Brush(Shape[] line, float width)
        {
            foreach (Shape s in line)
                AddBrush((s.X + 1) / 2, 1 - (s.Y + 1) / 2, width / 2);
        }

        public void ClearBrush()
        {
            Array.Clear(Grid, 0, Grid.Length);
            TheMorphology.Clear();
            TextureDirty = true;
        }

        public void ComputeDistanceMap()
        {
            // With nothing painted the largest distance is 0, which GetDistance would divide by.
            if (Array.IndexOf(Grid, 1f) < 0)
                TheMorphology.Clear();
            else
                TheMorphology.ComputeDTFT(Grid);
        }

        /// <summary>
        /// 0 outside the painted region, above 0 inside it.
        /// </summary>
        public float GetDistanceMapValue(float x, float y)
        {
            return TheMorphology.GetDistance(ToCell(x, y));
        }

        /// <summary>
        /// The nearest unpainted cell, in [0,1] with Y down.
        /// </summary>
        public PointF GetClosestPoint(float x, float y)
        {
            Point p = TheMorphology.GetClosestPoint(ToCell(x, y));
            return new PointF((p.X + 0.5f) / Width, (p.Y + 0.5f) / Height);
        }

        /// <summary>
        /// Draws the painted region as a translucent overlay over the rectangle (x, y, w, h) of
        /// image coordinates, grid row 0 at the top.
        /// </summary>
        public void Draw(float x, float y, float w, float h)
        {
            if (TextureID < 0)
                TextureID = GL.GenTexture();
            if (TextureDirty)
            {
                byte[] pixels = new byte[Grid.Length * 4];
                for (int i = 0; i < Grid.Length; i++)
                    pixels[i * 4] = pixels[i * 4 + 1] = pixels[i * 4 + 2] = pixels[i * 4 + 3] = (byte)(Grid[i] * 100);
                GL.BindTexture(TextureTarget.Texture2D, TextureID);
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Nearest);
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Nearest);
                GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, Width, Height, 0,
                    OpenTK.Graphics.OpenGL.PixelFormat.Rgba, PixelType.UnsignedByte, pixels);
                TextureDirty = false;
            }
            Map.DrawTexture(TextureID, x, y, w, h);
        }

        Point ToCell(float x, float y)
        {
            return new Point((int)Math.Floor(x * Width), (int)Math.Floor(y * Height));
        }

        void Paint(float x, float y, float radius, float value)
        {
            Point c = ToCell(x, y);
            int rx = (int)(radius * Width), ry = (int)(radius * Height);
            for (int j = Math.Max(c.Y - ry, 0); j <= Math.Min(c.Y + ry, Height - 1); j++)
                for (int i = Math.Max(c.X - rx, 0); i <= Math.Min(c.X + rx, Width - 1); i++)
                {
                    float dx = (i - c.X) / (radius * Width), dy = (j - c.Y) / (radius * Height);
                    if (dx * dx + dy * dy <= 1)
                        Grid[i + j * Width] = value;
                }
            TextureDirty = true;
        }
    }
}
