using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using OpenTK.Graphics.OpenGL;

namespace OpenTkMoleView
{
    /// <summary>
    /// The background map picture (Map.png beside the program) drawn over the data square [-1,1]².
    /// </summary>
    public class Map
    {
        int TextureID;

        public Map()
        {
            using (Bitmap bmp = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Map.png")))
            {
                TextureID = LoadTexture(bmp);
            }
        }

        /// <summary>
        /// The pan and zoom are applied by the current shader (Shaders.SetPanAndZoom), so the
        /// quad is given in image coordinates.
        /// </summary>
        public void Draw(float zoom, float panX, float panY)
        {
            DrawTexture(TextureID, -1, -1, 2, 2);
        }

        public void Release()
        {
            GL.DeleteTexture(TextureID);
        }

        /// <summary>
        /// Uploads a picture into a new texture; row 0 of the picture is texture row 0.
        /// </summary>
        internal static int LoadTexture(Bitmap bmp)
        {
            int id = GL.GenTexture();
            GL.BindTexture(TextureTarget.Texture2D, id);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, bmp.Width, bmp.Height, 0,
                OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
            bmp.UnlockBits(data);
            GL.BindTexture(TextureTarget.Texture2D, 0);
            return id;
        }

        /// <summary>
        /// Draws a texture over the rectangle (x, y, w, h) of image coordinates, its row 0 at the top.
        /// </summary>
        internal static void DrawTexture(int textureID, float x, float y, float w, float h)
        {
            GL.Enable(EnableCap.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, textureID);
            GL.Color4(1f, 1f, 1f, 1f);
            GL.Begin(BeginMode.Quads);
            GL.TexCoord2(0f, 1f); GL.Vertex2(x, y);
            GL.TexCoord2(1f, 1f); GL.Vertex2(x + w, y);
            GL.TexCoord2(1f, 0f); GL.Vertex2(x + w, y + h);
            GL.TexCoord2(0f, 0f); GL.Vertex2(x, y + h);
            GL.End();
            GL.BindTexture(TextureTarget.Texture2D, 0);
            GL.Disable(EnableCap.Texture2D);
        }
    }
}
