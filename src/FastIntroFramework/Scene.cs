using System;
using OpenTK;

namespace FastIntroFramework
{
    /// <summary>
    /// One part of the timeline. It plays for Duration seconds and gets its time relative to its
    /// own start.
    /// </summary>
    abstract class Scene
    {
        protected GameWindow _gameWindow;
        public double Duration = 10d;

        public Scene(GameWindow window)
        {
            _gameWindow = window;
        }

        public virtual void OnLoad(EventArgs e)
        {
        }

        public virtual void OnResize(EventArgs e)
        {
        }

        public virtual void OnUpdateFrame(double relativeTime)
        {
        }

        public virtual void OnRenderFrame(double relativeSceneTime)
        {
        }
    }
}
