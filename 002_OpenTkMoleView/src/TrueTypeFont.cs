/*
 * Renders the printable ASCII glyphs of a font once into a white-on-transparent atlas texture. It
 * then draws strings as one textured quad per character. The constructor measures every glyph,
 * sizes equal cells from the widest one, paints each glyph into its cell and uploads the atlas
 * through Map.LoadTexture. drawString reads the same measured widths to pick each glyph's texture
 * rectangle and to advance the pen, so measuring and drawing stay consistent.
 */
using System.Drawing;
using System.Drawing.Text;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace OpenTkMoleView
{
    /// <summary>
    /// The printable ASCII glyphs of a font, rendered once into a texture and drawn as textured quads.
    /// </summary>
    public class TrueTypeFont
    {
        /// <summary>
        /// The 95 glyphs fill the atlas row by row, 16 per row, so glyph index i sits in column i %
        /// 16 and row i / 16.
        /// </summary>
        const int FirstChar = 32, LastChar = 126, Columns = 16;

        /// <summary>
        /// Tint passed to GL.Color3 for every glyph; because the atlas is painted white, this is
        /// the colour the text appears in.
        /// </summary>
        public Vector3 color = new Vector3(1, 1, 1);

        int TextureID;
        int CellWidth, CellHeight, AtlasWidth, AtlasHeight;
        /// <summary>
        /// Measured width in pixels of each glyph, indexed by character code minus FirstChar. It is
        /// used both to read the atlas and to advance the pen.
        /// </summary>
        float[] GlyphWidths = new float[LastChar - FirstChar + 1];

        public TrueTypeFont(Font font, bool antiAlias)
        {
            // GenericTypographic measures without the extra padding of the default format.
            // MeasureTrailingSpaces is needed so the space character, which is nothing but
            // trailing space, gets its real width instead of zero.
            StringFormat format = new StringFormat(StringFormat.GenericTypographic);
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            // A 1x1 bitmap only supplies a Graphics for measuring; nothing is drawn on it.
            using (Bitmap probe = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(probe))
            {
                for (int c = FirstChar; c <= LastChar; c++)
                    GlyphWidths[c - FirstChar] = g.MeasureString(((char)c).ToString(), font, PointF.Empty, format).Width;
            }
            CellHeight = font.Height;
            // Every cell is as wide as the widest glyph rounded up, plus one pixel. This leaves at
            // least one blank column between neighbouring glyphs, so the linear filtering of
            // LoadTexture at a glyph's right edge samples empty pixels.
            foreach (float w in GlyphWidths)
                CellWidth = System.Math.Max(CellWidth, (int)System.Math.Ceiling(w) + 1);
            AtlasWidth = CellWidth * Columns;
            // Row count is (126 - 32) / 16 + 1 = 94 / 16 + 1 = 6, enough for 95 glyphs at 16 per
            // row.
            AtlasHeight = CellHeight * ((LastChar - FirstChar) / Columns + 1);

            using (Bitmap atlas = new Bitmap(AtlasWidth, AtlasHeight))
            using (Graphics g = Graphics.FromImage(atlas))
            {
                // The cleared transparent background leaves alpha only where glyph pixels are
                // painted.
                g.Clear(Color.Transparent);
                // Without anti-aliasing, glyph pixels are either fully set or empty, grid-fitted
                // to whole pixels.
                g.TextRenderingHint = antiAlias ? TextRenderingHint.AntiAlias : TextRenderingHint.SingleBitPerPixelGridFit;
                for (int c = FirstChar; c <= LastChar; c++)
                {
                    int i = c - FirstChar;
                    // Each glyph is drawn at the top-left corner of its cell, with the same format
                    // used to measure it.
                    g.DrawString(((char)c).ToString(), font, Brushes.White, (i % Columns) * CellWidth, (i / Columns) * CellHeight, format);
                }
                // The atlas is uploaded while the bitmap is still alive; the texture keeps its own
                // copy after LoadTexture returns.
                TextureID = Map.LoadTexture(atlas);
            }
        }

        /// <summary>
        /// Draws the text at (x, y), one glyph pixel being scaleX × scaleY units. Alignment 0 starts
        /// the text at x, 2 centres it on x.
        /// </summary>
        public void drawString(float x, float y, string text, float scaleX, float scaleY, int alignment)
        {
            // Only alignment 2 moves the start; any other value leaves x as the left edge.
            if (alignment == 2)
            {
                float width = 0;
                foreach (char c in text)
                    width += GlyphWidths[GlyphIndex(c)];
                // Shifts left by half the scaled width. For example, two glyphs 7 and 9 pixels
                // wide at scaleX 0.01 give a width of 16 and move x by 0.08.
                x -= width * scaleX / 2;
            }

            GL.Enable(EnableCap.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, TextureID);
            // Set before Begin, so every quad in this call is tinted the same colour.
            GL.Color3(color.X, color.Y, color.Z);
            GL.Begin(BeginMode.Quads);
            foreach (char c in text)
            {
                int i = GlyphIndex(c);
                float w = GlyphWidths[i];
                // Texture coordinates of the glyph's cell corner, as fractions of the atlas size.
                // Row 0 of the atlas is texture row 0, so v0 is the cell's top edge.
                float u0 = (float)((i % Columns) * CellWidth) / AtlasWidth;
                float v0 = (float)((i / Columns) * CellHeight) / AtlasHeight;
                // Only the measured width is read, not the whole cell, so the padding column is
                // never drawn.
                float u1 = u0 + w / AtlasWidth;
                float v1 = v0 + (float)CellHeight / AtlasHeight;
                // The cell's top row goes to y and its bottom row to y + CellHeight * scaleY. The
                // sign of scaleY therefore decides which way the glyph faces on screen.
                GL.TexCoord2(u0, v0); GL.Vertex2(x, y);
                GL.TexCoord2(u1, v0); GL.Vertex2(x + w * scaleX, y);
                GL.TexCoord2(u1, v1); GL.Vertex2(x + w * scaleX, y + CellHeight * scaleY);
                GL.TexCoord2(u0, v1); GL.Vertex2(x, y + CellHeight * scaleY);
                // The pen advances by the same scaled width the centring step summed, so a centred
                // string ends where the calculation expects.
                x += w * scaleX;
            }
            GL.End();
            // Unbinding and disabling texturing afterwards keeps later untextured drawing from
            // sampling the atlas.
            GL.BindTexture(TextureTarget.Texture2D, 0);
            GL.Disable(EnableCap.Texture2D);
        }

        /// <summary>
        /// Characters outside printable ASCII are drawn as '?'.
        /// </summary>
        static int GlyphIndex(char c)
        {
            // Any code outside 32..126 maps to '?' (63), which is index 31. For example, '\n' (10)
            // and 'é' (233) both give 31.
            return (c < FirstChar || c > LastChar ? '?' : c) - FirstChar;
        }
    }
}
