/*
 * Shows the game-over screen. It loads one frame of the shared title-font sheet and animates it on
 * each update. On a fresh A press it adds the background and menu screens, removes itself and
 * switches the music. Draw darkens the screens beneath by the transition alpha, then draws the
 * game-over frame and an exit prompt.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace TekkyonGirl
{
    public class GameOver : GameScreen
    {
        /// <summary>
        /// The sheet is split into this many frames; GamePlay splits the same asset into ET_MAX
        /// frames, which is also six.
        /// </summary>
        private const int TITLE_MAX = 6;        // タイトル画像の数
        private const int TITLE_GAME_OVER = 4;  // ゲームオーバー画像

        private SignBoard titleImg;

        public GameOver()
        {
            TransitionOnTime = System.TimeSpan.FromSeconds(0.5);               
            TransitionOffTime = System.TimeSpan.FromSeconds(0.5);               
        }

        public override void LoadContent()
        {
            titleImg = new SignBoard(ScreenManager.Content, "Screens/TitleFont", 1, TITLE_MAX, ScreenManager.GraphicsDevice.Viewport);
            titleImg.SetFade(EnmTran.ETT_NONE, EnmSpeed.ETT_QUICK);
            titleImg.SetBound(0.8f, 80.0f, -80.0f);
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            titleImg.Update(gameTime);
            // PadStatJust reacts to the press itself, so holding A does not trigger this again on
            // later updates.
            if (CController.key[0].PadStatJust(CTRL.A))
            {
                ScreenManager.AddScreen(new BackgroundScreen());
                ScreenManager.AddScreen(new MenuScreen());
                ScreenManager.RemoveScreen(this);

                AudioManager.PlayBGM("bgmbt7");
                AudioManager.PlaySE("decision");
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spBatch = ScreenManager.SpriteBatch;
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha);

            ScreenManager.spBatchBegin();
            // Frame 4 matches ET_GAME_OVER in GamePlay, and the vector is the one GamePlay passes
            // from TitleSize for that frame.
            titleImg.Draw(spBatch, new Vector2(492, 68), TITLE_GAME_OVER);
            ScreenManager.DrawBallStr("A EXIT", new Vector2(640, 500), Color.GreenYellow);
            spBatch.End();
        }
    }
}
