/*
 * Draws the space background at the window's top left and the ship image centred over it, for ten
 * seconds.
 */
using System;
using OpenTK;
using Engine;
using Image = Engine.Image;

namespace FastIntroFramework.Scenes
{
    /// <summary>
    /// Ten-second closing scene: the viking ship in the middle of space.
    /// </summary>
    class VikingShip : Scene
    {
        Image bgImage, ship;
        int left, top;

        public VikingShip(GameWindow window) : base(window)
        {
            bgImage = new Image();
            ship = new Image();
            Duration = 10d;
        }

        /// <summary>
        /// Integer halves: a 1280 by 720 window and a 300 by 200 ship give (490, 260).
        /// </summary>
        public override void OnResize(EventArgs e)
        {
            left = (_gameWindow.Width - ship.w) / 2;
            top = (_gameWindow.Height - ship.h) / 2;
        }

        public override void OnLoad(EventArgs e)
        {
            bgImage.Load("Images/space.png");
            ship.Load("Images/vikingship.png");
            // Run after the loads, so the centring uses the loaded ship's w and h.
            OnResize(e);
        }

        public override void OnRenderFrame(double relativeSceneTime)
        {
            bgImage.Draw(0, 0);
            ship.Draw(left, top);
        }
    }
}
