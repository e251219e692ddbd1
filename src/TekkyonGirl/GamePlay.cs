/*
 * Runs one stage of play as a screen. LoadContent reads the stage file, applies debug overrides
 * and carries score and lives from ScreenManager into a BallOnRail. Update drives a coarse
 * counter, startTime, that ticks once a second (every 800 ms on the result screen) and cannot
 * advance while paused. That counter times the READY and GO banners, the result lines and the
 * input lockouts. Update then dispatches on ballOnRail.playmode to one handler per phase; the
 * handlers move playmode between setup, play, pause, miss, clear and result, and on leaving they
 * hand score and lives back to ScreenManager before adding the next screen. Draw follows the same
 * phases.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace TekkyonGirl
{
    public class GamePlay : GameScreen
    {
        /// <summary>
        /// Frame indices into the title-font sheet. The order must match TitleSize and the sheet,
        /// and ET_MAX is the frame count passed to SignBoard.
        /// </summary>
        private enum EnmTitles
        {
            ET_GAME_READY,
            ET_GAME_START,
            ET_GAME_CLEAR,
            ET_GAME_MISS,
            ET_GAME_OVER,
            ET_GAME_PAUSE,
            ET_MAX,
        };

        /// <summary>
        /// Each remaining life adds this to the clear bonus; for example, 3 lives give 300.
        /// </summary>
        private const int PLAYER_BONUS = 100;   // 残機ボーナス
        /// <summary>
        /// Paid per second left under one minute: a clear at 45 s gives (60 - 45) * 200 = 3000.
        /// </summary>
        private const int TIME_BONUS = 200;     // タイムボーナス
        /// <summary>
        /// Score step for an extra life. The threshold is the next multiple of this above the score
        /// carried into the stage.
        /// </summary>
        private const int ONEUP_VALUE = 10000;  // １ＵＰ獲得スコア
        /// <summary>
        /// One vector per title frame, indexed by EnmTitles and passed to SignBoard.Draw together
        /// with the frame number.
        /// </summary>
        private static Vector2[] TitleSize = 
        {
            new Vector2(304, 68),   // コロガシ　　READY
            new Vector2(508, 70),   // コロガシ　　ＧＯ！
            new Vector2(508, 70),   // ゲームクリア
            new Vector2(194, 64),   // ロストボール
            new Vector2(492, 68),   // ゲームオーバー
            new Vector2(262, 70),   // ゲームポーズ
        };

        private Texture2D itemHart;
        private Texture2D oukanImg;
        private Texture2D iconKurin;
        private Texture2D iconWave;
        private WindFrame winf;
        private WindFrame winSel;
        private WindFrame winInfo;
        BallOnRail ballOnRail;
        private SignBoard titleImg;
        private Fade bgPicture;
        /// <summary>
        /// Lives count, copied from ScreenManager at load and written back only when the result
        /// screen is confirmed.
        /// </summary>
        private int players;
        /// <summary>
        /// Seconds of actual play. It counts only in play mode after startTime passes 4, and it is
        /// reset on a miss.
        /// </summary>
        private int playTime;
        /// <summary>
        /// Phase clock in ticks. It is capped at 8 and zeroed at phase changes, and the handlers
        /// compare it with small thresholds.
        /// </summary>
        private int startTime;
        /// <summary>
        /// Ticks spent in miss or clear mode; it delays those handlers.
        /// </summary>
        private int lossTime;
        private int infoKurinMax;
        private int infoWaveMax;
        private bool oukanFlg;
        private float oukanDir;
        /// <summary>
        /// Total game milliseconds at the last oukanDir swing, which limits swings to one per 100
        /// ms.
        /// </summary>
        private double oukanTime;
        /// <summary>
        /// Total game milliseconds at the last startTime tick.
        /// </summary>
        private double offsetTime;
        /// <summary>
        /// Clear bonus computed in GameClearControl. It is added to the displayed score at result
        /// tick 5 and to the carried score on confirm.
        /// </summary>
        private int bonus;
        private bool oneupFlg;
        /// <summary>
        /// Score shown on the result screen: the stage score, plus the bonus from tick 5 on.
        /// </summary>
        private int score;
        /// <summary>
        /// True while the yes/no confirm window of the setup phase is open.
        /// </summary>
        private bool settsFlg;
        /// <summary>
        /// The answer currently selected in that window; true means yes.
        /// </summary>
        private bool settsYNFlg;
        private int titleFontCnt;
        private int pauseSelNo;
        private float missDir;
        /// <summary>
        /// Falls from 1 to 0 by 0.02 per update after a score change, so the flash lasts 50
        /// updates.
        /// </summary>
        private float scoreAlpha;
        private bool scoreAnmFlg;
        private int scoreOldValue;
        private int oneUpScore;

        public GamePlay()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.25);
        }

        public override void LoadContent()
        {
            ScreenManager.SetGameScene(EnmScenes.ES_GAME_PLAY);
            bgPicture = new Fade(ScreenManager.Content, "Screens/Tower04");
            itemHart = ScreenManager.Content.Load<Texture2D>("Materials/PlayHart");
            oukanImg = ScreenManager.Content.Load<Texture2D>("Materials/oukan");
            iconKurin = ScreenManager.Content.Load<Texture2D>("Materials/iconKurin");
            iconWave = ScreenManager.Content.Load<Texture2D>("Materials/iconWave");
            titleImg = new SignBoard(ScreenManager.Content, "Screens/TitleFont", 1, (int)EnmTitles.ET_MAX, ScreenManager.GraphicsDevice.Viewport);

            // The stage number is padded to two digits, so stage 3 loads Stages/STAG03.
            Stage stage = new Stage(ScreenManager.Content.Load<string[]>("Stages/STAG" + ScreenManager.stageNo.ToString("00")));
            stage.stageNo = ScreenManager.stageNo;
            // The info counts are read before the debug overrides, so the setup HUD shows the
            // file's values.
            infoKurinMax = stage.ballMax;
            infoWaveMax = stage.waveMax;
            if (ScreenManager.debugFlag)
            {
                stage.ballMax = ScreenManager.debugEnemy;
                stage.waveMax = ScreenManager.debugWave;
                stage.wigMax = ScreenManager.debugWigs;
                stage.speed = ScreenManager.debugSpeed;
            }
            ballOnRail = new BallOnRail(ScreenManager.Content, ScreenManager.GraphicsDevice.Viewport, stage);
            // The score carries over through ScreenManager. scoreOldValue starts equal to it, so
            // no score flash plays at load.
            ballOnRail.stageScore = ScreenManager.scoreVal;
            scoreOldValue = ballOnRail.stageScore;
            scoreAnmFlg = false;
            players = ScreenManager.players;
            ballOnRail.vibratFlag = ScreenManager.Dat.vibratFlag;
            ballOnRail.waitFlag = false;
            // Next multiple of ONEUP_VALUE above the carried score. From 23450: 23450 / 10000 *
            // 10000 = 20000, plus 10000 gives 30000. An exact 20000 also gives 30000.
            oneUpScore = (scoreOldValue / ONEUP_VALUE * ONEUP_VALUE) + ONEUP_VALUE;
            winf = new WindFrame(ScreenManager.Content, ScreenManager.GraphicsDevice.Viewport);
            winf.SetWinSize(384, 128);
            winSel = new WindFrame(ScreenManager.Content, ScreenManager.GraphicsDevice.Viewport);
            winInfo = new WindFrame(ScreenManager.Content, ScreenManager.GraphicsDevice.Viewport);
            // With startTime at 0, GameSetsBeforeControl refuses A until two ticks have passed.
            playTime = 0;
            startTime = 0;
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            winf.Update(gameTime);
            winInfo.Update(gameTime);

            // The title banner is not animated during setup.
            if (!ballOnRail.playmode.Equals(EnmPlays.EP_GAME_SETS))
            {
                titleImg.Update(gameTime);
            }

            // Pause freezes the tick clock, the rail and the score flash; only the pause handler
            // in the switch below still runs.
            if (!ballOnRail.playmode.Equals(EnmPlays.EP_GAME_PAUSE))
            {
                // Ticks come every 1000 ms in play and every 800 ms on the result screen, so the
                // result lines appear faster.
                int addTime = ballOnRail.playmode.Equals(EnmPlays.EP_GAME_RESULT) ? 800 : 1000;
                // offsetTime starts at 0, so the first update ticks at once whenever game time is
                // already past addTime.
                if (((offsetTime + addTime) < gameTime.TotalGameTime.TotalMilliseconds))
                {
                    offsetTime = gameTime.TotalGameTime.TotalMilliseconds;
                    // Saturating at 8 keeps startTime from growing without bound, so the threshold
                    // checks stay stable.
                    startTime = startTime < 8 ? startTime + 1 : 8;
                    // playTime starts only after the READY and GO banners, at tick 5.
                    if (startTime > 4 && ballOnRail.playmode.Equals(EnmPlays.EP_GAME_PLAY))
                    {
                        playTime++;
                    }
                    if (ballOnRail.playmode.Equals(EnmPlays.EP_GAME_MISS) || ballOnRail.playmode.Equals(EnmPlays.EP_GAME_CLEAR))
                    {
                        lossTime++;
                    }
                    // Plays a sound on result ticks 1 to 5, one for each line as it appears.
                    if (startTime < 6 && ballOnRail.playmode.Equals(EnmPlays.EP_GAME_RESULT))
                    {
                        AudioManager.PlaySE("damage");
                    }
                    if (ballOnRail.playmode.Equals(EnmPlays.EP_GAME_RESULT))
                    {
                        // At tick 5 the displayed score takes the bonus. At tick 6 the info window
                        // is sized and GameResultControl starts accepting A.
                        if (startTime == 5)
                        {
                            score += bonus;
                        }
                        if (startTime == 6)
                        {
                            winInfo.SetWinSize(288, 48);
                        }
                    }
                }
                // While oukanFlg is set, oukanDir alternates between +10 and -10 every 100 ms;
                // starting from 0 it goes to +10. Draw uses it as a rotation in degrees.
                if (oukanTime + 100 < gameTime.TotalGameTime.TotalMilliseconds)
                {
                    oukanTime = gameTime.TotalGameTime.TotalMilliseconds;
                    if (oukanFlg)
                    {
                        oukanDir = oukanDir > 0 ? -10 : 10;
                    }
                }
                // The rail only advances once playTime is at least 1, while ChainUpdate runs on
                // every unpaused update.
                if (playTime > 0)
                {
                    ballOnRail.Update(gameTime);
                }
                ballOnRail.ChainUpdate(gameTime);

                // Any change in stageScore restarts the fade. scoreOldValue is the value drawn, so
                // the flash shows the new total.
                if (scoreOldValue != ballOnRail.stageScore)
                {
                    scoreAnmFlg = true;
                    scoreAlpha = 1;
                    scoreOldValue = ballOnRail.stageScore;
                }
                if (scoreAnmFlg)
                {
                    scoreAlpha = MathHelper.Max(scoreAlpha - 0.02f, 0);
                    scoreAnmFlg = scoreAlpha == 0 ? false : true;
                }
            }

            switch (ballOnRail.playmode)
            {
                case EnmPlays.EP_GAME_SETS:
                    if (settsFlg)
                    {
                        GameSetsAfterControl();
                    }
                    else
                    {
                        GameSetsBeforeControl();
                    }
                    break;
                case EnmPlays.EP_GAME_PLAY:
                    GamePlayControl();
                    break;

                case EnmPlays.EP_GAME_CLEAR:
                    GameClearControl();
                    break;
                case EnmPlays.EP_GAME_MISS:
                    // While IsBallCount is true, lossTime is reset on every update and missDir
                    // flips between +5 and -5, which shakes the miss banner. Once it turns false,
                    // GameMissControl's four-tick delay starts counting.
                    titleImg.SetFade(EnmTran.ETT_NONE, EnmSpeed.ETT_SLOW);
                    if (ballOnRail.IsBallCount())
                    {
                        lossTime = 0;
                        oukanFlg = true;
                        missDir = missDir > 0 ? -5 : 5;
                    }
                    else
                    {
                        oukanFlg = false;
                        GameMissControl();
                    }
                    break;
                // The result and next-stage modes share one handler.
                case EnmPlays.EP_GAME_RESULT:    // リザルト画面
                case EnmPlays.EP_NEXT_STAGE:
                    GameResultControl();
                    break;

                case EnmPlays.EP_GAME_PAUSE:
                    GamePauseControl();
                    break;
            }
        }

        /// <summary>
        /// プレイ前の準備
        /// </summary>
        private void GameSetsBeforeControl()
        {
            // Held directions repeat: right or down steps the eject position by -1, left or up by
            // +1.
            if (CController.key[0].PadStatRepeat(CTRL.DRIGHT) ||
                CController.key[0].PadStatRepeat(CTRL.DDOWN))
            {
                ballOnRail.SetEjectPos(-1);
                AudioManager.PlaySE("select");
            }
            if (CController.key[0].PadStatRepeat(CTRL.DLEFT) ||
                CController.key[0].PadStatRepeat(CTRL.DUP))
            {
                ballOnRail.SetEjectPos(1);
                AudioManager.PlaySE("select");
            }

            // Direction input works at once, but A is ignored until two ticks have passed since
            // load.
            if (startTime < 2)
            {
                return;
            }
            // ＡボタンでＯＫ画面へ
            if (CController.key[0].PadStatJust(CTRL.A))
            {
                AudioManager.PlaySE("decision");
                // The taller window holds the yes/no choice, and yes is preselected.
                winf.SetWinSize(384, 192);
                settsFlg = true;
                settsYNFlg = true;
            }
        }

        /// <summary>
        /// 開始前の確認画面
        /// </summary>
        private void GameSetsAfterControl()
        {
            // Either horizontal direction toggles between the two answers.
            if (CController.key[0].PadStatRepeat(CTRL.DRIGHT) ||
                CController.key[0].PadStatRepeat(CTRL.DLEFT))
            {
                AudioManager.PlaySE("select");
                settsYNFlg = !settsYNFlg;
            }
            // ＡボタンでＯＫならばゲームスタート
            if (CController.key[0].PadStatJust(CTRL.A))
            {
                // Yes starts play. The rail is re-initialised and startTime is zeroed, so the
                // READY and GO banners and the five-tick input lockout run again.
                if (settsYNFlg)
                {
                    ballOnRail.Initialize();
                    ballOnRail.playmode = EnmPlays.EP_GAME_PLAY;
                    AudioManager.PlayBGM("bgmclap");
                    AudioManager.PlaySE("decision");
                    startTime = 0;
                    lossTime = 0;
                    oukanFlg = false;
                    oukanDir = 0;
                    titleImg.SetFade(EnmTran.ETT_IN, EnmSpeed.ETT_QUICK);
                    titleImg.SetScal(EnmTran.ETT_IN, EnmSpeed.ETT_QUICK);
                }
                // Both answers shrink the window back to 128 high and restore yes as the default,
                // so No returns to eject selection.
                winf.SetWinSize(384, 128);
                settsFlg = false;
                settsYNFlg = true;
            }
        }

        /// <summary>
        /// プレイ中の操作
        /// </summary>
        private void GamePlayControl()
        {
            // At tick 2 the READY banner fades out with a bounce. Input is then ignored until tick
            // 5, when the GO banner ends and playTime starts counting.
            if (startTime == 2)
            {
                titleImg.SetFade(EnmTran.ETT_OUT, EnmSpeed.ETT_QUICK);
                titleImg.SetBound(1.4f, 40.0f, 0.0f);
            }
            if (startTime < 5)
            {
                return;
            }

            if (CController.key[0].PadStatValue(CTRL_ANALOG.LX) != 0 ||
                CController.key[0].PadStatValue(CTRL_ANALOG.LY) != 0)
            {
                float moveLx = CController.key[0].PadStatValue(CTRL_ANALOG.LX);
                float moveLy = CController.key[0].PadStatValue(CTRL_ANALOG.LY);
                // Atan2 takes y first; a stick pushed along +LX alone gives an angle of 0.
                float dStick = (float)Math.Atan2(moveLy, moveLx);

                ballOnRail.RollDir(dStick);
            }
            if (CController.key[0].PadStatJust(CTRL.A))
            {
                ballOnRail.ShotBall();
                AudioManager.PlaySE("Chains");
                titleFontCnt = (titleFontCnt + 1) % 6;
            }

            // Start enters pause, and pauseSelNo 0 preselects resume.
            if (CController.key[0].PadStatJust(CTRL.START))
            {
                ballOnRail.playmode = EnmPlays.EP_GAME_PAUSE;
                AudioManager.PlaySE("start");
                titleImg.SetFade(EnmTran.ETT_NONE, EnmSpeed.ETT_QUICK);
                titleImg.SetBound(1.0f, 20.0f, -10.0f);
                pauseSelNo = 0;
            }
        }

        /// <summary>
        /// ポーズ中の操作
        /// </summary>
        private void GamePauseControl()
        {
            if (CController.key[0].PadStatRepeat(CTRL.DUP) ||
                CController.key[0].PadStatRepeat(CTRL.DDOWN))
            {
                AudioManager.PlaySE("select");
                // With two options, up and down both simply toggle the selection.
                pauseSelNo = (pauseSelNo + 1) % 2;
            }

            // Once ExitScreen has begun the off transition, further A presses are ignored.
            if (CController.key[0].PadStatJust(CTRL.A) && !IsExiting)
            {
                if (pauseSelNo == 0)
                {
                    ballOnRail.playmode = EnmPlays.EP_GAME_PLAY;
                    AudioManager.PlaySE("decision");
                }
                else
                {
                    // Quit goes back to the menu without writing score or lives to ScreenManager.
                    ScreenManager.AddScreen(new BackgroundScreen());
                    ScreenManager.AddScreen(new MenuScreen());
                    ExitScreen();
                    AudioManager.PlayBGM("bgmbt7");
                    AudioManager.PlaySE("cansel");
                }
            }
        }

        /// <summary>
        /// ゲームクリア
        /// </summary>
        private void GameClearControl()
        {
            // The banner is restarted on every update while lossTime is still 0; the rest waits
            // until lossTime reaches 3.
            if (lossTime == 0)
            {
                titleImg.SetFade(EnmTran.ETT_IN, EnmSpeed.ETT_SLOW);
                titleImg.SetScal(EnmTran.ETT_IN, EnmSpeed.ETT_SLOW);
            }

            if (lossTime < 3)
            {
                return;
            }

            ballOnRail.playmode = EnmPlays.EP_GAME_RESULT;

            // スコア対応
            bonus = players * PLAYER_BONUS;
            // The time bonus applies only under one minute, where playTime % 60 equals playTime.
            // With 2 lives and 45 s: 200 + 15 * 200 = 3200.
            if (playTime / 60 < 1)
            {
                bonus += (60 - (playTime % 60)) * TIME_BONUS;
            }
            // One extra life if stage score plus bonus passes the threshold. With a threshold of
            // 30000, 28000 + 3200 = 31200 earns it; at most one life is added per clear.
            oneupFlg = oneUpScore < (ballOnRail.stageScore + bonus) ? true : false;
            players = oneupFlg ? players + 1 : players;
            score = ballOnRail.stageScore;
            // startTime restarts so the result lines are revealed one per tick.
            startTime = 0;

            // The window is 70 wider when langFlag is false; GameResultDraw uses the same width.
            int langWidth = ScreenManager.Dat.langFlag ? 0 : 70;
            winf.SetWinSize(450 + langWidth, 432);
            AudioManager.PlaySE("decision");
            titleImg.SetFade(EnmTran.ETT_OUT, EnmSpeed.ETT_QUICK);
            titleImg.SetScal(EnmTran.ETT_OUT, EnmSpeed.ETT_QUICK);
        }

        /// <summary>
        /// リザルト画面操作
        /// </summary>
        private void GameResultControl()
        {
            // A is accepted only from tick 6, once every result line is shown.
            if (startTime < 6)
            {
                return;
            }

            if (CController.key[0].PadStatJust(CTRL.A) && !IsExiting)
            {
                // The bonus enters the carried score only here, and lives go back to ScreenManager
                // before SaveDat.
                ScreenManager.scoreVal = ballOnRail.stageScore + bonus;
                ScreenManager.players = players;

                // Outside IsEvent the run ends and returns to the menu; inside it, the stage
                // advances.
                if (!ScreenManager.IsEvent)
                {
                    // Ａボタンでリザルト画面終了
                    ScreenManager.SaveDat();
                    AudioManager.PlayBGM("bgmbt7");
                    ScreenManager.AddScreen(new BackgroundScreen());
                    ScreenManager.AddScreen(new MenuScreen());
                    ExitScreen();
                }
                else
                {
                    // stageNo is incremented before saving and before the modulo test. Finishing
                    // stage 2 makes it 3, which leads to an event, or to the trial screen when
                    // trialFlag is set; other stages chain straight into a new GamePlay.
                    ScreenManager.stageNo++;
                    ScreenManager.SaveDat();
                    ScreenManager.UnlockStage(ScreenManager.Dat.unlockStage);
                    // ３ステージ毎にイベント
                    if ((ScreenManager.stageNo % 3) == 0)
                    {
                        // 体験版は体験版終了へ
                        if (ScreenManager.trialFlag)
                        {
                            ScreenManager.AddScreen(new TrialScreen());
                        }
                        else
                        {
                            // eventNo is only advanced on the full-game path.
                            ScreenManager.eventNo++;
                            ScreenManager.AddScreen(new GameEvent());
                        }

                    }
                    else
                    {
                        ScreenManager.AddScreen(new GamePlay());
                    }
                    ScreenManager.RemoveScreen(this);
                    AudioManager.PlaySE("decision");
                }
            }
        }

        /// <summary>
        /// ミス時処理
        /// </summary>
        private void GameMissControl()
        {
            // Waits four ticks after IsBallCount turns false.
            if (lossTime < 4)
            {
                return;
            }

            // 残機が無くなったらゲームオーバ
            if (players <= 1)
            {
                ScreenManager.SetGameScene(EnmScenes.ES_GAME_OVER);
                ballOnRail.playmode = EnmPlays.EP_GAME_OVER;
                players = 0;
                ScreenManager.AddScreen(new GameOver());
                ExitScreen();
            }
            else
            {
                // Otherwise a life is spent and the stage restarts: the score returns to the value
                // carried in at stage start, and playTime returns to 0.
                players--;
                ballOnRail.Initialize();
                ballOnRail.playmode = EnmPlays.EP_GAME_PLAY;
                ballOnRail.stageScore = ScreenManager.scoreVal;
                scoreOldValue = ballOnRail.stageScore;
                playTime = 0;
                lossTime = 0;
                oukanFlg = false;
                oukanDir = 0;
            }
            // Vibration is stopped on both paths.
            GamePad.SetVibration(CController.iPIndex, 0, 0);
            AudioManager.PlaySE("decision");
        }

        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            SpriteBatch spBatch = ScreenManager.SpriteBatch;

            ScreenManager.spBatchBegin();
            bgPicture.Draw(spBatch, viewport.Width, viewport.Height, TransitionAlpha);
            spBatch.End();

            // The background and the rail draw in separate batches; the result screen replaces the
            // play HUD.
            ballOnRail.Draw(ScreenManager);

            if (ballOnRail.playmode.Equals(EnmPlays.EP_GAME_RESULT))
            {
                GameResultDraw();
            }
            else
            {
                GamePlayDraw();
            }
        }

        private void GamePlayDraw()
        {
            SpriteBatch spBatch = ScreenManager.SpriteBatch;
            FontManager spFont = ScreenManager.Font;

            ScreenManager.spBatchBegin();
            // lang is 0 when langFlag is true and 1 otherwise; it selects the row of each
            // MessageTable array.
            int lang = ScreenManager.Dat.langFlag ? 0 : 1;
            spFont.DrawStringJ(spBatch, MessageTable.SelectStageNames[lang, ScreenManager.stageNo], 60, 34);

            if (ballOnRail.playmode.Equals(EnmPlays.EP_GAME_SETS))
            {
                spBatch.Draw(iconKurin, new Vector2(320, 16), Color.White);
                spFont.DrawStringJ(spBatch, "  X  " + infoKurinMax.ToString(), 400, 34);
                spBatch.Draw(iconWave, new Vector2(500, 16), Color.White);
                spFont.DrawStringJ(spBatch, "  X  " + infoWaveMax.ToString(), 580, 34);
                int x, y;

                if (!settsFlg)
                {
                    winf.MessageDraw(spBatch, 200, 384, 128);
                    x = winf.sx + 24;
                    y = winf.sy + 20;
                    // The text waits until winf.IsOpen() returns false.
                    if (!winf.IsOpen())
                    {
                        string lbName = string.Format(MessageTable.SetsMessages[lang, 0], ballOnRail.GetEjectMax());
                        spFont.DrawStringJ(spBatch, lbName, x, y);
                    }
                }
                else
                {
                    winf.MessageDraw(spBatch, 200, 384, 192);

                    x = winf.sx + 24;
                    y = winf.sy + 20;
                    if (!winf.IsOpen())
                    {
                        // The selector frame sits at x + 48 for yes and x + 180 for no.
                        int dXPs = !settsYNFlg ? 180 : 48;
                        winSel.MessageDraw(spBatch, x + dXPs, y + 96, 96, 64);
                        spFont.DrawStringJ(spBatch, MessageTable.SetsMessages[lang, 1], x, y);
                    }
                }
            }
            else
            {
                // One heart per remaining life, spaced by the texture width.
                for (int i = 0; i < players; i++)
                {
                    spBatch.Draw(itemHart, new Vector2(120 + (i * itemHart.Width), 510), Color.White);
                }
                Rectangle oukanRect = new Rectangle(0, 0, oukanImg.Width, oukanImg.Height);
                float rotation = MathHelper.ToRadians(oukanDir);
                // The origin is the bottom centre, and the position adds it back, so the unrotated
                // image's top-left sits at (50, 480) and the rotation pivots on its base.
                Vector2 origin = new Vector2(oukanImg.Width / 2, oukanImg.Height);
                spBatch.Draw(oukanImg, new Vector2(50, 480) + origin, oukanRect, Color.White, rotation, origin, 1.0f, SpriteEffects.None, 0f);

                // For example, 125 s shows as 02:05.
                int disMin = playTime / 60;
                int disSec = playTime % 60;

                spFont.DrawStringJ(spBatch, "TIME " + disMin.ToString("00") + ":" + disSec.ToString("00"), 340, 34);

                spFont.DrawStringJ(spBatch, "SCORE " + ballOnRail.stageScore.ToString("00000"), 580, 34);
                // The flash draws the new score over the HUD with alpha scoreAlpha, fading as
                // Update lowers it.
                if (scoreAnmFlg)
                {
                    Vector4 targetColor = Color.LightGoldenrodYellow.ToVector4();
                    targetColor.W = scoreAlpha;
                    spFont.DrawStringJF(spBatch, scoreOldValue.ToString().PadLeft(5), new Vector2(664, 32), new Color(targetColor), 1.2f);
                }
                // ゲーム開始時
                if (startTime < 3)
                {
                    titleImg.Draw(spBatch, TitleSize[(int)EnmTitles.ET_GAME_READY], (int)EnmTitles.ET_GAME_READY);
                }
                else if (startTime < 5)
                {
                    titleImg.Draw(spBatch, TitleSize[(int)EnmTitles.ET_GAME_START], (int)EnmTitles.ET_GAME_START);
                }
                else if (startTime < 7)
                {
                    ballOnRail.waitFlag = true;
                }
            }

            // Per-mode overlays. Pause dims the scene at two thirds of the transition alpha before
            // drawing its menu.
            switch (ballOnRail.playmode)
            {
                case EnmPlays.EP_GAME_CLEAR:
                    titleImg.Draw(spBatch, TitleSize[(int)EnmTitles.ET_GAME_CLEAR], (int)EnmTitles.ET_GAME_CLEAR);
                    break;
                case EnmPlays.EP_GAME_MISS:
                    titleImg.Draw(spBatch, TitleSize[(int)EnmTitles.ET_GAME_MISS], (int)EnmTitles.ET_GAME_MISS, MathHelper.ToRadians(missDir));
                    break;
                case EnmPlays.EP_GAME_PAUSE:
                    ScreenManager.DrawBlankTex(TransitionAlpha * 2 / 3);
                    titleImg.Draw(spBatch, TitleSize[(int)EnmTitles.ET_GAME_PAUSE], (int)EnmTitles.ET_GAME_PAUSE);
                    // The selection ball moves 40 pixels down for Quit, matching the spacing of
                    // the two labels.
                    ScreenManager.DrawBall(new Vector2(300, 400 + (pauseSelNo * 40)));
                    spFont.DrawString(spBatch, "Resume Game", new Vector2(340, 400), Color.White);
                    spFont.DrawString(spBatch, "Quit Game", new Vector2(340, 440), Color.White);
                    break;
                default:
                    break;
            }
            spBatch.End();
        }

        private void GameResultDraw()
        {
            SpriteBatch spBatch = ScreenManager.SpriteBatch;
            FontManager spFont = ScreenManager.Font;

            ScreenManager.spBatchBegin();
            titleImg.Draw(spBatch, TitleSize[(int)EnmTitles.ET_GAME_CLEAR], (int)EnmTitles.ET_GAME_CLEAR);
            int langWidth = ScreenManager.Dat.langFlag ? 0 : 70;
            // Same width as the one set in GameClearControl.
            winf.MessageDraw(spBatch, 76, 450 + langWidth, 432);

            if (!winf.IsOpen())
            {
                int x = winf.sx + 40;
                int y = winf.sy + 40;
                int y2 = winf.sy + 38;
                int lang = ScreenManager.Dat.langFlag ? 0 : 1;
                int langX = ScreenManager.Dat.langFlag ? 0 : 45;

                spFont.DrawStringJ(spBatch, MessageTable.ResultMessages[lang, 0], x, y);
                // Each line appears at its tick: score at 1, time at 2, stageCombo at 3, lives at
                // 4, bonus at 5, then the prompt and info window at 6. The rows are 48 pixels
                // apart.
                if (startTime > 0)
                {
                    if (startTime < 6)
                    {
                        // The ball marker steps down one row per tick beside the line being
                        // revealed, up to tick 5.
                        ScreenManager.DrawBall(new Vector2(winf.sx + 20, winf.sy + 36 + (startTime * 48)));
                    }
                    spFont.DrawStringJ(spBatch, MessageTable.ResultMessages[lang, 1], x, y + 48);
                    // score shows the plain stage score until tick 5, when Update adds the bonus.
                    spFont.DrawStringT(spBatch, score.ToString(), 460 + langX, y2 + 48);
                }
                if (startTime > 1)
                {
                    spFont.DrawStringJ(spBatch, MessageTable.ResultMessages[lang, 2], x, y + 96);
                    int disMin = playTime / 60;
                    int disSec = playTime % 60;
                    spFont.DrawStringT(spBatch, disMin.ToString("00") + ":" + disSec.ToString("00"), 460 + langX, y2 + 96);
                }
                if (startTime > 2)
                {
                    spFont.DrawStringJ(spBatch, MessageTable.ResultMessages[lang, 3], x, y + 144);
                    spFont.DrawStringT(spBatch, ballOnRail.stageCombo.ToString(), 460 + langX, y2 + 144);
                }
                if (startTime > 3)
                {
                    spFont.DrawStringJ(spBatch, MessageTable.ResultMessages[lang, 4], x, y + 192);
                    spFont.DrawStringT(spBatch, players.ToString(), 460 + langX, y2 + 192);
                }
                if (startTime > 4)
                {
                    spFont.DrawStringJ(spBatch, MessageTable.ResultMessages[lang, 5], x, y + 240);
                    spFont.DrawStringT(spBatch, "+" + bonus.ToString(), 460 + langX, y2 + 240);
                    if (oneupFlg)
                    {
                        // A heart is drawn beside the lives row when the clear earned an extra
                        // life; players already includes it.
                        spBatch.Draw(itemHart, new Vector2(540 + langX, y2 + 192), Color.White);
                    }

                    // Compares the bonus-inclusive score with the saved high score.
                    if (ScreenManager.Dat.hiScoreVal < score)
                    {
                        spFont.DrawStringJR(spBatch, "New Record !", new Vector2(460 + langX + 24, y + 24), Color.Yellow, -10f);
                    }
                }
                if (startTime > 5)
                {
                    if (!ScreenManager.IsEvent)
                    {
                        spFont.DrawStringJ(spBatch, MessageTable.ResultMessages[lang, 7], x - 20, y + 288);
                        ScreenManager.DrawBallStr("A EXIT", new Vector2(500 + langX, y + 336), Color.GreenYellow);
                    }
                    else
                    {
                        spFont.DrawStringJ(spBatch, MessageTable.ResultMessages[lang, 6], x - 20, y + 288);
                        ScreenManager.DrawBallStr("A NEXT", new Vector2(500 + langX, y + 336), Color.GreenYellow);
                    }
                    // The info window is skipped when trialFlag is set.
                    if (!ScreenManager.trialFlag)
                    {
                        winInfo.MessageDraw(spBatch, 508, 288, 48);
                        x = winInfo.sx + 22;
                        y = winInfo.sy + 14;
                        if (!winInfo.IsOpen())
                        {
                            lang = ScreenManager.Dat.langFlag ? 0 : 1;
                            spFont.DrawStringJ(spBatch, MessageTable.SetsMessages[lang, 4], x, y);
                        }
                    }
                }
            }
            spBatch.End();
        }
    }
}
