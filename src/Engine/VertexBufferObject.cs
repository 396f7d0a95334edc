/*
 * Keeps 2D positions and texture coordinates in client arrays and copies them into GL array
 * buffers when asked. Draw then renders from the vertex buffer through the fixed-function vertex
 * array. Build must run before Draw so that vertexBuffer names a filled buffer.
 */
using System;
using System.Runtime.InteropServices;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

namespace Engine
{
    /// <summary>
    /// Two packed floats take 8 bytes, which matches the size-2 float pointer with stride 0 in
    /// Draw.
    /// </summary>
    struct Vertex
    {
        public float x, y;
    }

    struct TexCoord
    {
        public float u, v;
    }

    /// <summary>
    /// Vertices and texture coordinates kept in GL buffers. Build and BuildTex upload the arrays.
    /// </summary>
    class VertexBufferObject
    {
        public Vertex[] vertices;
        public TexCoord[] texcoords;
        /// <summary>
        /// Zero means no GL buffer yet, and Upload creates one on first use.
        /// </summary>
        int vertexBuffer, texcoordBuffer;

        public void Build()
        {
            Upload(ref vertexBuffer, vertices);
        }

        public void BuildTex()
        {
            Upload(ref texcoordBuffer, texcoords);
        }

        static void Upload<T>(ref int buffer, T[] data) where T : struct
        {
            if (buffer == 0)
                GL.GenBuffers(1, out buffer);
            GL.BindBuffer(BufferTarget.ArrayBuffer, buffer);
            // Reallocates the whole store on each call. For example, 100 vertices at 8 bytes give
            // 800 bytes. StreamDraw hints that the data is rewritten often.
            GL.BufferData(BufferTarget.ArrayBuffer, (IntPtr)(data.Length * Marshal.SizeOf(typeof(T))), data, BufferUsageHint.StreamDraw);
            // Unbinding keeps later client-memory array calls from reading from this buffer.
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        /// <summary>
        /// Draws the first count vertices.
        /// </summary>
        public void Draw(int count, BeginMode mode)
        {
            GL.EnableClientState(ArrayCap.VertexArray);
            GL.BindBuffer(BufferTarget.ArrayBuffer, vertexBuffer);
            // Offset zero is read relative to the bound buffer, not as a client pointer.
            GL.VertexPointer(2, VertexPointerType.Float, 0, IntPtr.Zero);
            GL.DrawArrays((PrimitiveType)mode, 0, count);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            // Restores the client state so that other draws are not affected.
            GL.DisableClientState(ArrayCap.VertexArray);
        }
    }
}
