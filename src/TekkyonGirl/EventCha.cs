/*
 * Draws a story-event character built from separate pieces cut from one image: a body, an eye
 * frame and a mouth frame. Update blinks the eyes on a timer and, while MouthAnim is on, cycles
 * the mouth frames. Draw places the eyes at an offset from the body and the mouth below the eyes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TekkyonGirl {
    public class EventCha : FadeST {
        #region 列挙
        /// <summary>
        /// Indexes into the rectangle array passed to the constructor, which must have at least ten
        /// entries in this order.
        /// </summary>
        enum EnmEventCha {
            EEC_BODY = 0,
            EEC_OFFSET,
            EEC_EYE_1,
            EEC_EYE_2,
            EEC_EYE_3,
            EEC_EYE_4,
            EEC_MOUTH_1,
            EEC_MOUTH_2,
            EEC_MOUTH_3,
            EEC_EYE_SP
        }
        #endregion
        #region 定数・変数
        #region プライベート
        bool bEyeAnim;
        double blinkTime;
        double eyeTime;
        double mouthTime;
        bool bMouthAnim;
        bool bSPEyeAnim;
        SpriteEffects sEffect;
        int animNo;
        int mouthNo;
        Rectangle[] CharRects;
        #endregion
        #region パブリック
        #region プロパティ
        public bool MouthAnim { get { return bMouthAnim; } set { bMouthAnim = value; } }
        public bool SPEyeAnim { get { return bSPEyeAnim; } set { bSPEyeAnim = value; } }
        #endregion
        #endregion
        #endregion
        #region コンストラクタ・デストラクタ
        /// <summary>
        /// Rectangle 1 is not drawn; its X and Y give the eye offset and its Height gives the drop
        /// from the eyes to the mouth. rev mirrors every piece horizontally.
        /// </summary>
        public EventCha(ContentManager content, string name, Vector2 pos, Rectangle[] rect, bool rev) {
            image = new Fade(content, name);
            hide = true;
            this.pos = pos;
            CharRects = rect;
            sEffect = rev ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            bSPEyeAnim = false;
        }
        #endregion
        #region メソッド
        public override void Update(GameTime gameTime) {
            // A blink starts once more than 5 seconds of game time have passed since the last one.
            if ((blinkTime + 5000) < gameTime.TotalGameTime.TotalMilliseconds) {
                blinkTime = gameTime.TotalGameTime.TotalMilliseconds;
                bEyeAnim = true;
            }
            if (bEyeAnim) {
                if ((eyeTime + 100) < gameTime.TotalGameTime.TotalMilliseconds) {
                    eyeTime = gameTime.TotalGameTime.TotalMilliseconds;
                    // Every 100 ms the eye frame steps 1, 2, 3 and then back to 0, which ends the
                    // blink; one blink takes about 400 ms.
                    animNo = (animNo + 1) % 4;
                    bEyeAnim = (animNo == 0) ? false : true;
                }
            }
            if (bMouthAnim) {
                // The mouth steps through three frames every 200 ms. When MouthAnim is turned off,
                // the mouth stays on whatever frame it last showed.
                if ((mouthTime + 200) < gameTime.TotalGameTime.TotalMilliseconds) {
                    mouthTime = gameTime.TotalGameTime.TotalMilliseconds;
                    mouthNo = (mouthNo + 1) % 3;
                }
            }

        }
        public override void Draw(SpriteBatch spBatch) {
            image.Draw(spBatch, pos, CharRects[(int)EnmEventCha.EEC_BODY], sEffect);
            Vector2 eyePos = new Vector2(CharRects[(int)EnmEventCha.EEC_OFFSET].X, CharRects[(int)EnmEventCha.EEC_OFFSET].Y);
            // SPEyeAnim replaces the blinking eyes with the special eye rectangle, but the blink
            // timer keeps running underneath it.
            if (bSPEyeAnim) {
                image.Draw(spBatch, pos + eyePos, CharRects[(int)EnmEventCha.EEC_EYE_SP], sEffect);
            } else {
                image.Draw(spBatch, pos + eyePos, CharRects[(int)EnmEventCha.EEC_EYE_1 + animNo], sEffect);
            }
            // The mouth is placed directly below the eye offset, lowered by the offset rectangle's
            // height.
            Vector2 mouthPos = new Vector2(eyePos.X, eyePos.Y + CharRects[(int)EnmEventCha.EEC_OFFSET].Height);
            image.Draw(spBatch, pos + mouthPos, CharRects[(int)EnmEventCha.EEC_MOUTH_1 + mouthNo], sEffect);
        }
        #endregion
    }
}
