/*
 * Keeps coloured 2D vertices in one GL buffer and a fixed index list in another. The constructor
 * uploads the indices once. UpdateVBO replaces all vertex data before each draw, and DrawVBO draws
 * the same vertices as quads, points or line segments depending on the form's display mode and
 * drawing style. Release frees both buffers.
 */
using System;
using System.Runtime.InteropServices;
using OpenTK.Graphics.OpenGL;

namespace OpenTkMoleView
{
    /// <summary>
    /// A vertex buffer of coloured 2D vertices and the element buffer that joins them.
    /// </summary>
    public class VBO
    {
        /// <summary>
        /// Laid out as GL's interleaved C4ubV2f format: 4 colour bytes, then 2 floats.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct VertexC4ubV2f
        {
            /// <summary>
            /// Colour comes first as four bytes and position second as two floats, matching the
            /// C4ubV2f interleaved format. That gives a 12-byte stride with no padding.
            /// </summary>
            public byte R, G, B, A;
            /// <summary>
            /// This is the program's own two-float Vector2 struct, so the position takes 8 bytes.
            /// </summary>
            public Vector2 Position;
        }

        /// <summary>
        /// Holds the per-frame vertex data.
        /// </summary>
        int VertexBufferID;
        int ElementBufferID;
        /// <summary>
        /// Number of indices uploaded in the constructor; the quad and line draws read exactly this
        /// many.
        /// </summary>
        int IndexCount;
        /// <summary>
        /// Vertex count of the last UpdateVBO call, used when points are drawn straight from the
        /// vertex array.
        /// </summary>
        int VertexCount;

        /// <summary>
        /// Indices refer to positions in the vertex arrays passed later to UpdateVBO, so those
        /// arrays must be long enough to cover the largest index.
        /// </summary>
        public VBO(uint[] indices)
        {
            IndexCount = indices.Length;
            GL.GenBuffers(1, out VertexBufferID);
            GL.GenBuffers(1, out ElementBufferID);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, ElementBufferID);
            // The element buffer is filled once with StaticDraw and then unbound, so later element
            // draws must bind it again.
            GL.BufferData(BufferTarget.ElementArrayBuffer, (IntPtr)(indices.Length * sizeof(uint)), indices, BufferUsageHint.StaticDraw);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
        }

        /// <summary>
        /// Uploads the whole vertex array; it changes every frame.
        /// </summary>
        public void UpdateVBO(VertexC4ubV2f[] data)
        {
            // Recorded so the point draw covers exactly the uploaded vertices.
            VertexCount = data.Length;
            GL.BindBuffer(BufferTarget.ArrayBuffer, VertexBufferID);
            // BufferData reallocates the whole buffer on every call. Its size is data.Length * 12
            // bytes, for example 1200 bytes for 100 vertices.
            GL.BufferData(BufferTarget.ArrayBuffer, (IntPtr)(data.Length * Marshal.SizeOf(typeof(VertexC4ubV2f))), data, BufferUsageHint.StreamDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        /// <summary>
        /// Must be called after UpdateVBO has uploaded vertices, with a GL context current.
        /// </summary>
        public void DrawVBO(FormOpenTk.DisplayModes mode, FormOpenTk.DrawingStyle style)
        {
            GL.BindBuffer(BufferTarget.ArrayBuffer, VertexBufferID);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, ElementBufferID);
            // With the array buffer bound, the pointer IntPtr.Zero is an offset into that buffer.
            // This call also enables the colour and vertex client arrays.
            GL.InterleavedArrays(InterleavedArrayFormat.C4ubV2f, 0, IntPtr.Zero);

            // The Squares style is checked first, so it draws quads from every four indices
            // whatever the display mode.
            if (style == FormOpenTk.DrawingStyle.Squares)
                GL.DrawElements(BeginMode.Quads, IndexCount, DrawElementsType.UnsignedInt, IntPtr.Zero);
            else if (mode == FormOpenTk.DisplayModes.Points || style == FormOpenTk.DrawingStyle.image || style == FormOpenTk.DrawingStyle.DataCube)
            {
                // Points mode and the image and DataCube styles ignore the indices and draw each
                // vertex as a 2-pixel point.
                GL.PointSize(2);
                GL.DrawArrays(BeginMode.Points, 0, VertexCount);
            }
            else
                GL.DrawElements(BeginMode.Lines, IndexCount, DrawElementsType.UnsignedInt, IntPtr.Zero);

            // Turns off the client arrays that InterleavedArrays enabled, so later immediate-mode
            // drawing is not fed from this buffer.
            GL.DisableClientState(ArrayCap.ColorArray);
            GL.DisableClientState(ArrayCap.VertexArray);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        /// <summary>
        /// Deletes both GL buffers; the object cannot be drawn afterwards.
        /// </summary>
        public void Release()
        {
            GL.DeleteBuffers(1, ref VertexBufferID);
            GL.DeleteBuffers(1, ref ElementBufferID);
        }
    }
}
