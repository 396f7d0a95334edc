/*
 * Scene that wraps another scene and draws a HUD bar over it. Load, resize, update and render are
 * each passed to BackgroundScene first. On render, the HUD image, the score text and an animated
 * face sprite are then drawn on top in window pixel coordinates. With the window-only constructor
 * the background is a new GetPlasmaDrunk, separate from any other instance, so its flags and start
 * time are tracked on their own.
 */
using System;
using System.Drawing;
using OpenTK.Graphics.OpenGL;
using OpenTK;
using Engine;
using Image = Engine.Image;


namespace FastIntroFramework.Scenes
{
    class PlasmaHud : Scene
    {
        public Scene BackgroundScene { get; set; }
        
        Image _hud = new Image();
        Image _hudface = new Image();
        Sprite _sprite = new Sprite();
        MyTextWriter writer;
        MyTextWriter hudWriter;
        int left, top;
        /// <summary>
        /// Only the single-argument constructor sets scoreText; with the two-argument constructor
        /// it stays null.
        /// </summary>
        public string scoreText{get;set;}

        public PlasmaHud(GameWindow window)
            : base(window)
        {
            BackgroundScene = new GetPlasmaDrunk(window);
            scoreText = "";            
        }

        public PlasmaHud(GameWindow window, Scene scene)
            : base(window)
        {
            BackgroundScene = scene;
        }

        public override void OnResize(EventArgs e)
        {
            // Resizes the background first, then centres the HUD horizontally and places it flush
            // with the bottom edge. Example: a 1280x720 window and a 1000x200 HUD give left 140
            // and top 520.
            BackgroundScene.OnResize(e);
            left = (_gameWindow.Width - _hud.w) / 2;
            top = _gameWindow.Height - _hud.h;
        }

        public override void OnLoad(EventArgs e)
        {    
            BackgroundScene.OnLoad(e);
            
            // A 1 by 1 text area; it is cleared but no line is added to it here.
            writer = new MyTextWriter(_gameWindow.Size, new Size(1, 1), 22);
            PointF textPos = PointF.Empty;
            textPos.X = 0;
            textPos.Y = 0;

            writer.Clear();
            writer.BGColor = Color.FromArgb(0, Color.MidnightBlue);
            
            _hud.TextureMagFilter = TextureMagFilter.Nearest;
            _hud.TextureMinFilter = TextureMinFilter.Nearest;
            _hud.Load("Images/hud.png");

            // The text area is 800 narrower and 10 shorter than the HUD image, so _hud must be
            // loaded above this line.
            hudWriter = new MyTextWriter(_gameWindow.Size, new Size(_hud.w-800, _hud.h- 10), 20);
            hudWriter.Clear();
            hudWriter.BGColor = Color.FromArgb(255, Color.Black);
            textPos.X = left + 50;
            textPos.Y = 20;
            hudWriter.AddLine("SCORE", textPos, Brushes.Yellow);

            _hudface.TextureMagFilter = TextureMagFilter.Nearest;
            _hudface.TextureMinFilter = TextureMinFilter.Nearest;
            _hudface.Load("Images/plasmaFace.png");
            _sprite.Init(ref _hudface, 4, 1, 4);
            _sprite.SetBlending();
            
        }

        public override void OnUpdateFrame(double relativeSceneTime)
        {
            BackgroundScene.OnUpdateFrame(relativeSceneTime);
        }

        public override void OnRenderFrame(double relativeSceneTime)
        {
            // The background is drawn first so that everything below overlays it.
            BackgroundScene.OnRenderFrame(relativeSceneTime);

            writer.Draw(100f, 100f);

            GL.Enable(EnableCap.Texture2D);
            GL.PushMatrix();
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();

            int[] viewport = new int[4];
            GL.GetInteger(GetPName.Viewport, viewport);
            // Same pixel projection as the HUD in GetPlasmaDrunk, with the origin at the
            // viewport's top-left and y growing downwards.
            GL.Ortho(viewport[0], viewport[0] + viewport[2], viewport[1] + viewport[3], viewport[1], -1, 1);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);

            _hud.Draw(left, top);

            GL.PopMatrix();
            GL.Disable(EnableCap.Texture2D);
            hudWriter.Draw(left+10, top+40);

            GL.Enable(EnableCap.Texture2D);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            _sprite.scaleX = 2.5f;
            _sprite.scaleY = 2;
            _sprite.Update(0.05);
            // As in GetPlasmaDrunk, the face sprite uses a fixed y of 288 rather than one based on
            // top.
            _sprite.Draw(left + 215, 288);
            GL.PopMatrix();
            
        }


    }
}
