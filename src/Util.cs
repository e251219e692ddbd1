/*
 * Static helpers for fixed frame timing, a one-button Guide message box, and random integers from
 * one shared Random.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

public class Util {
    private static Random random = new Random();

    public static void setFrameRate(Game game, int frameMilliseconds) {
        game.IsFixedTimeStep = true;
        game.TargetElapsedTime = new TimeSpan(frameMilliseconds * TimeSpan.TicksPerMillisecond);
    }

    public static void ShowMessageDialog(PlayerIndex index, string title, string text) {
        if (!Guide.IsVisible) {
            Guide.BeginShowMessageBox(
                 index,
                 title,
                 text,
                 new string[] { "OK" },
                 0,
                 MessageBoxIcon.None,
                 null, null);
        }
    }

    public static int rand(int num) {
        return random.Next(num);
    }
}
