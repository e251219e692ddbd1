/*
 * Static helpers for fixed frame timing, a one-button Guide message box, and random integers from
 * one shared Random.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

public class Util {
    private static Random random = new Random();

    public static void setFrameRate(Game game, int frameRate) {
        game.IsFixedTimeStep = true;
        // TimeSpan ticks are 100 ns, so frameRate is read as milliseconds per frame: 16 gives
        // 160000 ticks, which is 16 ms.
        game.TargetElapsedTime = new TimeSpan(frameRate * 10000);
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
