/*
 * Each frame it draws translucent strips over the margins outside the viewport's TitleSafeArea, so
 * anything lying outside the safe region is easy to see. It uses its own SpriteBatch and a 1x1
 * white texture that is tinted per draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace TekkyonGirl {
    /// <summary>
    /// A game component which shows an overlay to represent the platform title safe area.
    /// Note that this component does not respond to window size changes so will only work
    /// well when run fullscreen.
    /// </summary>
    public class SafeAreaOverlay : DrawableGameComponent {
        SpriteBatch spriteBatch;
        Texture2D dummyTexture;

        /// <summary>
        /// Creates a new SafeAreaOverlay instance.
        /// </summary>
        /// <param name="game">Game instance this overlay is attached to.</param>
        public SafeAreaOverlay(Game game)
            : base(game) {
            // With a high DrawOrder it draws after components that have lower values, so the
            // strips lie over the game.
            DrawOrder = 1000;
        }


        /// <summary>
        /// Loads overlay resources.
        /// </summary>
        protected override void LoadContent() {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // A 1x1 white texture, stretched to each strip and tinted by the draw color.
            dummyTexture = new Texture2D(GraphicsDevice, 1, 1);
            dummyTexture.SetData(new[] { Color.White });
        }


        /// <summary>
        /// Draws the safe area overlay.
        /// </summary>
        public override void Draw(GameTime gameTime) {
            Viewport viewport = GraphicsDevice.Viewport;

            Rectangle sa = viewport.TitleSafeArea;

            int right = viewport.X + viewport.Width;
            int bottom = viewport.Y + viewport.Height;

            // The full-height strips left and right of the safe area, then the strips above and
            // below it, between those two.
            Rectangle leftStrip = new Rectangle(viewport.X, viewport.Y,
                                          sa.X - viewport.X, viewport.Height);
            Rectangle rightStrip = new Rectangle(sa.Right, viewport.Y,
                                          right - sa.Right, viewport.Height);
            Rectangle topStrip = new Rectangle(sa.Left, viewport.Y,
                                          sa.Width, sa.Top - viewport.Y);
            Rectangle bottomStrip = new Rectangle(sa.Left, sa.Bottom,
                                          sa.Width, bottom - sa.Bottom);

            Color color = new Color(0f, 0f, 255f, 0.5f);

            // Has its own Begin and End, so it must not be called while another batch is open on
            // this SpriteBatch.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(dummyTexture, leftStrip, color);
            spriteBatch.Draw(dummyTexture, rightStrip, color);
            spriteBatch.Draw(dummyTexture, topStrip, color);
            spriteBatch.Draw(dummyTexture, bottomStrip, color);

            spriteBatch.End();
        }
    }
}
