/*
 * The rules that the game rests on: stage data, save data, progress, storage failure, screen
 * transitions, input, and the monsters' and wigs' rules in play.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TekkyonGirl.Tests
{
    /// <summary>
    /// Every test in the "game" collection shares one GameFixture and its running game, so tests
    /// run one at a time, and each test that touches the manager calls Restart first.
    /// </summary>
    [Collection("game")]
    public class RuleTests
    {
        readonly GameFixture g;

        public RuleTests(GameFixture fixture)
        {
            g = fixture;
        }

        [Fact]
        public void Stage_ParsesHeadSetsAndRailsSkippingTheFifthCharacter()
        {
            // The four lines use ':', ';', ' ' and '=' as the fifth character, so the parser must
            // skip whatever sits there. The parse also has to accept more than one RAIL line and
            // negative numbers.
            Stage stage = new Stage(new[] { "HEAD:12,3,4,0.025", "SETS;2,10", "RAIL 28,2,0", "RAIL=6,10,-1" });
            Assert.Equal(new[] { 12, 3, 4 }, new[] { stage.ballMax, stage.waveMax, stage.wigMax });
            Assert.Equal(0.025f, stage.speed);
            Assert.Equal(new[] { new Vector2(2, 10) }, stage.ejectArray);
            Assert.Equal(2, stage.railArray.Length);
            Assert.Equal(new[] { 6f, 10f, -1f },
                new[] { stage.railArray[1].X, stage.railArray[1].Y, stage.railArray[1].Length });
        }

        [Fact]
        public void SaveData_BytesRoundTripWithScoresInTwoBytes()
        {
            SaveData data = new SaveData { players = 4, stageNo = 7, scoreVal = 300, unlockStage = 9,
                hiScoreVal = 65000, soundFlag = false, soundVal = 73, vibratFlag = true, langFlag = false };
            byte[] bytes = data.ToByte();
            // Scores take two bytes, high byte first: 300 is 1*256+44 and 65000 is 253*256+232.
            // The booleans become 0 or 1, and the array is twelve bytes long.
            Assert.Equal(new byte[] { 4, 7, 1, 44, 9, 253, 232, 0, 73, 1, 0, 0 }, bytes);
            SaveData back = new SaveData();
            back.FromByte(bytes);
            Assert.Equal(bytes, back.ToByte());
            Assert.Equal(bytes, new SaveData(bytes).ToByte());
        }

        [Fact]
        public void SaveDat_UnlockOnlyGrowsAndTheContinuePointIsKeptOnlyInAStoryRun()
        {
            g.Restart();
            g.SetPaid(true);
            g.Frame();
            // First save: a run started from stage select (stage 2). The unlock must not shrink
            // from 4 to 2, and the continue point is not saved. The manager's stage also drops
            // back to 0.
            g.Manager.Dat.unlockStage = 4;
            g.Manager.SelectStage(2);
            g.Manager.scoreVal = 500;
            g.Manager.SaveDat();
            Assert.Equal(4, g.Manager.Dat.unlockStage);
            Assert.Equal(0, g.Manager.Dat.stageNo);
            Assert.Equal(0, g.Manager.stageNo);
            Assert.Equal(500, g.Manager.Dat.hiScoreVal);

            // ContDat(false) starts a fresh story run. Saving at stage 7 raises the unlock to 7
            // and records stage, players and score as the continue point. The high score of 500
            // stays because 200 is lower.
            g.Manager.ContDat(false);
            g.Manager.stageNo = 7;
            g.Manager.players = 2;
            g.Manager.scoreVal = 200;
            g.Manager.SaveDat();
            Assert.Equal(7, g.Manager.Dat.unlockStage);
            Assert.Equal(new[] { 7, 2, 200, 500 },
                new[] { g.Manager.Dat.stageNo, g.Manager.Dat.players, g.Manager.Dat.scoreVal, g.Manager.Dat.hiScoreVal });
            Assert.Equal(7, g.Manager.stageNo);

            // At stage 24 the unlock still rises, but the test expects the continue point to stay
            // at 7 and the manager's stage to reset to 0.
            g.Manager.stageNo = 24;
            g.Manager.SaveDat();
            Assert.Equal(24, g.Manager.Dat.unlockStage);
            Assert.Equal(7, g.Manager.Dat.stageNo);
            Assert.Equal(0, g.Manager.stageNo);
        }

        [Fact]
        public void UnlockStageAndContDat_ProgressRules()
        {
            g.Restart();
            // A negative stage unlocks nothing. Stage 2 unlocks entries 0 through 2, and 30 leaves
            // no entry locked.
            g.Manager.UnlockStage(-1);
            Assert.DoesNotContain(true, g.Manager.selectLockTbl);
            g.Manager.UnlockStage(2);
            Assert.Equal(new[] { true, true, true, false }, g.Manager.selectLockTbl[0..4]);
            g.Manager.UnlockStage(30);
            Assert.DoesNotContain(false, g.Manager.selectLockTbl);

            g.Manager.Dat.stageNo = 7;
            g.Manager.Dat.scoreVal = 900;
            g.Manager.Dat.players = 1;
            // Continuing from saved data restores stage, score and players, sets eventNo to 2 and
            // makes IsEvent true. A fresh run gives stage 0, score 0 and 3 players.
            g.Manager.ContDat(true);
            Assert.Equal(new[] { 7, 2, 900, 1 },
                new[] { g.Manager.stageNo, g.Manager.eventNo, g.Manager.scoreVal, g.Manager.players });
            Assert.True(g.Manager.IsEvent);
            g.Manager.ContDat(false);
            Assert.Equal(new[] { 0, 0, 0, 3 },
                new[] { g.Manager.stageNo, g.Manager.eventNo, g.Manager.scoreVal, g.Manager.players });
        }

        [Fact]
        public void Storage_AFailedWriteReachesTheErrorMessageAndAMissingFileLoadsNothing()
        {
            g.Restart();
            g.SetPaid(true);
            g.Frame();
            string device = Path.Combine(g.SaveRoot, "StorageDevice");
            // The device folder exists, but it holds no save file. Loading then leaves loadedFlag
            // false, and unlockStage keeps its default of 2.
            Directory.CreateDirectory(device);
            g.Manager.LoadDat();
            g.Frame();
            Assert.False(g.Manager.loadedFlag);
            Assert.Equal(2, g.Manager.Dat.unlockStage);

            string container = Path.Combine(device, "鉄きょんガール");
            // A plain file now has the container's name, so the save cannot create its folder. The
            // test captures console output to check that the failure is reported rather than
            // thrown.
            Directory.Delete(container, true);
            File.WriteAllText(container, "not a folder");
            Assert.Contains("[エラー] 書き込み失敗", GameFixture.ConsoleOf(g.Manager.SaveDat));
        }

        [Fact]
        public void Screens_TransitionOnThenExitAtOnceOrAfterTheirTransitionOff()
        {
            g.Restart();
            GameScreen title = g.Top;
            Assert.Equal(ScreenState.TransitionOn, title.ScreenState);
            // After 61 frames the title has finished fading in: position 0 and full alpha of 255.
            g.Frames(61);
            Assert.Equal(ScreenState.Active, title.ScreenState);
            Assert.Equal(0f, title.TransitionPosition);
            Assert.Equal(255, title.TransitionAlpha);

            // Removing all screens leaves only the background, which is marked as exiting. Halfway
            // through its fade-out, after 30 frames, alpha sits near the middle of 0..255. After
            // 31 more frames the stack is empty.
            g.Manager.RemoveAllScreen();
            Assert.Equal("BackgroundScreen", g.Stack);
            GameScreen background = g.Top;
            Assert.True(background.IsExiting);
            g.Frames(30);
            Assert.Equal(ScreenState.TransitionOff, background.ScreenState);
            Assert.InRange(background.TransitionAlpha, 100, 155);
            g.Frames(31);
            Assert.Empty(g.Manager.GetScreens());
            // The game is restarted so that later tests in the shared fixture find screens again.
            g.Restart();
        }

        [Fact]
        public void Keyboard_RightArrowGoesForwardAndAHeldKeyRepeats()
        {
            CKeyStatus keys = new CKeyStatus { Device = CTRL_DEVICE.KEYBOARD };
            // The key list is read by reflection and is shared by the whole process. The finally
            // block has to remove the keys, or they would stay pressed in later tests.
            List<Keys> down = (List<Keys>)GameFixture.Field(typeof(Keyboard), "_keys");
            down.Add(Keys.Right);
            try
            {
                keys.Update();
                Assert.True(keys.PadStatJust(CTRL.DRIGHT));
                Assert.False(keys.PadStatJust(CTRL.DLEFT));
                int repeats = 0;
                // Over 24 more updates with Right held, the press is never "just" again. The
                // repeat fires exactly twice in that span.
                for (int i = 0; i < 24; i++)
                {
                    keys.Update();
                    Assert.False(keys.PadStatJust(CTRL.DRIGHT));
                    if (keys.PadStatRepeat(CTRL.DRIGHT)) repeats++;
                }
                Assert.Equal(2, repeats);
                down.Add(Keys.Left);
                keys.Update();
                // Left is pressed while Right is still held, yet the mask holds only the DRIGHT
                // bit.
                Assert.Equal(1u << (int)CTRL.DRIGHT, keys.uiButton);
            }
            finally
            {
                down.Remove(Keys.Right);
                down.Remove(Keys.Left);
            }
        }

        /// <summary>
        /// Stage 0's play field, its balls held still: the shooter at (2, 10) shoots right.
        /// </summary>
        BallOnRail StillRail(params int[] types)
        {
            // The stage data comes from the real content, so the rail layout matches play. Both
            // speeds are then zeroed so the balls stay where they are placed.
            Stage stage = new Stage(g.Manager.Content.Load<string[]>("Stages/STAG00"));
            BallOnRail rail = new BallOnRail(g.Manager.Content, g.Game.GraphicsDevice.Viewport, stage);
            GameFixture.SetField(rail, "stageSpeed", 0f);
            GameFixture.SetField(rail, "Speed", 0f);
            Ball[] balls = (Ball[])GameFixture.Field(rail, "ballList");
            for (int i = 0; i < types.Length; i++)
            {
                balls[i].Type = types[i];
                // The balls are spaced 2.8 apart from 26, so three balls sit at 26, 28.8 and 31.6.
                balls[i].Pos = 26 + i * 2.8f;
            }
            // The rail is told it holds only these balls, and that the stage's full ball total has
            // already been fed. The clear expected in the wave test rests on these counts.
            GameFixture.SetField(rail, "BallCount", types.Length);
            GameFixture.SetField(rail, "TotalCount", stage.ballMax);
            rail.playmode = EnmPlays.EP_GAME_PLAY;
            return rail;
        }

        static void Run(BallOnRail rail, int updates)
        {
            // Each step advances one 1/60 s frame, with total time starting at 10 s. For example,
            // step 60 runs at 11 s.
            for (int i = 0; i < updates; i++)
                rail.Update(new GameTime(TimeSpan.FromSeconds(10 + i / 60.0), TimeSpan.FromSeconds(1 / 60.0)));
        }

        [Fact]
        public void BallOnRail_ThreeAlikeInARowVanishAndTheLastOfTheWaveClearsTheStage()
        {
            // Types 1, 1 and 2 form no run of three, so after a full second nothing vanishes and
            // the score stays 0.
            BallOnRail mixed = StillRail(1, 1, 2);
            Run(mixed, 60);
            Assert.True(mixed.IsBallCount());
            Assert.Equal(0, mixed.stageScore);

            BallOnRail rail = StillRail(2, 2, 2);
            Run(rail, 1);
            Ball[] balls = (Ball[])GameFixture.Field(rail, "ballList");
            // After one update all three matching balls are fading. The middle one carries the 100
            // points, and this counts as the first combo.
            Assert.All(balls[0..3], b => Assert.True(b.Alpha < 1));
            Assert.Equal(100, balls[1].Score);
            Assert.Equal(1, rail.stageCombo);
            // Once the fade ends the rail is empty, and because the whole stage total was fed,
            // play moves to EP_GAME_CLEAR.
            Run(rail, 60);
            Assert.False(rail.IsBallCount());
            Assert.Equal(100, rail.stageScore);
            Assert.Equal(EnmPlays.EP_GAME_CLEAR, rail.playmode);
        }

        [Fact]
        public void BallOnRail_AMonsterTakesTenHitsChangingStateAndTheEleventhKnocksItOff()
        {
            BallOnRail rail = StillRail(0);
            Ball monster = ((Ball[])GameFixture.Field(rail, "ballList"))[0];
            // Each shot travels right from the shooter into the type 0 ball. The 40 updates let
            // the shot land before the check. Each hit raises State by one, and the ball stays
            // fully visible.
            for (int hit = 1; hit <= 10; hit++)
            {
                rail.ShotBall();
                Run(rail, 40);
                Assert.Equal(hit, monster.State);
                Assert.Equal(1f, monster.Alpha);
            }
            // The eleventh hit starts the fade, and once it ends the stage score is 20.
            rail.ShotBall();
            Run(rail, 20);
            Assert.True(monster.Alpha < 1);
            Run(rail, 60);
            Assert.Equal(20, rail.stageScore);
        }

        [Fact]
        public void Wig_TakesDamageThenBreaksAndFadesAway()
        {
            Wig wig = new Wig(0);
            Assert.False(wig.DamageFlag());
            // Three hits raise DamageType one step each, from 1 to 3, and set the damage flag.
            // Only the fourth hit crushes the wig.
            for (int hit = 1; hit <= 3; hit++)
            {
                wig.DamageAdd(0);
                Assert.Equal(hit, wig.DamageType());
            }
            Assert.True(wig.DamageFlag());
            Assert.False(wig.GetPatt1Crush());
            wig.DamageAdd(0);
            Assert.True(wig.GetPatt1Crush());
            Assert.False(wig.DeadFlag());
            // About two-thirds of a second of frames finishes the fade. The test then expects the
            // wig to be dead and pos0 to be non-zero.
            for (int i = 0; i < 40; i++)
                wig.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0)));
            Assert.True(wig.DeadFlag());
            Assert.NotEqual(Vector2.Zero, wig.pos0);
        }
    }
}
