/*
 * Runs the intro in a 1280x720 OpenTK window that hands each frame to the one scene the Timeline
 * returns for the accumulated time. The constructor adds the scenes to the Timeline in the order
 * listed. OnLoad loads every scene before sound starts. Each update advances Time by the frame's
 * elapsed seconds. Update and render both ask the Timeline for the scene at Time and pass it the
 * time relative to that scene, and sound playback is driven from the update loop.
 */
using System;
using System.Drawing;
using FastIntroFramework.Scenes;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Input;
using Engine;
using OpenTKProject.Source.Scenes;

namespace FastIntroFramework
{
    class Demo : GameWindow
    {
        public Timeline Timeline;
        /// <summary>
        /// Seconds accumulated by OnUpdateFrame; OnRenderFrame reads it but never advances it.
        /// </summary>
        protected double Time { get; set; }
        public Core core = new Core();

        SoundTest sound = new SoundTest();

        public Demo()
            : base(1280, 720)
        {
            core.Init();
            
            this.Timeline = new Timeline();
            Time = 0;
            Keyboard.KeyDown += KeyboardKeyDown;
            this.Timeline.AddScene(new Title(this));
            this.Timeline.AddScene(new EarthDestroyed(this));
            this.Timeline.AddScene(new MeetTheDolphin(this));
            this.Timeline.AddScene(new DrinkIt(this));
            this.Timeline.AddScene(new GetPlasmaDrunk(this));
            this.Timeline.AddScene(new PlasmaHud(this));
            this.Timeline.AddScene(new VikingShip(this));
            this.Timeline.AddScene(new Fractal(this));
            
        }

        private void KeyboardKeyDown(object sender, KeyboardKeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Exit();
        }

        protected override void OnLoad(EventArgs e)
        {
            foreach (Scene scene in Timeline.Scenelist)
            {
                scene.OnLoad(e);
            }
            sound.InitSound();
        }

        protected override void OnUnload(EventArgs e)
        {            
            sound.CloseWaveOut();
        }

        protected override void OnResize(EventArgs e)
        {
            GL.Viewport(0, 0, Width, Height);
            foreach (Scene scene in Timeline.Scenelist)
            {
                
                scene.OnResize(e);
            }
            Timeline.GetScene(Time).OnResize(e);
        }

        protected override void OnUpdateFrame(FrameEventArgs e)
        {
            // Time advances only here, so any renders between two updates see the same scene and
            // relative time.
            Time += e.Time;
            double relativeTime = Timeline.GetSceneRelativeTime(Time);
            Timeline.GetScene(Time).OnUpdateFrame(relativeTime);
            //sound playback
            sound.playSound();

        }

        

        protected override void OnRenderFrame(FrameEventArgs e)
        {
            GL.ClearColor(Color.Black);
            GL.Clear(ClearBufferMask.ColorBufferBit);
            GL.BindTexture(TextureTarget.Texture2D, 0);
            // Matrix, client and server attribute state are saved around the scene's render so
            // that enable flags, blend settings and the current matrix a scene changes do not
            // carry into the next frame. The pops below must mirror this order.
            GL.PushMatrix();
            GL.PushClientAttrib(ClientAttribMask.ClientAllAttribBits);
            GL.PushAttrib(AttribMask.AllAttribBits);
            double relativeTime = Timeline.GetSceneRelativeTime(Time);
            Timeline.GetScene(Time).OnRenderFrame(relativeTime);
            
            GL.PopAttrib();
            GL.PopClientAttrib();
            GL.PopMatrix();
            SwapBuffers();
        }

        [STAThread]
        public static void Main()
        {
            using (Demo demo = new Demo())
            {
                demo.Title = "FastIntro";
                // Asks for 30 updates and 60 renders per second, so each update adds about 1/30 s
                // to Time.
                demo.Run(30.0, 60.0);
            }
        }
    }
}
