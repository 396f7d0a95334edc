using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Engine;

namespace FastIntroFramework.Scenes
{
    /// <summary>
    ///     Scene that displays a star wars style title.
    /// </summary>
    class Title : Scene
    {
        public Title(GameWindow window) : base (window)
        {
            _starwars = false;
            Duration = 10;
        }
        public override void OnLoad(System.EventArgs e)
        {
            writer = new MyTextWriter(_gameWindow.Size, new Size(1280, 1500), 45);
            PointF textPos = PointF.Empty;
            textPos.X = 0;
            textPos.Y = 0;

            writer.Clear();
            writer.BGColor = Color.FromArgb(0, Color.White);                        
            // Opaque yellow: full red and green, no blue.
            SolidBrush currentBrush = new SolidBrush(Color.FromArgb(255, 255, 255, 0));
            
            if (_starwars)
            {
                
                for (int i = 0; i < text.GetLength(0); i++)
                {
                    int length = text[i].Length;
                    // In this branch the offsets accumulate across iterations, because X and Y are
                    // decremented rather than assigned.
                    textPos.X -= length*9;
                    textPos.Y -= i*200;
                    
                    // Example for i = 0: (int)2.5 is 2, and 2/10 is 0 in integer division, so t =
                    // 300 and colorValue = 300 % 255 = 45. For i = 1 it is 55.
                    int t = (int)UpwardsScrollVelocity/10 + 300 + i*10;
                    int colorValue = t%255;
                    currentBrush.Color = Color.FromArgb(255, colorValue, colorValue, 0);
                    writer.AddLine(text[i], textPos, currentBrush);
                }
            }
            else
            {

                for (int i = 0; i < text.GetLength(0); i++)
                {
                    int length = text[i].Length;
                    // Centres each line assuming about 25 pixels per character in a 1280-wide
                    // area. "once upon a time" has 16 characters, so X = (1280 - 400) / 2 = 440,
                    // and Y steps 60, 120, 180 and so on.
                    textPos.X = (1280 - length * 25) / 2f;
                    textPos.Y += 60;

                    writer.AddLine(text[i], textPos, currentBrush);
                }
            }
        }

        public override void OnResize(System.EventArgs e)
        {
            // Centres an 800-pixel-wide block; left and top are read by starwars.
            left = (_gameWindow.Width - 800) / 2;
            top = 100;
        }

        public override void OnUpdateFrame(double relativeTime)
        {
        }

        /// <summary>
        /// loads a "lookat" matrix into the modelview matrix.
        /// </summary>
        void lookat()
        {
            // Camera 30 units up and 100 back, looking at the origin with y up.
            Vector3 camPos = new Vector3(0, 30, 100);
            Vector3 center = new Vector3(0, 0, 0);
            Vector3 up = new Vector3(0, 1, 0);
            Matrix4 lookat = Matrix4.LookAt(camPos, center, up);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadMatrix(ref lookat);
        }

        /// <summary>
        ///     starwars title credits.
        /// </summary>
        void starwars()
        {
            GL.Clear(ClearBufferMask.ColorBufferBit);
            GL.Translate(0, -100, UpwardsScrollVelocity);
            GL.Rotate(-20, 1.0, 0.0, 0.0);
            GL.Scale(0.1, 0.1, 0.1);
            GL.MatrixMode(MatrixMode.Projection);
            // Saves the projection matrix before lookat loads the view into the modelview matrix;
            // the saved matrix is not restored in this method.
            GL.PushMatrix(); // save the "projection" matrix
            GL.LoadIdentity(); // load identity matrix
            lookat(); // load lookat matrix
            GL.Translate(0, -100, UpwardsScrollVelocity);
            GL.Rotate(-20, 1.0, 0.0, 0.0);
            GL.Scale(0.1, 0.1, 0.1);
            GL.PushMatrix();
            writer.Draw(left, top); // draw the title!!
            GL.PopMatrix();
            GL.Scale(2, 2, 1);
        }

        public override void OnRenderFrame(double relativeSceneTime)
        {
            GL.PushMatrix();
            // Moves 2.5 units per rendered frame. At 60 frames per second the text's y of 800 +
            // scrollPos falls 150 pixels each second and reaches 0 after 320 frames.
            scrollPos -= (float)UpwardsScrollVelocity;
            writer.Draw(50, 800 + scrollPos);
            GL.PopMatrix();
        }
        
        private bool _starwars;
        float scrollPos;
        double UpwardsScrollVelocity = 2.5;
        string[] text = new string[]
        {
            "once upon a time", 
            "in a galaxy far far away", 
            "a young computer nerd", 
            "was on a long and dangerous journey", 
            "to reach The largest nerd festival in all of the galaxies", 
            "The event is held in the Vikingskipet near new Hamar", 
            "Confident was the young computer nerd, but little did he know of the challanges he would have to overcome"
        };
        double view = 10;
        private MyTextWriter writer;
        int left, top;
    }
}
