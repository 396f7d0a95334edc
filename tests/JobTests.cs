using System;
using System.Linq;
using FastIntroFramework;
using FastIntroFramework.Scenes;
using OpenTKProject.Source.Scenes;
using Xunit;

namespace FastIntro.Tests
{
    /// <summary>
    /// One test a job, through the scenes as Demo holds them. Colours are the placeholders'.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void StartPlaysTheScenesInOrderAndKeepsTheLast()
        {
            Timeline timeline = LoadedDemo.Instance.Timeline;
            Assert.Equal(new[] { typeof(Title), typeof(EarthDestroyed), typeof(MeetTheDolphin), typeof(DrinkIt),
                                 typeof(GetPlasmaDrunk), typeof(PlasmaHud), typeof(VikingShip), typeof(Fractal) },
                         timeline.Scenelist.Select(s => s.GetType()));
            Assert.IsType<MeetTheDolphin>(timeline.GetScene(25));
            Assert.Equal(3, timeline.GetSceneRelativeTime(25), 6);
            Assert.IsType<Fractal>(timeline.GetScene(1000));
        }
    }
}
