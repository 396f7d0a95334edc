/*
 * Checks engine pieces in the demo's GL context: timeline boundaries, textures, sprite frame
 * timing, particle expiry, text clearing, extension lookup and shader errors. Drawing tests clear
 * the frame through Draw, draw one thing and read pixels back as 0xRRGGBB.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Engine;
using FastIntroFramework.Scenes;
using OpenTK;
using OpenTKProject.Engine;
using Xunit;
using Image = Engine.Image;

namespace FastIntro.Tests
{
    /// <summary>
    /// The rules and error paths the scenes rest on, drawn in the demo's window.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// xUnit builds an instance per test, so each one starts from a black frame in pixel
        /// coordinates.
        /// </summary>
        public EngineTests()
        {
            Frame.Clear();
        }

        /// <summary>
        /// Cells go in two rows of frames.Length / 2, filled row by row: four 16-pixel colours give
        /// a 32 by 32 bitmap with the third colour at (0, 16).
        /// </summary>
        static Image Picture(int width, int height, params Color[] frames)
        {
            Bitmap bitmap = new Bitmap(width * frames.Length / 2, height * 2);
            using (Graphics g = Graphics.FromImage(bitmap))
                for (int i = 0; i < frames.Length; i++)
                    using (Brush brush = new SolidBrush(frames[i]))
                        g.FillRectangle(brush, i % (frames.Length / 2) * width, i / (frames.Length / 2) * height, width, height);
            Image image = new Image();
            image.Load(bitmap);
            return image;
        }

        static void Draw(Action draw)
        {
            Frame.Clear();
            draw();
        }

        [Fact]
        public void TimelineGivesASceneEndToTheNextScene()
        {
            // Title ends at 10 s; GetScene compares with <, so that instant already belongs to
            // EarthDestroyed at relative time 0.
            FastIntroFramework.Timeline timeline = LoadedDemo.Instance.Timeline;
            Assert.IsType<EarthDestroyed>(timeline.GetScene(10));
            Assert.Equal(0, timeline.GetSceneRelativeTime(10), 6);
        }

        [Fact]
        public void ImagesKeepTheirOwnTexturesAndColours()
        {
            // Each picture is 8 by 16, so (14, 14) lies inside it when drawn at (10, 10).
            Image red = Picture(8, 8, Color.Red, Color.Red);
            Image green = Picture(8, 8, Color.Lime, Color.Lime);
            Draw(() => red.Draw(10, 10));
            Assert.Equal(0xFF0000, Frame.At(14, 14));
            Draw(() => green.Draw(10, 10));
            Assert.Equal(0x00FF00, Frame.At(14, 14));
        }

        [Fact]
        public void SpriteMovesOnAtItsFramesASecondFromItsOffsetAndWraps()
        {
            // Two columns by two rows: frames 0 and 1 on top, 2 and 3 below.
            Image sheet = Picture(16, 16, Color.Red, Color.Lime, Color.Blue, Color.Yellow);
            Sprite sprite = new Sprite();
            // Four frames at 4 a second: clock 0.5 gives frame 2, blue; offset 0.25 gives frame 1,
            // lime; clock 1.25 less 0.25 gives 4, which wraps to 0, red.
            sprite.Init(ref sheet, 2, 2, 4);
            Draw(() => sprite.Draw(0, 0));
            Assert.Equal(0xFF0000, Frame.At(8, 8));
            sprite.Update(0.5);
            Draw(() => sprite.Draw(0, 0));
            Assert.Equal(0x0000FF, Frame.At(8, 8));
            sprite.offset = 0.25;
            Draw(() => sprite.Draw(0, 0));
            Assert.Equal(0x00FF00, Frame.At(8, 8));
            sprite.Update(0.75);
            Draw(() => sprite.Draw(0, 0));
            Assert.Equal(0xFF0000, Frame.At(8, 8));
        }

        [Fact]
        public void ParticlesLeaveThePictureOnceTheSystemIsOff()
        {
            Image dot = Picture(8, 8, Color.Lime, Color.Lime);
            // Drifts 0 and 25 pixels an update, ages 0.9 and 0.
            PointSpriteParticleSystem system = new DrawnParticles(0.5, 0.5, 0.9, 0.75, 0.5, 0);
            // Two particles; the six values are served in order as the system's random draws, and
            // a seventh draw would throw from the empty queue.
            system.Init(ref dot, 2, 1, 100, 0, 0, 8);
            system.Update(0.05);
            Draw(() => system.Draw(100, 100));
            Assert.Equal(0x00FF00, Frame.At(100, 100));
            Assert.Equal(0x00FF00, Frame.At(125, 100));

            // The first expires and leaves; the second goes on with its own drift.
            system.active = false;
            system.Update(0.15);
            Draw(() => system.Draw(100, 100));
            Assert.Equal(0, Frame.At(100, 100));
            Assert.Equal(0, Frame.At(125, 100));
            Assert.Equal(0x00FF00, Frame.At(150, 100));

            // One more second leaves no lime in any row; Shows clamps 720 to the frame's height.
            system.Update(1);
            Draw(() => system.Draw(100, 100));
            Assert.False(Frame.Shows(Frame.Read(), 0x00FF00, 0, 720));
        }

        /// <summary>
        /// A particle system whose random draws are the given ones, in turn.
        /// </summary>
        class DrawnParticles : PointSpriteParticleSystem
        {
            /// <summary>
            /// Random.NextDouble returns Sample, so every double the system draws comes from the
            /// queue.
            /// </summary>
            class Draws : Random
            {
                readonly Queue<double> draws;
                public Draws(double[] draws) { this.draws = new Queue<double>(draws); }
                protected override double Sample() { return draws.Dequeue(); }
            }

            public DrawnParticles(params double[] draws) { random = new Draws(draws); }
        }

        [Fact]
        public void TextWriterDropsItsLinesOnClear()
        {
            MyTextWriter writer = new MyTextWriter(new Size(1280, 720), new Size(200, 100), 40);
            // Two solid block characters at 40 points leave lime inside the 200 by 100 area.
            writer.AddLine("\u2588\u2588", PointF.Empty, Brushes.Lime);
            Draw(() => writer.Draw(0, 0));
            Assert.True(Frame.Shows(Frame.Read(), 0x00FF00, 0, 100));
            // Clear only marks the lines changed; the next Draw repaints the bitmap with the
            // transparent background alone.
            writer.Clear();
            Draw(() => writer.Draw(0, 0));
            Assert.False(Frame.Shows(Frame.Read(), 0x00FF00, 0, 100));
        }

        [Fact]
        public void ExtensionsMatchByWholeName()
        {
            Assert.True(GLUtils.SupportsExtension("GL_ARB_point_parameters"));
            // A prefix of a real extension name must not match.
            Assert.False(GLUtils.SupportsExtension("GL_ARB_point_param"));
        }

        [Fact]
        public void ShadersThrowTheDriversLogWhenTheyFailToCompileOrLink()
        {
            GraphicsException compile = Assert.Throws<GraphicsException>(() => new FragmentShader("void main() { nonsense; }"));
            Assert.Contains("FragmentShader", compile.Message);

            ShaderProgram program = new ShaderProgram();
            // missing has no body, so the shader compiles but linking fails; Link puts the
            // driver's log, expected to name the function, in the message.
            program.Attach(new FragmentShader("void missing(); void main() { missing(); gl_FragColor = vec4(1.0); }"));
            GraphicsException link = Assert.Throws<GraphicsException>(() => program.Link());
            Assert.Contains("missing", link.Message);
        }
    }
}
