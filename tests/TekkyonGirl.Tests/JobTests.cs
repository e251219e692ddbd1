/*
 * One short test for each job of ../shared/JOBS.md, through the real game as Main starts it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TekkyonGirl.Tests
{
    [Collection("game")]
    public class JobTests
    {
        readonly GameFixture g;

        public JobTests(GameFixture fixture)
        {
            g = fixture;
        }

        static Cue Music
        {
            get { return (Cue)GameFixture.Field(typeof(AudioManager), "bgm"); }
        }

        [Fact]
        public void Start_ShowsTheTitleOverTheBackgroundWithTheTitleMusic()
        {
            g.Restart();
            g.Frames(60);
            Assert.Equal(800, g.Game.GraphicsDevice.Viewport.Width);
            Assert.Equal(600, g.Game.GraphicsDevice.Viewport.Height);
            Assert.Equal("BackgroundScreen,TitleScreen", g.Stack);
            Assert.Equal(ScreenState.Active, g.Top.ScreenState);
            Assert.Equal(EnmScenes.ES_GAME_TOP, g.Manager.GetGameScene());
            Assert.Equal("bgmbt7", Music.Name);
            Assert.True(Music.IsPlaying);
        }

        [Fact]
        public void TitleToMenu_F1OpensTheTrialMenuThatWraps()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
                g.GoToMenu();
                Assert.Equal("BackgroundScreen,MenuScreen", g.Stack);
                Assert.True(g.Manager.Dat.langFlag);
                Assert.True(g.Manager.trialFlag);
                g.Frames(40);
                g.Press(CTRL.DUP);
                Assert.Equal(5, (int)GameFixture.Field(g.Top, "menuSelNo"));
                g.Press(CTRL.DDOWN);
                Assert.Equal(0, (int)GameFixture.Field(g.Top, "menuSelNo"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
