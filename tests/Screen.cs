using System;
using System.Drawing;
using System.Linq;
using FastIntroFramework;
using OpenTK.Graphics.OpenGL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FastIntro.Tests
{
    /// <summary>
    /// One Demo for all tests, loaded and sized by the program's own OnLoad and OnResize, and
    /// reads of what a frame leaves in the back buffer.
    /// </summary>
    class LoadedDemo : Demo
    {
        public static readonly LoadedDemo Instance = new LoadedDemo();

        LoadedDemo()
        {
            OnLoad(EventArgs.Empty);
            OnResize(EventArgs.Empty);
        }

        public static T Scene<T>() where T : Scene
        {
            return Instance.Timeline.Scenelist.OfType<T>().First();
        }

        /// <summary>
        /// Draws one frame of the scene as Demo.OnRenderFrame does, without the swap.
        /// </summary>
        public static void Render(Scene scene, double time)
        {
            Frame.Clear();
            GL.PushMatrix();
            GL.PushAttrib(AttribMask.AllAttribBits);
            scene.OnRenderFrame(time);
            GL.PopAttrib();
            GL.PopMatrix();
        }
    }

    static class Frame
    {
        /// <summary>
        /// Starts a frame in the demo's drawing space, which Fractal leaves behind.
        /// </summary>
        public static void Clear()
        {
            LoadedDemo.Instance.core.Init();
            GL.ClearColor(Color.Black);
            GL.Clear(ClearBufferMask.ColorBufferBit);
        }

        /// <summary>
        /// The colours of the back buffer as 0xRRGGBB, row by row from the top.
        /// </summary>
        public static int[,] Read()
        {
            int w = LoadedDemo.Instance.Width, h = LoadedDemo.Instance.Height;
            byte[] p = new byte[w * h * 4];
            GL.ReadPixels(0, 0, w, h, OpenTK.Graphics.OpenGL.PixelFormat.Rgba, PixelType.UnsignedByte, p);
            int[,] rgb = new int[h, w];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int i = ((h - 1 - y) * w + x) * 4;
                    rgb[y, x] = p[i] << 16 | p[i + 1] << 8 | p[i + 2];
                }
            return rgb;
        }

        public static int At(int x, int y)
        {
            byte[] p = new byte[4];
            GL.ReadPixels(x, LoadedDemo.Instance.Height - 1 - y, 1, 1, OpenTK.Graphics.OpenGL.PixelFormat.Rgba,
                          PixelType.UnsignedByte, p);
            return p[0] << 16 | p[1] << 8 | p[2];
        }

        /// <summary>
        /// Whether the colour shows in rows top up to bottom, leaving them out.
        /// </summary>
        public static bool Shows(int[,] frame, int colour, int top, int bottom)
        {
            for (int y = Math.Max(top, 0); y < Math.Min(bottom, frame.GetLength(0)); y++)
                for (int x = 0; x < frame.GetLength(1); x++)
                    if (frame[y, x] == colour)
                        return true;
            return false;
        }
    }
}
