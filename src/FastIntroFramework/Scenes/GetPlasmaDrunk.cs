/*
 * Scene with three timed phases over a monitor backdrop. First it shows a logo with a water-splash
 * sprite, then the backdrop alone, and finally a scared face with a HUD bar that holds score text
 * and an animated face sprite. OnUpdateFrame turns the time elapsed since its first call into
 * flags, and OnRenderFrame draws from those flags only. The HUD is placed at left and top, which
 * OnResize computes from the window size and the HUD image's loaded size.
 */
using System;
using System.Drawing;
using OpenTK;
using Engine;
using OpenTK.Graphics.OpenGL;
using OpenTKProject.Engine;
using FastIntroFramework;
using Image = Engine.Image;
using Boolean = System.Boolean;

namespace FastIntroFramework.Scenes {
    class GetPlasmaDrunk : Scene
    {
        Image bgImage, ixmerenLogo, plasmaFace;
        MyTextWriter writer, hudWriter;
        Image water, _hud, _hudface;
        Sprite waterSplash, _sprite;
        /// <summary>
        /// Negative until the first update records the scene's start time.
        /// </summary>
        double startTime = -1;
        int left, top;
        /// <summary>
        /// Stays true until more than 6 seconds have passed; while it is true, the logo and the
        /// splash are drawn.
        /// </summary>
        Boolean submerge = true;
        Boolean drawPlasma = false;
        /// <summary>
        /// Set together with drawPlasma once past 25 seconds, and nothing in this scene clears
        /// either flag again.
        /// </summary>
        Boolean hudEnabled =false;

        
        public GetPlasmaDrunk(GameWindow window) : base(window)
        {
            bgImage = new Image();            
            ixmerenLogo = new Image();            
            Duration = 30d;
            waterSplash = new Sprite();
            _hud = new Image();
            _hudface = new Image();
            _sprite = new Sprite();
            water = new Image();
            plasmaFace = new Image();
        }

        public override void OnResize(EventArgs e)
        {
            left = (_gameWindow.Width - _hud.w) / 2;
            top = _gameWindow.Height - _hud.h;
        }

        public override void OnLoad(EventArgs e)
        {
            bgImage.Load("Images/plasmaMonitor.png");
            ixmerenLogo.Load("Images/ixmerensplash.png");
            
            water.TextureMagFilter = TextureMagFilter.Nearest;
            water.TextureMinFilter = TextureMinFilter.Nearest;
            water.Load("Images/watersplash_big.png");
            waterSplash.Init(ref water, 16, 16, 4);
            waterSplash.SetBlending();

            plasmaFace.TextureMagFilter = TextureMagFilter.Nearest;
            plasmaFace.TextureMinFilter = TextureMinFilter.Nearest;
            plasmaFace.Load("Images/plasmaScared.png");
            plasmaFace.SetBlending();

            writer = new MyTextWriter(_gameWindow.Size, new Size(600, 250), 32);
            PointF textPos = PointF.Empty;
            textPos.X = 0;
            textPos.Y = 0;

            writer.Clear();
            writer.BGColor = Color.FromArgb(0, Color.White);            

            _hud.TextureMagFilter = TextureMagFilter.Nearest;
            _hud.TextureMinFilter = TextureMinFilter.Nearest;            
            _hud.Load("Images/hud.png");

            // The HUD text area is the HUD image size minus 600 in width and 10 in height, so _hud
            // has to be loaded first, as it is just above.
            hudWriter = new MyTextWriter(_gameWindow.Size, new Size(_hud.w - 600, _hud.h - 10), 26);
            hudWriter.Clear();
            hudWriter.BGColor = Color.FromArgb(0, Color.MidnightBlue);
            textPos.X = left + 50;
            textPos.Y = 20;
            hudWriter.AddLine("SCORE", textPos, Brushes.Yellow);

            _hudface.TextureMagFilter = TextureMagFilter.Nearest;
            _hudface.TextureMinFilter = TextureMinFilter.Nearest;
            _hudface.Load("Images/plasmafaceStaticscared.png");
            _sprite.Init(ref _hudface, 1, 4, 2);
            _sprite.SetBlending();
        }

        public override void OnUpdateFrame(double relativeTime)
        {
            if (startTime<0)
            {
                startTime = relativeTime;
                waterSplash.offset = relativeTime;
            }
            else if (relativeTime - startTime> 25)
            {
                // Reached only after more than 25 seconds, because the 25-second test comes before
                // the 6-second one. This branch runs on every update from then on, so the writer
                // is cleared each time and not just once. submerge keeps whatever the 6-second
                // branch left, which is false if any update fell between 6 and 25 seconds.
                drawPlasma = true;
                hudEnabled = true;
                writer.Clear();
                writer.BGColor = Color.FromArgb(0, Color.MidnightBlue);
            }
            else if (relativeTime - startTime> 6)
            {
                // Example: with startTime 0.1 and relativeTime 7 the difference is 6.9, which
                // hides the logo and the splash.
                submerge = false;
            }
        }

        public override void OnRenderFrame(double relativeSceneTime)
        {
            bgImage.Draw(0, 0);
            if (submerge)
                ixmerenLogo.Draw(0, 0);
            // Update is called on every frame, even after submerge has turned false and the splash
            // is no longer drawn.
            waterSplash.Update(0.05);
            if (submerge)
                waterSplash.Draw(0, 0);
            
        
            if (drawPlasma)
            {
                writer.Draw(0, 0);

                // Centred for a face 320 pixels wide. On a 1280-wide window x = 640 - 160 = 480.
                plasmaFace.Draw(_gameWindow.Width / 2 - 320 / 2, 200);
            }

            if (hudEnabled)
            {
                GL.Enable(EnableCap.Texture2D);
                GL.PushMatrix();
                // Replaces the projection with one built from the current viewport, with the
                // origin at the top-left and y growing downwards, so the HUD coordinates below are
                // window pixels.
                GL.MatrixMode(MatrixMode.Projection);
                GL.LoadIdentity();

                int[] viewport = new int[4];
                GL.GetInteger(GetPName.Viewport, viewport);
                GL.Ortho(viewport[0], viewport[0] + viewport[2], viewport[1] + viewport[3], viewport[1], -1, 1);
                GL.MatrixMode(MatrixMode.Modelview);
                GL.Enable(EnableCap.Blend);
                GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);


                _hud.Draw(left, top);


                GL.PopMatrix();

                GL.Disable(EnableCap.Texture2D);
                hudWriter.Draw(left + 10, top + 40);

                GL.Enable(EnableCap.Texture2D);
                GL.MatrixMode(MatrixMode.Modelview);
                GL.PushMatrix();
                GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);

                _sprite.scaleX = 2;
                _sprite.scaleY = 2;
                _sprite.Update(0.05);
                // Drawn at a fixed y of 288 rather than relative to top, so it does not follow the
                // HUD when the window height changes.
                _sprite.Draw(left + 215, 288);
                GL.PopMatrix();
            }
        }

        
    }
}
