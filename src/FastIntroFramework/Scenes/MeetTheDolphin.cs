using System;
using OpenTK;
using Engine;
using Image = Engine.Image;

namespace FastIntroFramework.Scenes
{
    /// <summary>
    /// Ten-second scene: the dolphin at the bottom centre of space, with bubbles rising from it.
    /// </summary>
    class MeetTheDolphin : Scene
    {
        Image bgImage, dolphin, bubble;
        PointSpriteParticleSystem bubbles;
        int left, top;

        public MeetTheDolphin(GameWindow window) : base(window)
        {
            bgImage = new Image();
            dolphin = new Image();
            bubble = new Image();
            bubbles = new PointSpriteParticleSystem();
            Duration = 10d;
        }

        public override void OnResize(EventArgs e)
        {
            left = (_gameWindow.Width - dolphin.w) / 2;
            top = _gameWindow.Height - dolphin.h;
        }

        public override void OnLoad(EventArgs e)
        {
            bgImage.Load("Images/space.png");
            dolphin.Load("Images/dolphinTalking.png");
            bubble.Load("Images/bubble.png");
            OnResize(e);
            // 40 bubbles living 4 s, drifting up 3 pixels an update.
            bubbles.Init(ref bubble, 40, 4, 4, 0, -3, bubble.w);
        }

        public override void OnRenderFrame(double relativeSceneTime)
        {
            bgImage.Draw(0, 0);
            dolphin.Draw(left, top);
            // The bubbles advance a fixed step per rendered frame, as the sprites do.
            bubbles.Update(0.05);
            bubbles.Draw(left + dolphin.w / 2, top);
        }
    }
}
