/*
 * Base class of every screen on ScreenManager's stack. A screen transitions on when it is added,
 * off when it is covered or exited, and an exiting screen removes itself from the manager once
 * its transition off has finished. TransitionPosition runs from 1 (fully off) to 0 (fully on),
 * and TransitionAlpha is the matching opacity from 0 to 255.
 */
using System;
using Microsoft.Xna.Framework;

namespace TekkyonGirl
{
    public abstract class GameScreen
    {
        TimeSpan transitionOnTime = TimeSpan.Zero;
        TimeSpan transitionOffTime = TimeSpan.Zero;
        float transitionPosition = 1;
        ScreenState screenState = ScreenState.TransitionOn;
        bool isExiting;
        ScreenManager screenManager;

        /// <summary>
        /// No screen of this game is a popup: every active screen covers the ones below it.
        /// </summary>
        public bool IsPopup
        {
            get { return false; }
        }

        public TimeSpan TransitionOnTime
        {
            get { return transitionOnTime; }
            protected set { transitionOnTime = value; }
        }

        public TimeSpan TransitionOffTime
        {
            get { return transitionOffTime; }
            protected set { transitionOffTime = value; }
        }

        public float TransitionPosition
        {
            get { return transitionPosition; }
        }

        public byte TransitionAlpha
        {
            get { return (byte)(255 - transitionPosition * 255); }
        }

        public ScreenState ScreenState
        {
            get { return screenState; }
        }

        public bool IsExiting
        {
            get { return isExiting; }
            set { isExiting = value; }
        }

        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            set { screenManager = value; }
        }

        public virtual void LoadContent() { }

        public virtual void UnloadContent() { }

        public virtual void HandleInput() { }

        public virtual void Draw(GameTime gameTime) { }

        /// <summary>
        /// Moves the transition on. Unlike HandleInput, this runs for every screen on the stack,
        /// whether it has the focus, is covered or is on its way out.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (isExiting)
            {
                screenState = ScreenState.TransitionOff;
                if (!UpdateTransition(gameTime, transitionOffTime, 1))
                    ScreenManager.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
            {
                screenState = UpdateTransition(gameTime, transitionOffTime, 1)
                    ? ScreenState.TransitionOff : ScreenState.Hidden;
            }
            else
            {
                screenState = UpdateTransition(gameTime, transitionOnTime, -1)
                    ? ScreenState.TransitionOn : ScreenState.Active;
            }
        }

        /// <summary>
        /// Steps the position toward 1 (direction 1) or 0 (direction -1); false once it is there.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float delta = time == TimeSpan.Zero ? 1
                : (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);
            transitionPosition += delta * direction;
            if (transitionPosition <= 0 || transitionPosition >= 1)
            {
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes the screen at once when it has no transition off, else lets Update transition
        /// it off and remove it.
        /// </summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
                ScreenManager.RemoveScreen(this);
            else
                isExiting = true;
        }
    }
}
