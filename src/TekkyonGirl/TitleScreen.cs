/*
 * Title screen that starts background music and waits for F1 or a Start press on any of four
 * gamepads. On input it plays a sound, calls LoadDat, adds the menu screen and removes itself.
 * Every update it also records whether the current culture is ja-JP.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System.Globalization;

namespace TekkyonGirl
{
    /// <summary>
    /// TitleScreen
    /// </summary>
    public class TitleScreen : GameScreen
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public TitleScreen()
        {
            // Draw shows the prompt only when TransitionPosition is exactly 0.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            this.ScreenManager.SetGameScene(EnmScenes.ES_GAME_TOP);

            AudioManager.PlayBGM("bgmbt7");
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            bool haveToMoveNext = false;
            if (Keyboard.GetState().IsKeyDown(Keys.F1))
            {
                haveToMoveNext = true;
            }

            // Pads are checked from One to Four, and the loop stops at the first pressed Start, so
            // only that pad is passed to CController.InitPad.
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; ++i)
            {
                if (GamePad.GetState(i).Buttons.Start == ButtonState.Pressed)
                {
                    CController.InitPad(i);
                    haveToMoveNext = true;
                    break;
                }
            }

            if (haveToMoveNext)
            {
                AudioManager.PlaySE("start");
                this.ScreenManager.LoadDat();
                this.ScreenManager.AddScreen(new MenuScreen());
                // After this removal, the rest of the method still runs, so langFlag is set on
                // this frame as well.
                this.ScreenManager.RemoveScreen(this);
            }

            CultureInfo ci = CultureInfo.CurrentCulture;
            // True only for the exact culture name ja-JP; a neutral ja culture or any other name
            // leaves it false.
            this.ScreenManager.Dat.langFlag = ci.Name == "ja-JP";
        }

        /// <summary>
        /// This is called when the screen should draw itself.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spBatch = ScreenManager.SpriteBatch;
            FontManager mFont = ScreenManager.Font;

            // Begins the shared batch that the End call below closes; the text draw relies on the
            // batch being open.
            ScreenManager.spBatchBegin();

            if (TransitionPosition == 0.0f)
            {
                mFont.DrawStringT(spBatch, "Push Start Button", 220, 400);
            }


            spBatch.End();
        }

        #endregion
    }
}
