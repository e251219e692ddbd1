/*
 * One real HuryPuzzleGame for the whole run (one game window per process), started as Main starts
 * it and then driven frame by frame, Update then Draw, with a 60 Hz clock. Input goes in
 * through CController.key[0] with its device set to NOTHING, so that CKeyStatus.Update leaves
 * uiJust and uiRepeat as a frame sets them. Saves go to a folder of this run (XDG_DATA_HOME).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TekkyonGirl.Tests
{
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    public sealed class GameFixture
    {
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        static readonly TimeSpan Step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        public readonly HuryPuzzleGame Game;
        public readonly ScreenManager Manager;
        public readonly string SaveRoot = Path.Combine(Path.GetTempPath(), "tekkyongirl-tests-" + Guid.NewGuid());
        TimeSpan total;

        public GameFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveRoot);
            Game = new HuryPuzzleGame();
            Game.RunOneFrame();
            Manager = Game.Components.OfType<ScreenManager>().Single();
            total = TimeSpan.FromSeconds(1);
        }

        static FieldInfo Find(object owner, string name)
        {
            for (Type type = owner as Type ?? owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Hidden);
                if (field != null) return field;
            }
            throw new MissingFieldException(name);
        }

        public static object Field(object owner, string name)
        {
            return Find(owner, name).GetValue(owner is Type ? null : owner);
        }

        public static void SetField(object owner, string name, object value)
        {
            Find(owner, name).SetValue(owner is Type ? null : owner, value);
        }

        /// <summary>
        /// The Guide stand-in answers unpaid; only this test code turns it to paid.
        /// </summary>
        public void SetPaid(bool paid)
        {
            SetField(typeof(Guide), "isTrialMode", !paid);
        }

        /// <summary>
        /// Back to the state after a start: background and title on the stack, trial, defaults.
        /// </summary>
        public void Restart()
        {
            foreach (GameScreen screen in Manager.GetScreens())
                Manager.RemoveScreen(screen);
            SetPaid(false);
            if (Directory.Exists(SaveRoot))
                Directory.Delete(SaveRoot, true);
            CController.key[0].Device = CTRL_DEVICE.NOTHING;
            StorageManager.storageDevice = null;
            Manager.Dat.Copy(new SaveData());
            Manager.UnlockStage(2);
            Manager.debugFlag = Manager.loadedFlag = Manager.TraceEnabled = false;
            Manager.selectMenu = Manager.selectNo = Manager.selectMax = 0;
            Manager.ContDat(false);
            Manager.OptionDat(new SaveData());
            Manager.AddScreen(new BackgroundScreen());
            Manager.AddScreen(new TitleScreen());
            Frame();
        }

        public void Frame(params CTRL[] pressed)
        {
            Frame(true, pressed);
        }

        public void Frame(bool draw, params CTRL[] pressed)
        {
            uint bits = 0;
            foreach (CTRL button in pressed)
                bits |= 1u << (int)button;
            CController.key[0].uiJust = CController.key[0].uiRepeat = bits;
            total += Step;
            GameTime gameTime = new GameTime(total, Step);
            // As Game.Tick does: the dispatcher recycles finished sound instances, then the game
            // updates its components and draws them.
            FrameworkDispatcher.Update();
            Run("Update", gameTime);
            if (draw)
                Run("Draw", gameTime);
        }

        void Run(string method, GameTime gameTime)
        {
            typeof(HuryPuzzleGame).GetMethod(method, Hidden).Invoke(Game, new object[] { gameTime });
        }

        public void Frames(int count, bool draw = true)
        {
            for (int i = 0; i < count; i++)
                Frame(draw);
        }

        /// <summary>
        /// One press: the button for a frame, released the next, then some frames to settle.
        /// </summary>
        public void Press(CTRL button, int settle = 10)
        {
            Frame(button);
            Frames(settle);
        }

        public void PressKey(Keys key)
        {
            List<Keys> down = (List<Keys>)Field(typeof(Keyboard), "_keys");
            down.Add(key);
            Frame();
            down.Remove(key);
            Frames(10);
        }

        /// <summary>
        /// What the action writes to the console.
        /// </summary>
        public static string ConsoleOf(Action action)
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public GameScreen Top
        {
            get { return Manager.GetScreens().Last(); }
        }

        public string Stack
        {
            get { return string.Join(",", Manager.GetScreens().Select(s => s.GetType().Name)); }
        }

        /// <summary>
        /// Runs frames, pressing A every few frames, until the condition holds or time is up.
        /// </summary>
        public bool Until(Func<bool> done, int maxFrames, CTRL? pressEvery = null, bool draw = false)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                if (pressEvery.HasValue && i % 8 == 0)
                    Frame(draw, pressEvery.Value);
                else
                    Frame(draw && i % 30 == 0);
            }
            return done();
        }

        /// <summary>
        /// From the menu: moves the cursor down to the entry and presses A.
        /// </summary>
        public void ChooseMenu(int entry)
        {
            Assert.IsType<MenuScreen>(Top);
            Frames(40);
            for (int i = 0; i < entry; i++)
                Press(CTRL.DDOWN, 2);
            Press(CTRL.A);
        }

        public void GoToMenu()
        {
            Restart();
            PressKey(Keys.F1);
            Assert.IsType<MenuScreen>(Top);
        }

        internal static BallOnRail Rail(GamePlay play)
        {
            return (BallOnRail)Field(play, "ballOnRail");
        }

        /// <summary>
        /// Plays the stage on top as a keyboard player does: the first position, Yes, then a shot
        /// to the right whenever the ball is back, until the result window; A then goes on.
        /// </summary>
        public void ClearStage()
        {
            GamePlay play = Assert.IsType<GamePlay>(Top);
            Frames(150, false);
            Press(CTRL.A, 30);
            Press(CTRL.A, 10);
            Assert.Equal(EnmPlays.EP_GAME_PLAY, Rail(play).playmode);
            Assert.True(Until(() => Rail(play).playmode == EnmPlays.EP_GAME_RESULT, 60 * 120, CTRL.A),
                "the stage was not cleared within two minutes");
            Frames(400, false);
            Press(CTRL.A);
        }
    }
}
