/*
 * One short test for each thing the game offers a player, through the real game as Main starts it.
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
    public class PlayerTests
    {
        /// <summary>
        /// The one fixture every test of the collection shares, so its game, screen stack, paid
        /// flag and save folder carry over from test to test; each test therefore begins with
        /// Restart or GoToMenu instead of relying on what an earlier test left.
        /// </summary>
        readonly GameFixture g;

        public PlayerTests(GameFixture fixture)
        {
            g = fixture;
        }

        /// <summary>
        /// Reads the private static field bgm of AudioManager by reflection on every get, so it
        /// always gives the current music cue; the exit test expects it to be null once all sound
        /// is stopped.
        /// </summary>
        static Cue Music
        {
            get { return (Cue)GameFixture.Field(typeof(AudioManager), "bgm"); }
        }

        [Fact]
        public void Start_ShowsTheTitleOverTheBackgroundWithTheTitleMusic()
        {
            // Restart leaves the background and title on the stack; 60 more frames are one second
            // of the fixture's 60 Hz clock, the time the title is given before it is expected to
            // be fully on.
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
                // Set before GoToMenu because the menu is expected to come up with langFlag set
                // under this culture; the finally puts the old culture back so later tests on the
                // thread see it unchanged.
                CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
                g.GoToMenu();
                Assert.Equal("BackgroundScreen,MenuScreen", g.Stack);
                Assert.True(g.Manager.Dat.langFlag);
                Assert.True(g.Manager.trialFlag);
                // Forty frames let the menu settle before the presses. Up from entry 0 is expected
                // to land on 5 and down from 5 on 0, so the cursor wraps over six entries.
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

        [Fact]
        public void StoryMode_NewRunPlaysTheTutorialEventThenStageZero()
        {
            g.GoToMenu();
            // Entry 0 needs no cursor moves: after 40 frames A is pressed at once.
            g.ChooseMenu(0);
            g.Frames(70);
            // After 70 frames only the event is left, so the background and the menu are both
            // gone.
            Assert.Equal("GameEvent", g.Stack);
            Assert.Equal(0, g.Manager.eventNo);
            Assert.Equal(3, g.Manager.players);
            // Presses A on every eighth frame and draws one frame in thirty, for up to 5400
            // frames, ninety seconds of game time.
            Assert.True(g.Until(() => g.Top is GamePlay, 60 * 90, CTRL.A, true));
            Assert.Equal(0, g.Manager.stageNo);
            Assert.True(g.Manager.IsEvent);
        }

        [Fact]
        public void StoryMode_FullVersionWithSavedProgressAsksNewOrContinue()
        {
            g.GoToMenu();
            // Paid is set after GoToMenu, and stage 4 stands for saved progress, so the story
            // entry asks new or continue instead of starting a run.
            g.SetPaid(true);
            g.Manager.Dat.stageNo = 4;
            g.ChooseMenu(0);
            Assert.True((bool)GameFixture.Field(g.Top, "menuStoryFg"));
            // B closes the question and A on the story entry asks it again; then down picks its
            // second answer, and stage 4 with event 1 are expected.
            g.Press(CTRL.B);
            Assert.False((bool)GameFixture.Field(g.Top, "menuStoryFg"));
            g.Press(CTRL.A);
            g.Press(CTRL.DDOWN);
            g.Press(CTRL.A);
            Assert.IsType<GamePlay>(g.Top);
            Assert.Equal(new[] { 4, 1 }, new[] { g.Manager.stageNo, g.Manager.eventNo });
        }

        [Fact]
        public void StagePlay_PositionConfirmPauseShootClearThenTheNextStoryStage()
        {
            g.Restart();
            // Clearing the stack and pushing a GamePlay goes straight to a story stage without the
            // menu; the 150 frames let the stage open before any input.
            g.Manager.ContDat(false);
            g.Manager.RemoveAllScreen();
            g.Manager.AddScreen(new GamePlay());
            GamePlay play = Assert.IsType<GamePlay>(g.Top);
            BallOnRail rail = GameFixture.Rail(play);
            g.Frames(150);
            // Down and up move the start position one step each way, from 0 to 1 and back.
            g.Press(CTRL.DDOWN);
            Assert.Equal(1, (int)GameFixture.Field(rail, "ejectidx"));
            g.Press(CTRL.DUP);
            Assert.Equal(0, (int)GameFixture.Field(rail, "ejectidx"));
            // A on the position, with 30 frames to settle, then right and A are expected to reach
            // EP_GAME_SETS; two more A presses put the ball in play.
            g.Press(CTRL.A, 30);
            g.Press(CTRL.DRIGHT);
            g.Press(CTRL.A);
            Assert.Equal(EnmPlays.EP_GAME_SETS, rail.playmode);
            g.Press(CTRL.A, 30);
            g.Press(CTRL.A);
            Assert.Equal(EnmPlays.EP_GAME_PLAY, rail.playmode);
            g.Frames(400);
            // START pauses the play and A resumes it.
            g.Press(CTRL.START);
            Assert.Equal(EnmPlays.EP_GAME_PAUSE, rail.playmode);
            g.Press(CTRL.A);
            Assert.Equal(EnmPlays.EP_GAME_PLAY, rail.playmode);
            // Up to 7200 frames, two minutes of game time, pressing A every eighth frame to shoot
            // whenever the ball is back.
            Assert.True(g.Until(() => rail.playmode == EnmPlays.EP_GAME_RESULT, 60 * 120, CTRL.A));
            Assert.True(rail.stageScore > 0);
            g.Frames(400);
            g.Press(CTRL.A);
            // The running score must be at least the stage score, so the stage's points are added
            // to it; stage 1 then comes on a new GamePlay, not the old one.
            Assert.True(g.Manager.scoreVal >= rail.stageScore);
            Assert.Equal(1, g.Manager.stageNo);
            Assert.Equal("GamePlay", g.Stack);
            Assert.NotSame(play, g.Top);
        }

        [Fact]
        public void MissAndGameOver_AHeartIsLostThenTheLastEndsTheGame()
        {
            g.Restart();
            g.Manager.SelectStage(0);
            // Two players and a score of 4000 are carried into the stage; with no presses after
            // the ball starts, nothing is shot and a miss follows.
            g.Manager.players = 2;
            g.Manager.scoreVal = 4000;
            g.Manager.RemoveAllScreen();
            g.Manager.AddScreen(new GamePlay());
            GamePlay play = (GamePlay)g.Top;
            BallOnRail rail = GameFixture.Rail(play);
            g.Frames(150, false);
            g.Press(CTRL.A, 30);
            g.Press(CTRL.A);
            Assert.True(g.Until(() => rail.playmode == EnmPlays.EP_GAME_MISS, 60 * 300));
            Assert.True(g.Until(() => rail.playmode == EnmPlays.EP_GAME_PLAY, 60 * 60));
            // After the miss one player is left, and the stage score still shows the 4000 carried
            // in.
            Assert.Equal(1, (int)GameFixture.Field(play, "players"));
            Assert.Equal(4000, rail.stageScore);
            // With no presses the last player is lost too, within 400 seconds, and A on GameOver
            // returns to the menu.
            Assert.True(g.Until(() => g.Top is GameOver, 60 * 400));
            g.Frames(60);
            g.Press(CTRL.A);
            Assert.Equal("BackgroundScreen,MenuScreen", g.Stack);
        }

        [Fact]
        public void EndOfTrial_TheThirdStageOfAStoryRunShowsTheTrialNotice()
        {
            g.Restart();
            g.Manager.ContDat(false);
            // Stage numbers count from 0, so 2 is the third stage; Restart left the game unpaid.
            g.Manager.stageNo = 2;
            g.Manager.RemoveAllScreen();
            g.Manager.AddScreen(new GamePlay());
            g.ClearStage();
            Assert.IsType<TrialScreen>(g.Top);
            g.Frames(60);
            g.Press(CTRL.A);
            Assert.Equal("BackgroundScreen,MenuScreen", g.Stack);
            // Restart deleted the save folder, and choosing a storage device creates
            // SaveRoot/StorageDevice, so an absent folder means the trial end never asked for a
            // device.
            Assert.False(Directory.Exists(g.SaveRoot));
        }

        [Fact]
        public void StoryProgression_FullVersionGoesToTheNextEventAndTheEndingUnlocksAll()
        {
            g.Restart();
            g.SetPaid(true);
            g.Manager.ContDat(false);
            // Paid this time, so clearing the third stage goes on to event 1 and stores stage 3 as
            // progress.
            g.Manager.stageNo = 2;
            g.Manager.RemoveAllScreen();
            g.Manager.AddScreen(new GamePlay());
            g.ClearStage();
            Assert.IsType<GameEvent>(g.Top);
            Assert.Equal(1, g.Manager.eventNo);
            Assert.Equal(3, g.Manager.Dat.stageNo);

            // Event 6 is played straight away; when it ends, all 24 stages are unlocked, every
            // lock entry is open and the stage resets to 0.
            g.Manager.eventNo = 6;
            g.Manager.RemoveAllScreen();
            g.Manager.AddScreen(new GameEvent());
            Assert.True(g.Until(() => g.Top is MenuScreen, 60 * 120, CTRL.A));
            Assert.Equal(24, g.Manager.Dat.unlockStage);
            Assert.All(g.Manager.selectLockTbl, Assert.True);
            Assert.Equal(0, g.Manager.stageNo);
        }

        [Fact]
        public void StageSelect_LockedStagesStayShutAndAStageResultGoesBackToTheMenu()
        {
            g.GoToMenu();
            // Entry 1 opens stage select. Restart unlocked stages up to 2, so stage 3, one press
            // down from 0, stays shut: A on it leaves the same screen on top.
            g.ChooseMenu(1);
            GameSelect select = Assert.IsType<GameSelect>(g.Top);
            g.Frames(40);
            g.Press(CTRL.DDOWN);
            Assert.Equal(3, (int)GameFixture.Field(select, "selectNo"));
            g.Press(CTRL.A);
            Assert.Same(select, g.Top);
            g.Press(CTRL.DUP);
            g.Press(CTRL.DRIGHT);
            g.Press(CTRL.DRIGHT);
            // Up and two rights reach stage 2; up again from the top row moves the cursor off the
            // stages, which sets menuSelFg.
            g.Press(CTRL.DUP);
            Assert.True((bool)GameFixture.Field(select, "menuSelFg"));
            g.Press(CTRL.DDOWN);
            g.Press(CTRL.DLEFT);
            g.Press(CTRL.DLEFT);
            // Down and two lefts return to stage 0; a stage picked here is played without the
            // story events.
            g.Press(CTRL.A);
            Assert.IsType<GamePlay>(g.Top);
            Assert.Equal(0, g.Manager.stageNo);
            Assert.False(g.Manager.IsEvent);
            g.ClearStage();
            // The cleared GamePlay may still be on the stack while it transitions off, so its name
            // is cut before the compare.
            Assert.Equal("BackgroundScreen,MenuScreen", g.Stack.Replace("GamePlay,", ""));
        }

        [Fact]
        public void Manual_ReadsThePagesForwardAndBackThenReturns()
        {
            g.GoToMenu();
            g.ChooseMenu(2);
            ManualScreen manual = Assert.IsType<ManualScreen>(g.Top);
            g.Frames(40);
            g.Press(CTRL.DRIGHT);
            // Right and A pick the reading choice; eight presses right still end on page 7, so
            // paging stops at the last page, and seven presses left reach page 0.
            g.Press(CTRL.A);
            for (int i = 0; i < 8; i++)
                g.Press(CTRL.DRIGHT);
            Assert.Equal(7, (int)GameFixture.Field(manual, "pageNo"));
            for (int i = 0; i < 7; i++)
                g.Press(CTRL.DLEFT);
            Assert.Equal(0, (int)GameFixture.Field(manual, "pageNo"));
            // Right and A on the last page go back to the menu.
            g.Press(CTRL.DRIGHT);
            g.Press(CTRL.A);
            Assert.IsType<MenuScreen>(g.Top);
        }

        [Fact]
        public void Options_SoundVolumeVibrationLanguageApplyOnBack()
        {
            g.GoToMenu();
            g.ChooseMenu(3);
            Assert.IsType<OptionScreen>(g.Top);
            g.Frames(40);
            // Right on the first line turns the sound off, which pauses the music; left turns it
            // on again.
            g.Press(CTRL.DRIGHT);
            Assert.True(Music.IsPaused);
            g.Press(CTRL.DLEFT);
            Assert.True(Music.IsPlaying && !Music.IsPaused);
            g.Press(CTRL.DDOWN);
            // Right on the volume line raises it one step; a volume of 51/50 shows the level is
            // kept as fiftieths, from 50 to 51.
            g.Press(CTRL.DRIGHT);
            Assert.Equal(51 / 50f, AudioManager.GetVolume());
            g.Press(CTRL.DDOWN);
            g.Press(CTRL.DRIGHT);
            g.Press(CTRL.DDOWN);
            g.Press(CTRL.DRIGHT);
            g.Press(CTRL.DDOWN);
            // Vibration and language are changed, then A on the last line goes back and the values
            // are expected in Dat.
            g.Press(CTRL.A);
            Assert.IsType<MenuScreen>(g.Top);
            Assert.Equal(51, g.Manager.Dat.soundVal);
            Assert.False(g.Manager.Dat.vibratFlag);
            Assert.True(g.Manager.Dat.langFlag);
            // Puts the volume back to 1, the 50/50 level from before the step up.
            AudioManager.SetVolume(1);
        }

        [Fact]
        public void BuyFullGame_NobodySignsInAndTheGameStaysInTrial()
        {
            g.GoToMenu();
            // Entry 4 is expected to call ShowSignIn, which only writes to the console; since no
            // gamer is ever signed in and nothing sets paid, the game stays in trial.
            Assert.Contains("sign-in", GameFixture.ConsoleOf(() => g.ChooseMenu(4)));
            Assert.IsType<MenuScreen>(g.Top);
            Assert.True(g.Manager.trialFlag);
        }

        [Fact]
        public void Exit_StopsAllSoundAndClosesTheGame()
        {
            g.GoToMenu();
            g.Frames(40);
            // Five presses down with two frames to settle reach entry 5, the last.
            for (int i = 0; i < 5; i++)
                g.Press(CTRL.DDOWN, 2);
            // Captured before A because, once the exit runs, Music is expected to be null.
            Cue music = Music;
            g.Frame(CTRL.A);
            try
            {
                g.Frame();
                Assert.True(music.IsStopped);
                Assert.Null(Music);
                Assert.True((bool)GameFixture.Field(g.Game, "_shouldExit"));
            }
            finally
            {
                // The game's private exit flag is cleared so the shared game keeps running for the
                // tests after this one.
                GameFixture.SetField(g.Game, "_shouldExit", false);
            }
        }

        [Fact]
        public void SaveAndLoad_FullVersionWritesDataDatAndTheTitleLoadsIt()
        {
            g.Restart();
            g.SetPaid(true);
            // One frame before saving; after SaveDat the bytes are captured and another frame
            // runs, because the device choice answers its callback on the next update of the
            // GamerServicesComponent.
            g.Frame();
            g.Manager.stageNo = 5;
            g.Manager.scoreVal = 1234;
            g.Manager.Dat.langFlag = true;
            g.Manager.SaveDat();
            byte[] saved = g.Manager.Dat.ToByte();
            g.Frame();
            // The device folder is StorageDevice under XDG_DATA_HOME, which GameFixture sets to
            // SaveRoot, and the container is a subfolder named after it.
            string file = Path.Combine(g.SaveRoot, "StorageDevice", "鉄きょんガール", "data.dat");
            Assert.Equal(saved, File.ReadAllBytes(file));

            // Reset to defaults so that the values seen after F1 can only come from the file.
            g.Manager.Dat.Copy(new SaveData());
            g.Manager.UnlockStage(2);
            g.PressKey(Keys.F1);
            // Saved stage 5 is loaded back as unlockStage 5 and score 1234 as the high score, so
            // stages 0 to 5 are open and 6 stays shut.
            Assert.Equal(5, g.Manager.Dat.unlockStage);
            Assert.Equal(1234, g.Manager.Dat.hiScoreVal);
            Assert.True(g.Manager.selectLockTbl[5]);
            Assert.False(g.Manager.selectLockTbl[6]);
            Assert.True(g.Manager.loadedFlag);
            Assert.True(g.Manager.Dat.langFlag);
        }

        [Fact]
        public void Sound_EveryCuePlaysTheMusicLoopsAndTheCategoryActs()
        {
            g.Restart();
            foreach (string name in new[] { "bgmbt7", "bgmclap", "bgmspring", "start", "select", "decision",
                                            "cansel", "damage", "doorcrash", "disappear", "Chains" })
                Assert.True(AudioManager.PlaySE(name).IsPlaying, name);
            AudioManager.PlayBGM("bgmclap");
            Cue first = Music;
            // Stopping the music and calling AudioManager.Update brings a new cue of the same
            // name, so the music is kept looping by replacing a stopped cue.
            first.Stop(AudioStopOptions.Immediate);
            AudioManager.Update();
            Assert.NotSame(first, Music);
            Assert.Equal("bgmclap", Music.Name);
            Assert.True(Music.IsPlaying);
            AudioManager.Pause();
            Assert.True(Music.IsPaused);
            AudioManager.Resume();
            Assert.False(Music.IsPaused);
            // Asking for 3 gives 2, so the volume is capped at 2; then it goes back to 1.
            AudioManager.SetVolume(3);
            Assert.Equal(2, AudioManager.GetVolume());
            AudioManager.SetVolume(1);
            Cue last = Music;
            AudioManager.Stop();
            Assert.True(last.IsStopped);
        }

        [Fact]
        public void Gamepad_StartOnAPadHandsThatPadTheGameAndVibrationFollowsTheOption()
        {
            g.Restart();
            try
            {
                // Starting on the second pad gives key 0 the PAD1 device with its stick read as
                // the pad, and records that pad's index.
                CController.InitPad(PlayerIndex.Two);
                Assert.Equal(CTRL_DEVICE.PAD1, CController.key[0].Device);
                Assert.True(CController.key[0].AnalogToPad);
                Assert.Equal(PlayerIndex.Two, CController.iPIndex);
                g.Frame();
                // No button is expected to read as held after a frame.
                Assert.Equal(0u, CController.key[0].uiButton);
            }
            finally
            {
                // The device goes back to NOTHING and the index to One, so the buttons that Frame
                // sets are not overwritten by reading a pad in later tests.
                CController.key[0].Device = CTRL_DEVICE.NOTHING;
                CController.iPIndex = PlayerIndex.One;
            }
            g.Manager.Dat.vibratFlag = false;
            g.Manager.SelectStage(0);
            g.Manager.AddScreen(new GamePlay());
            // A GamePlay built after vibration is switched off takes the setting over into its
            // rail.
            Assert.False(GameFixture.Rail((GamePlay)g.Top).vibratFlag);
        }

        [Fact]
        public void DebugMenu_ChangesTheStageAndEnemiesThenPlaysWithThem()
        {
            g.Restart();
            // With debugFlag set, F1 opens the debug menu; the enemy count starts at 6.
            g.Manager.debugFlag = true;
            g.PressKey(Keys.F1);
            g.Frames(40);
            Assert.Equal(6, g.Manager.debugEnemy);
            // Left on the first line is expected to give stage 1 with 8 enemies.
            g.Press(CTRL.DLEFT);
            Assert.Equal(1, g.Manager.Dat.stageNo);
            Assert.Equal(8, g.Manager.debugEnemy);
            g.Press(CTRL.DDOWN);
            // On the enemy line two lefts take the count from 8 to 10; two ups return to the top,
            // and A starts stage 1 with 10 balls on the rail.
            g.Press(CTRL.DLEFT);
            g.Press(CTRL.DLEFT);
            Assert.Equal(10, g.Manager.debugEnemy);
            g.Press(CTRL.DUP);
            g.Press(CTRL.DUP);
            g.Press(CTRL.A);
            GamePlay play = Assert.IsType<GamePlay>(g.Top);
            Assert.Equal(1, g.Manager.stageNo);
            Assert.Equal(10, (int)GameFixture.Field(GameFixture.Rail(play), "ballOnRailMax"));
        }

        [Fact]
        public void SafeAreaOverlay_IsStartedAndDrawsOverTheGame()
        {
            g.Restart();
            SafeAreaOverlay overlay = Assert.Single(g.Game.Components.OfType<SafeAreaOverlay>());
            // A higher DrawOrder draws the overlay after the screen manager; the direct Draw call
            // passes if it does not throw.
            Assert.True(overlay.DrawOrder > g.Manager.DrawOrder);
            overlay.Draw(new GameTime());
        }

        [Fact]
        public void ScreenTrace_WritesTheStackEachUpdate()
        {
            g.Restart();
            g.Manager.TraceEnabled = true;
            string output = GameFixture.ConsoleOf(() => g.Frames(2));
            g.Manager.TraceEnabled = false;
            // One line per update: two frames write two lines, names joined by a comma and a
            // space, unlike the comma alone in GameFixture.Stack.
            Assert.Equal(new[] { "BackgroundScreen, TitleScreen", "BackgroundScreen, TitleScreen" },
                output.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
