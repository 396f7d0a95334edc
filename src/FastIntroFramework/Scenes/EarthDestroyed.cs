/*
 * Scene that draws a space backdrop with three planets and moves a rocket straight up the screen
 * at 100 pixels per second. The motion is timed from the scene's first update. OnUpdateFrame
 * computes the rocket's position and OnRenderFrame only draws at it.
 */
using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Engine;
using Image = Engine.Image;

namespace FastIntroFramework.Scenes
{
    class EarthDestroyed : Scene
    {
        Image bgImage, earth, planet1, planet2, rocket;
        PointF position, velocity;
        /// <summary>
        /// Set on the first update. Because t counts from that moment, the rocket starts from the
        /// same place whatever relative time the scene begins at.
        /// </summary>
        float startTime = -1.0f;

        public EarthDestroyed(GameWindow window) : base(window)
        {
            bgImage = new Image();
            earth = new Image();
            planet1 = new Image();
            planet2 = new Image();
            rocket = new Image();
            Duration = 12d;
        }

        public override void OnLoad(EventArgs e)
        {
            bgImage.Load("Images/space.png");
            earth.Load("Images/earth_small.png");
            planet1.Load("Images/planet1_small.png");
            planet2.Load("Images/planet2_small.png");
            rocket.TextureMagFilter = TextureMagFilter.Nearest;
            rocket.TextureMinFilter = TextureMinFilter.Nearest;
            rocket.Load("Images/rocket.png");
            rocket.SetBlending();
            position = PointF.Empty;
            velocity = new PointF(0, -100);
        }

        public override void OnUpdateFrame(double relativeTime)
        {
            if (startTime < 0)
            {
                startTime = (float)relativeTime;
            }

            float t = (float)relativeTime - startTime;
            
            // Example: at t = 2 the position is (600, 720 - 200) = (600, 520), and the rocket is
            // drawn 100 to the left and 100 below that, at (500, 620).
            position = new PointF(600 + velocity.X * t, 720 + velocity.Y * t);
        }

        public override void OnRenderFrame(double relativeSceneTime)
        {
            GL.PushMatrix();
            bgImage.Draw(0, 0);
            earth.Draw(1000, 100);
            planet1.Draw(100, 500);
            planet2.Draw(500, 300);
            rocket.Draw((int)position.X - 100, (int)position.Y + 100);
            GL.PopMatrix();
        }
    }
}
