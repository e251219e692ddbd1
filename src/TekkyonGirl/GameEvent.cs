/*
 * Runs one conversation event, chosen through eventTbl by ScreenManager.eventNo, over a fading
 * background, then hands off to the next screen. LoadContent builds the EventMessage in the
 * language row, and for the ending it sets a different scroll. Update feeds the message, swaps the
 * background whenever the message number changes, and reacts to the A button or, in the ending, to
 * the roll finishing. A normal event ends by starting GamePlay once MessageAddNum reports the end.
 * The ending saves data, unlocks stages and returns to the background and menu screens.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TekkyonGirl
{
    public class GameEvent : GameScreen
    {
        // 会話イベント番号
        static EnmEvents[] eventTbl = new EnmEvents[]
        {
            EnmEvents.EE_TUTORIAL,
            EnmEvents.EE_STAGE_1,
            EnmEvents.EE_STAGE_2,
            EnmEvents.EE_STAGE_3,
            EnmEvents.EE_STAGE_4,
            EnmEvents.EE_STAGE_5,
            EnmEvents.EE_ENDING
        };
        // 会話背景
        static string[] imageName = new string[]
        {
            "Screens/Castle00",
            "Screens/Tower00",
            "Screens/Tower01",
            "Screens/Tower02",
            "Screens/Tower03",
            "Screens/Tower04",
            "Screens/Ending00"
        };

        FadeList    bgPictures;         // 背景クラスリスト
        /// <summary>
        /// This is the index into imageName picked in Update. oldBgPict holds the index now on
        /// screen, so an unchanged background is not loaded again.
        /// </summary>
        int         bgPict;             // 背景番号

        EventMessage eventMsg;          // 会話クラス
        WindFrame   winf;               // スタッフロール用移動枠クラス
        bool        checkEnding;        // スタッフロール終了イベント
        int         oldMessNo;          // 1つ前のイベント番号
        int         oldBgPict;          // 1つ前の背景番号

        /// <summary>
        /// dWaitTime and waitCount count whole seconds in scroll mode, for both the ending and the
        /// skip delay.
        /// </summary>
        double      dWaitTime;          // スタッフロールのSE用イベント時間
        int         waitCount;          // スタッフロールのSE用カウンタ
        bool        skipFlg;            // スキップ可能フラグ

        public GameEvent()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// 起動時の初期化
        /// </summary>
        public override void LoadContent()
        {
            ScreenManager.SetGameScene(EnmScenes.ES_GAME_EVENT);

            bgPictures = new FadeList(ScreenManager.Content);

            int n = (int)eventTbl[ScreenManager.eventNo];
            int s = 0;
            // Row 0 of the message tables is used when langFlag is set, and row 1 otherwise.
            if (!ScreenManager.Dat.langFlag) s = 1;
            eventMsg = new EventMessage(ScreenManager.Content, ScreenManager.GraphicsDevice.Viewport,
                (int)eventTbl[ScreenManager.eventNo], s);
            checkEnding = n.Equals((int)EnmEvents.EE_ENDING);
            if (checkEnding)
            {
                // The ending starts 100 steps below y 200 and ends after 400 scroll steps, which
                // is about 40 seconds at 100 ms a step.
                eventMsg.SetScroll(160, 100, 400);
                eventMsg.ScrollPos = new Vector2(200, 200);
            }
            // A value of -1 matches no message or background, so the first Update always loads a
            // background.
            oldMessNo = oldBgPict = -1;

            winf = new WindFrame(ScreenManager.Content, ScreenManager.GraphicsDevice.Viewport);
            waitCount = 0;

            AudioManager.PlayBGM("bgmspring");

            base.LoadContent();
        }

        /// <summary>
        /// クラスの更新
        /// </summary>
        /// <param name="gameTime">時間系列</param>
        /// <param name="otherScreenHasFocus">以下同文</param>
        /// <param name="coveredByOtherScreen">以下同文</param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            eventMsg.Update(gameTime);
            bgPictures.Update(gameTime);

            if (eventMsg.MessageNo() != oldMessNo)
            {
                // Events 0 and 6 switch pictures between scroll lines and window lines. Event 1
                // uses picture 2, and events 2 to 5 use picture 3.
                if (ScreenManager.eventNo == 0)
                {
                    if (eventMsg.GetScrollMessage()) bgPict = 0;
                    else bgPict = 1;
                }
                else if (ScreenManager.eventNo == 6)
                {
                    if (eventMsg.GetScrollMessage()) bgPict = 6;
                    else bgPict = 4;
                }
                else if (ScreenManager.eventNo == 1) bgPict = 2;
                else if (ScreenManager.eventNo > 5) bgPict = 4;
                else bgPict = 3;
                // The old picture is removed and a new FadeBG added only when the index changes,
                // so consecutive lines on the same picture do not restart its fade.
                if (bgPict != oldBgPict)
                {
                    bgPictures.RemoveList();
                    bgPictures.AddList(new FadeBG(ScreenManager.Content, imageName[bgPict]));
                    oldBgPict = bgPict;
                }
                oldMessNo = eventMsg.MessageNo();
            }

            if (checkEnding && eventMsg.GetScrollMessage())
            {
                if (dWaitTime + 1000 < gameTime.TotalGameTime.TotalMilliseconds)
                {
                    dWaitTime = gameTime.TotalGameTime.TotalMilliseconds;
                    waitCount++;
                    // After eight seconds of the roll, the staff-roll window is sized to 544 by
                    // 96; Draw shows it from the same count.
                    if (waitCount == 8) winf.SetWinSize(544, 96);
                }
                winf.Update(gameTime);

                // The IsExiting check stops the hand-off from running again on later frames while
                // this screen transitions off.
                if (eventMsg.GetScrollEnd() && !IsExiting)
                {
                    AudioManager.PlayBGM("bgmbt7");
                    // Before the data is saved, stageNo is set to the stage count, which is the
                    // column count of SelectStageNames.
                    ScreenManager.stageNo = MessageTable.SelectStageNames.GetLength(1);
                    ScreenManager.SaveDat();
                    ScreenManager.UnlockStage(ScreenManager.Dat.unlockStage);
                    ScreenManager.AddScreen(new BackgroundScreen());
                    ScreenManager.AddScreen(new MenuScreen());
                    ExitScreen();
                }
            }
            else
            {
                if (eventMsg.GetScrollMessage())
                    if (dWaitTime + 1000 < gameTime.TotalGameTime.TotalMilliseconds)
                    {
                        dWaitTime = gameTime.TotalGameTime.TotalMilliseconds;
                        waitCount++;
                        // Skipping becomes allowed from the sixth counted second, when waitCount
                        // passes 5.
                        skipFlg = waitCount > 5;
                    }

                if (CController.key[0].PadStatJust(CTRL.A) && !IsExiting)
                {
                    // Once skipping is both allowed and on, further presses in scroll mode are
                    // ignored. Before that, the first press turns on the fourfold speed-up in
                    // EventMessage.
                    if (eventMsg.GetScrollMessage() && skipFlg && eventMsg.SkipFlag) return;
                    AudioManager.PlaySE("decision");
                    eventMsg.SkipFlag = true;
                    // In window mode, a press reveals or moves past a line. A true result means a
                    // line marked $E was finished, so play begins.
                    if (eventMsg.MessageAddNum())
                    {
                        ScreenManager.AddScreen(new GamePlay());
                        ExitScreen();
                    }
                }
            }
        }

        /// <summary>
        /// 描画の更新
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            SpriteBatch spBatch = ScreenManager.SpriteBatch;
            FontManager font = ScreenManager.Font;

            ScreenManager.spBatchBegin();
            bgPictures.Draw(spBatch, viewport.Width, viewport.Height);
            Color col = Color.White;
            float sca = 1f;
            // The ending draws its text in black at 1.5 times the normal size.
            if (checkEnding) { col = Color.Black; sca = 1.5f; }
            eventMsg.Draw(spBatch, col, sca);
            if (eventMsg.GetScrollMessage())
            {
                // The skip prompt shows only while skipping is allowed but not yet switched on.
                if (skipFlg && !eventMsg.SkipFlag) ScreenManager.DrawBallStr("A SKEP", new Vector2(640, 520), Color.GreenYellow);
                int lang = 0; if (!ScreenManager.Dat.langFlag) lang = 1;
                // In the ending, the thank-you line appears from the fourth counted second and the
                // window message from the eighth.
                if (checkEnding && waitCount >= 4)
                    font.DrawStringJ(spBatch, MessageTable.ThankYouMessages[lang, 0], 200, 400, Color.Black);
                if (checkEnding && waitCount >= 8)
                {
                    winf.MessageDraw(spBatch, 440, 544, 96);
                    int sx = winf.sx + 24, sy = winf.sy + 20;
                    if (!winf.IsOpen())
                        font.DrawStringJ(spBatch, MessageTable.SetsMessages[lang, 2], sx, sy);
                }
            }
            else ScreenManager.DrawBallStr("A NEXT", new Vector2(640, 520), Color.GreenYellow);
            spBatch.End();
        }
    }
}
