/*
 * Draws the shared backdrop behind the title and menu screens: a full-screen texture, a fading
 * character picture, a smoke plume that gets a new puff every half second, and the title logo.
 * LoadContent creates every part from the screen manager's content. Update advances the smoke and
 * the picture and records the current scene. Draw paints them back to front in one sprite batch,
 * and adds the logo only in the top or menu scene.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TekkyonGirl
{
    public class BackgroundScreen : GameScreen, IDisposable
    {
        /// <summary>
        /// Seconds between puffs. The countdown is reset to this value rather than reduced by it,
        /// so any time a frame overshoots is dropped.
        /// </summary>
        const float TimeBetweenSmokePlumePuffs = 0.5f;

        private EnmScenes sceneOld;
        private EnmScenes sceneNew;
        private Texture2D bgTexture;            // 背景テクスチャ
        private Fade bgKyon;                    // 背景画像キョン
        private SignBoard logoImage;            // ロゴ表示
        private SignBoard logoImageT;           // ロゴ表示トライアル
        private SmokePlumeParticleSystem smokePlume;    // 砂煙
        /// <summary>
        /// Starts at 0, so the first Update with any elapsed time goes below zero and emits a puff
        /// at once.
        /// </summary>
        private float timeTillPuff;             // 砂煙時間

        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(1.0);
        }

        /// <summary>
        /// リソースの読み込み
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Content;

            // 背景画像
            bgTexture = content.Load<Texture2D>("Screens/T_BG00_1");

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            logoImageT = new SignBoard(content, "Screens/TitleHartT", 1, 1, viewport);
            logoImage = new SignBoard(content, "Screens/TitleHart", 1, 1, viewport);

            bgKyon = new Fade(content, "Materials/kyonL");

            smokePlume = new SmokePlumeParticleSystem(content, 9);
 
            sceneNew = sceneOld = ScreenManager.GetGameScene();
            base.LoadContent();
        }

        /// <summary>
        /// リソースの解放
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        /// <summary>
        /// 背景更新
        /// </summary>
        /// <param name="gameTime">時間系列</param>
        /// <param name="otherScreenHasFocus">以下同文</param>
        /// <param name="coveredByOtherScreen">以下同文</param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Passes false instead of coveredByOtherScreen, so the base update never sees this
            // backdrop as covered, even when another screen is laid over it.
            base.Update(gameTime, otherScreenHasFocus, false);
 
            // 砂煙
            UpdateSmokePlume(gameTime);

            bgKyon.Update(gameTime);

            sceneNew = ScreenManager.GetGameScene();
        }

        /// <summary>
        /// 砂煙更新
        /// </summary>
        /// <param name="gameTime">時間系列</param>
        private void UpdateSmokePlume(GameTime gameTime)
        {
            // 0.5秒毎に追加
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            timeTillPuff -= elapsed;

            if (timeTillPuff < 0)
            {
                Vector2 pos = Vector2.Zero;
                pos.X = -50;
                // The puff origin lies 50 pixels left of and 50 pixels below the viewport's
                // bottom-left corner, so the particles enter from off screen.
                pos.Y = ScreenManager.GraphicsDevice.Viewport.Height + 50;

                smokePlume.AddParticles(pos);

                timeTillPuff = TimeBetweenSmokePlumePuffs;
            }

            smokePlume.Update(gameTime);
        }

        /// <summary>
        /// 背景表示
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            SpriteBatch spBatch = ScreenManager.SpriteBatch;
            Vector2 sPos = new Vector2(79.5f, -20f);
            // Y becomes -20 + 20 times TransitionPosition squared. It is -20 at position 0, -15 at
            // 0.5 and 0 at 1, so the logo slides as the transition runs.
            sPos.Y -= (float)Math.Pow(TransitionPosition, 2) * sPos.Y;

            ScreenManager.spBatchBegin();
            spBatch.Draw(bgTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White);
            bgKyon.Draw(spBatch, viewport.Width, viewport.Height);

            smokePlume.Draw(spBatch);

            if (ScreenManager.GetGameScene().Equals(EnmScenes.ES_GAME_TOP) || 
                ScreenManager.GetGameScene().Equals(EnmScenes.ES_GAME_MENU))
            {
                // The trial flag picks which of the two logo images is drawn, and both fade with
                // the transition alpha.
                if (ScreenManager.trialFlag)
                    logoImageT.DrawTitle(spBatch, sPos, TransitionAlpha);
                else
                    logoImage.DrawTitle(spBatch, sPos, TransitionAlpha);
            }

            spBatch.End();
        }

        ~BackgroundScreen()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do, so the runtime is
            // told to skip it.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (this) { }
            }
        }
    }
}
