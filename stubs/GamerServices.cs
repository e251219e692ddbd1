/*
 * Stand-in for XNA's Microsoft.Xna.Framework.GamerServices: the Xbox Guide with its sign-in and
 * marketplace services, which MonoGame does not have and which cannot be had here. It is not a
 * rebuild: no Guide overlay is ever shown, nobody is signed in, message boxes are written to the
 * console, and the purchase check answers unpaid (trial) always.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None
    }

    public static class Guide
    {
        // The purchase check. Nothing in the program, its start or a setting turns it to paid.
        private static bool isTrialMode = true;

        public static bool IsTrialMode
        {
            get { return isTrialMode; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text,
            IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("[" + title + "] " + text);
            Task<int?> shown = Task.FromResult<int?>(focusButton);
            if (callback != null) callback(shown);
            return shown;
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("Guide: the sign-in service is not available here.");
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Guide: the marketplace is not available here.");
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    public class SignedInGamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();

        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class SignedInGamerCollection
    {
        // Nobody is signed in on any pad.
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Hands the services' answers to their callbacks on the game's thread, on its next update, as
    /// the Guide answers after the frame that asked.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        private static readonly Queue<Action> answers = new Queue<Action>();

        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        internal static void Answer(Action callback)
        {
            lock (answers) answers.Enqueue(callback);
        }

        public override void Update(GameTime gameTime)
        {
            Action[] due;
            lock (answers)
            {
                due = answers.ToArray();
                answers.Clear();
            }
            foreach (Action callback in due)
                callback();
        }
    }
}
