/*
 * Scene that shows a space backdrop with a talking dolphin face, then two lines of caption text,
 * and finally an animated pitcher sprite in place of the face. OnUpdateFrame records the first
 * relative time it receives and sets two flags as time passes, and OnRenderFrame decides what to
 * draw from those flags alone. The face is placed from the window size and the face image's loaded
 * size, so it needs Load to have set w and h.
 */
using System;
using System.Drawing;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Engine;
using Image = Engine.Image;

namespace FastIntroFramework.Scenes
{
    class DrinkIt : Scene
    {
        private Image bgImage, dolphinFace;
        private MyTextWriter writer;
        private Image pitcher;
        private Sprite sprite;
        int left, top;
        bool drawText, drawPitcher;

        
        /// <summary>
        /// A negative value means no update has run yet; the first update only records the time.
        /// </summary>
        double startTime = -1.0;

        public DrinkIt(GameWindow window)
            : base(window)
        {
            bgImage = new Image();
            dolphinFace = new Image();
            pitcher = new Image();
            Duration = 10d;
            sprite = new Sprite();
        }

        public override void OnResize(EventArgs e)
        {
            // Centres the face again, as OnLoad does.
            left = (_gameWindow.Width - dolphinFace.w) / 2;
            top = _gameWindow.Height - dolphinFace.h;
        }

        public override void OnLoad(EventArgs e)
        {
            bgImage.Load("Images/space.png");
            // Nearest filtering must be set before Load, which reads these fields when it creates
            // the texture.
            dolphinFace.TextureMagFilter = TextureMagFilter.Nearest;
            dolphinFace.TextureMinFilter = TextureMinFilter.Nearest;
            dolphinFace.Load("Images/dolphinTalking.png");
            left = (_gameWindow.Width - dolphinFace.w) / 2;
            top = _gameWindow.Height - dolphinFace.h;
            dolphinFace.SetBlending();

            pitcher.TextureMagFilter = TextureMagFilter.Nearest;
            pitcher.TextureMinFilter = TextureMinFilter.Nearest;
            pitcher.Load("Images/beerSprite.png");
            pitcher.SetBlending();

            writer = new MyTextWriter(_gameWindow.Size, new Size(600, 250), 32);
            PointF textPos = PointF.Empty;
            textPos.X = 0;
            textPos.Y = 0;

            writer.Clear();
            writer.BGColor = Color.FromArgb(0, Color.White);
            writer.AddLine("YOU SHOULD PROBABLY DRINK IT", textPos, Brushes.Aquamarine);
            textPos.Y += 50;
            writer.AddLine("IT TASTES LIKE TUNA", textPos, Brushes.Aquamarine);


            sprite.Init(ref pitcher, 4, 1, 4);
            sprite.SetBlending();
        }

        public override void OnUpdateFrame(double relativeTime)
        {
            if (startTime < 0)
            {
                startTime = relativeTime;
                return;
            }
            // Tested before the 3-second check, so once past 6 seconds only drawPitcher is set and
            // drawText keeps whatever earlier frames left. Example: with startTime 0.2 and
            // relativeTime 6.5 the difference is 6.3, so the pitcher flag is set.
            if (relativeTime - startTime > 6)
            {
                drawPitcher = true;
                return;
            }
            if (relativeTime - startTime > 3)
            {
                drawText = true;
            }
        }

        public override void OnRenderFrame(double relativeSceneTime)
        {
            bgImage.Draw(0, 0);
            // The pitcher replaces both face and text, and the return skips them.
            if (drawPitcher)
            {
                // Passes a fixed 0.05 to Sprite.Update on each rendered frame, not the elapsed
                // time.
                sprite.Update(0.05);
                sprite.Draw(200, 0);
                return;
            }
            dolphinFace.Draw(left, top);
            if (drawText)
            {
                writer.Draw(250, 200);
            }
        }
    }
}
