/*
 * Holds a pair of screen positions, one for a message and one for an image, plus a flag that is
 * true unless the three-argument constructor gives false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TekkyonGirl {
    public class ManualPos {
        public Vector2 messPos;
        public Vector2 imgPos;
        public bool imgFlag;

        public ManualPos(Vector2 mess, Vector2 img) {
            messPos = mess;
            imgPos = img;
            imgFlag = true;
        }
        public ManualPos(Vector2 mess, Vector2 img, bool flag) {
            messPos = mess;
            imgPos = img;
            imgFlag = flag;
        }
    }
}
