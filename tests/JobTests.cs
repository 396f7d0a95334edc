/*
 * Plays each scene through the Demo the tests share and checks a few pixels or rows of the frame
 * after Render at chosen scene times. The constants are the 0xRRGGBB colours Frame.At returns for
 * backgrounds and figures; the array from Frame.Read is indexed [row, column].
 */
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
        const int Space = 0x102040, Monitor = 0x204020, Dolphin = 0x3080C0, Hud = 0x606060;

        [Fact]
        public void StartPlaysTheScenesInOrderAndKeepsTheLast()
        {
            Timeline timeline = LoadedDemo.Instance.Timeline;
            Assert.Equal(new[] { typeof(Title), typeof(EarthDestroyed), typeof(MeetTheDolphin), typeof(DrinkIt),
                                 typeof(GetPlasmaDrunk), typeof(PlasmaHud), typeof(VikingShip), typeof(Fractal) },
                         timeline.Scenelist.Select(s => s.GetType()));
            // Being 3 s into MeetTheDolphin at 25 s means the first two scenes last 22 s together;
            // past the end, the last scene stays.
            Assert.IsType<MeetTheDolphin>(timeline.GetScene(25));
            Assert.Equal(3, timeline.GetSceneRelativeTime(25), 6);
            Assert.IsType<Fractal>(timeline.GetScene(1000));
        }

        [Fact]
        public void TitleCrawlsUpTwoAndAHalfPixelsAFrame()
        {
            Title title = LoadedDemo.Scene<Title>();
            // Time stays 0 throughout, so the crawl is measured in rendered frames.
            for (int i = 0; i < 300; i++)
                LoadedDemo.Render(title, 0);
            // After 300 frames the area's top is at 800 - 750 = 50: the first line from 110, the
            // last ending near 540.
            int[,] frame = Frame.Read();
            Assert.True(Frame.Shows(frame, 0xFFFF00, 110, 180));
            Assert.False(Frame.Shows(frame, 0xFFFF00, 0, 100));
            Assert.False(Frame.Shows(frame, 0xFFFF00, 580, 720));
        }

        [Fact]
        public void EarthDestroyedRocketRisesAHundredPixelsASecond()
        {
            EarthDestroyed scene = LoadedDemo.Scene<EarthDestroyed>();
            scene.OnUpdateFrame(1);
            scene.OnUpdateFrame(4);
            LoadedDemo.Render(scene, 4);
            // Drawn at (500, 520), 40 by 100.
            Assert.Equal(0xF03030, Frame.At(520, 525));
            // The pixel 5 rows above the rocket's top edge must still show space.
            Assert.Equal(Space, Frame.At(520, 515));
        }

        [Fact]
        public void MeetTheDolphinBlowsBubblesAboveTheDolphin()
        {
            MeetTheDolphin scene = LoadedDemo.Scene<MeetTheDolphin>();
            // MeetTheDolphin advances its bubbles 0.05 s on each render, so 30 frames give them
            // 1.5 s.
            for (int i = 0; i < 30; i++)
                LoadedDemo.Render(scene, 0);
            int[,] frame = Frame.Read();
            // Row 570, column 640: the point x 640, y 570.
            Assert.Equal(Dolphin, frame[570, 640]);
            // Bubble colour somewhere in rows 0 to 411, above the dolphin.
            Assert.True(Frame.Shows(frame, 0x80E0F0, 0, 412));
        }

        [Fact]
        public void DrinkItShowsTheFaceThenThePitcher()
        {
            DrinkIt scene = LoadedDemo.Scene<DrinkIt>();
            scene.OnUpdateFrame(0);
            scene.OnUpdateFrame(5.9);
            LoadedDemo.Render(scene, 5.9);
            // At 5.9 s the dolphin still covers this bottom-centre pixel.
            Assert.Equal(Dolphin, Frame.At(640, 570));

            scene.OnUpdateFrame(6.1);
            LoadedDemo.Render(scene, 6.1);
            // By 6.1 s (300, 150) holds one of the pitcher's four shades and the dolphin's spot
            // shows space.
            Assert.Contains(Frame.At(300, 150), new[] { 0xE0C020, 0xD0B010, 0xC0A000, 0xB09000 });
            Assert.Equal(Space, Frame.At(640, 570));
        }

        [Fact]
        public void GetPlasmaDrunkShowsTheLogoThenTheHud()
        {
            GetPlasmaDrunk scene = LoadedDemo.Scene<GetPlasmaDrunk>();
            scene.OnUpdateFrame(0);
            scene.OnUpdateFrame(5.9);
            LoadedDemo.Render(scene, 5.9);
            Assert.Equal(0xE0E0F0, Frame.At(300, 150));
            // The bottom-centre pixel shows the monitor at 5.9 s and the HUD by 25.1 s.
            Assert.Equal(Monitor, Frame.At(640, 710));

            scene.OnUpdateFrame(25.1);
            LoadedDemo.Render(scene, 25.1);
            Assert.Equal(Hud, Frame.At(640, 710));
        }

        [Fact]
        public void PlasmaHudDrawsItsHudOverTheBackgroundScene()
        {
            PlasmaHud scene = LoadedDemo.Scene<PlasmaHud>();
            scene.OnUpdateFrame(0);
            LoadedDemo.Render(scene, 0);
            // The top-right area keeps the background scene while the HUD covers the bottom
            // centre.
            Assert.Equal(Monitor, Frame.At(900, 100));
            Assert.Equal(Hud, Frame.At(640, 710));
        }

        [Fact]
        public void VikingShipSailsInTheMiddle()
        {
            LoadedDemo.Render(LoadedDemo.Scene<VikingShip>(), 0);
            // The centre pixel must be the ship's brown, and a pixel near the corner the space
            // background.
            Assert.Equal(0x8B4513, Frame.At(640, 360));
            Assert.Equal(Space, Frame.At(100, 100));
        }

        [Fact]
        public void FractalDrawsAPictureThatMovesWithTime()
        {
            Fractal scene = LoadedDemo.Scene<Fractal>();
            LoadedDemo.Render(scene, 0);
            int[,] first = Frame.Read();
            LoadedDemo.Render(scene, 1.5);
            int[,] later = Frame.Read();
            // The first frame has at least two colours, and the frame at 1.5 s differs from it
            // somewhere.
            Assert.True(first.Cast<int>().Distinct().Count() > 1);
            Assert.NotEqual(first.Cast<int>(), later.Cast<int>());
        }

        [Fact]
        public void MusicIsSkippedWithoutAnAsioDriver()
        {
            SoundTest sound = new SoundTest();
            // No assertion: the test passes as long as initialising, playing and closing throw
            // nothing.
            sound.InitSound();
            sound.playSound();
            sound.CloseWaveOut();
        }
    }
}
