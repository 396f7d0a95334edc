using System.Collections.Generic;

namespace FastIntroFramework
{
    /// <summary>
    /// Scenes played one after another, each for its Duration. The last one stays once the
    /// timeline has run out.
    /// </summary>
    class Timeline
    {
        public List<Scene> Scenelist = new List<Scene>();

        public void AddScene(Scene scene)
        {
            Scenelist.Add(scene);
        }

        public Scene GetScene(double time)
        {
            double start = 0;
            foreach (Scene scene in Scenelist)
            {
                start += scene.Duration;
                if (time < start)
                    return scene;
            }
            return Scenelist[Scenelist.Count - 1];
        }

        public double GetSceneRelativeTime(double time)
        {
            Scene current = GetScene(time);
            double start = 0;
            foreach (Scene scene in Scenelist)
            {
                if (scene == current)
                    break;
                start += scene.Duration;
            }
            return time - start;
        }
    }
}
