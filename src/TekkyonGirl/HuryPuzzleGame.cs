/*
 * Sets up the 800x600 window and the components every screen uses, then starts with a background
 * screen and the title screen. All per-frame work happens in the screen manager component, which
 * base.Update and base.Draw drive.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TekkyonGirl
{
    public class HuryPuzzleGame : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        ScreenManager screenManager;
        SafeAreaOverlay safeAreaOverlay;


        public HuryPuzzleGame()
        {

            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;

            Content.RootDirectory = "Content";

            // The Guide message box shown by Util needs this gamer services component to be
            // registered.
            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            safeAreaOverlay = new SafeAreaOverlay(this);
            Components.Add(safeAreaOverlay);

            AudioManager.Initialize();
        }

        protected override void Initialize()
        {
            // base.Initialize runs first, so the registered components are initialized before any
            // screen is added.
            base.Initialize();
            screenManager.AddScreen(new BackgroundScreen());
            screenManager.AddScreen(new TitleScreen());
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Clears to black each frame before the components draw.
            graphics.GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }

        static void Main()
        {
            using (HuryPuzzleGame gameWindow = new HuryPuzzleGame())
            {
                gameWindow.Run();
            }
        }

    };
}
