/*
 * Shows a full-screen trial notice image, picked by the language flag. When the A check on
 * controller 0 succeeds, it replaces itself with a background screen and the main menu, starts the
 * menu music and plays a confirmation sound. The exit prompt is drawn only while the image's
 * Transition equals 1.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace TekkyonGirl
{
    /// <summary>
    /// The trial screen shows the trial notice image and returns
    /// to the main menu when the A button is pressed.
    /// </summary>
    public class TrialScreen : GameScreen
    {
        #region Fields



        private Fade bgTitle;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public TrialScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {

            // A true langFlag selects TrialImage; otherwise the TrialImageE asset is loaded.
            if (ScreenManager.Dat.langFlag == true)
            {
                bgTitle = new Fade(ScreenManager.Content, "Screens/TrialImage");

            }
            else
            {
                bgTitle = new Fade(ScreenManager.Content, "Screens/TrialImageE");
            }

            // Starting Transition at 1 is what lets Draw show the exit prompt.
            bgTitle.Transition = 1;


            base.LoadContent();

        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the state of the Title.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            bgTitle.Update(gameTime);

            {

                // Only controller slot 0 is checked, through PadStatJust with CTRL.A.
                if (CController.key[0].PadStatJust(CTRL.A))
                {
                    // The background is added before the menu so the menu sits above it, and this
                    // screen is removed only after both are queued.
                    ScreenManager.AddScreen(new BackgroundScreen());
                    ScreenManager.AddScreen(new MenuScreen());
                    ScreenManager.RemoveScreen(this);

                    AudioManager.PlayBGM("bgmbt7");
                    AudioManager.PlaySE("decision");
                }
            }
        }


        /// <summary>
        /// Draws the Title.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            ScreenManager.spBatchBegin();
            // The image is drawn with the current viewport's width and height.
            bgTitle.Draw(ScreenManager.SpriteBatch, viewport.Width, viewport.Height);
            if (bgTitle.Transition == 1)
            {
                // The prompt uses the fixed coordinates 640, 500, whatever the viewport size.
                ScreenManager.DrawBallStr("A EXIT", new Vector2(640, 500), Color.GreenYellow);
            }
            // Closes the batch opened by spBatchBegin above.
            ScreenManager.SpriteBatch.End();
        }


        #endregion
    }
}
