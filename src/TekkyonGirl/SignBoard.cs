/*
 * Animates one image, or one cell cut from a grid of cells, with fading, zooming and bouncing.
 * SetFade, SetScal and SetBound choose a mode and reset the shared bounce counters. Update then
 * moves transition, scaling and bounding on with elapsed time. The Draw overloads centre the
 * scaled cell in the view and use transition as its alpha. While a bounce is starting, the fade is
 * held back until the bounce has run several steps.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TekkyonGirl {
    public class SignBoard {

        #region preConstant
        /// <summary>
        /// Fade rates are in alpha per second: 1.5 takes about 0.67 s from 0 to 1, and 3.0 takes
        /// about 0.33 s.
        /// </summary>
        const float TRANSLOW_SPEED = 1.5f;
        const float TRANQUICK_SPEED = 3.0f;
        /// <summary>
        /// Scaling rates are in scale units per second. SCALESLOW_SPEED also serves as the largest
        /// scale and as the starting scale for a zoom in.
        /// </summary>
        const float SCALESLOW_SPEED = 6.0f;
        const float SCALEQUICK_SPEED = 10.0f;
        /// <summary>
        /// Starting downward speed of a bounce, in pixels per step.
        /// </summary>
        const float BOUND_SPEED = 10.0f;
        #endregion

        #region field
        Texture2D img;
        float transitionSpeed;
        float scalingSpeed;
        float boundingSpeed, boundingHeight;
        /// <summary>
        /// Share of the speed kept, with its sign reversed, when the image hits the bounce line.
        /// </summary>
        float boundingCode;
        /// <summary>
        /// Current alpha from 0 to 1, used as the draw alpha.
        /// </summary>
        float transition;
        float scaling;
        /// <summary>
        /// Current vertical pixel offset. Positive values move the image down the screen.
        /// </summary>
        float bounding;
        float boundOfs;
        /// <summary>
        /// Number of bounce steps taken. The fade advances only while it is above 6, and SetFade
        /// and SetScal set it to 10 so that the fade runs at once.
        /// </summary>
        int boundCount;
        bool fadedFlag;     //画面フェードイン・アウトのフラグ
        bool scalFlag;      //画像拡大・縮小のフラグ
        bool boundFlag;     //画像跳ねさせるフラグ
        bool boundingFlag;  //画像跳ね初期状態化フラグ
        int xn, yn;         //分割数
        int xs, ys;         //分割サイズ
        double keepTime;    //跳ね待機用
        float viewWidth;    //表示サイズｘ
        float viewHeight;   //表示サイズｙ
        #endregion
        #region cstDstr
        public SignBoard(ContentManager content, string framfile, int Xn, int Yn, Viewport view) {
            img = content.Load<Texture2D>(framfile);
            xn = Xn;
            yn = Yn;
            // Cell size comes from integer division, so leftover pixels are dropped. Xn and Yn
            // must not be zero.
            xs = img.Width / xn;
            ys = img.Height / yn;
            viewWidth = view.Width;
            viewHeight = view.Height;
            transition = 1.0f;
            fadedFlag = false;
        }
        #endregion
        #region fading
        /// <summary>
        /// 板をフェードさせるための変数セッティング用
        /// </summary>
        /// <param name="et">明転/暗転</param>
        /// <param name="es">スピード</param>
        public void SetFade(EnmTran et, EnmSpeed es) {
            // ETT_NONE shows the board fully at once, ETT_OUT fades from 1 down to 0, and ETT_IN
            // fades from 0 up to 1.
            if (et.Equals(EnmTran.ETT_NONE)) {
                transition = 1f;
                fadedFlag = false;
            } else if (et.Equals(EnmTran.ETT_OUT)) {
                transition = 1f;
                fadedFlag = true;
            } else if (et.Equals(EnmTran.ETT_IN)) {
                transition = 0f;
                fadedFlag = false;
            }
            transitionSpeed = es.Equals(EnmSpeed.ETT_QUICK) ? TRANQUICK_SPEED : TRANSLOW_SPEED;

            // Scaling is held at 1: scalFlag true moves it down but never below 1.
            scaling = 1f;
            scalFlag = true;
            bounding = boundOfs = 0f;
            boundFlag = false;
            // Stops any bounce and lets the fade run straight away.
            boundCount = 10;
            boundingFlag = true;
        }
        public void SetScal(EnmTran et, EnmSpeed es) {
            // ETT_IN starts at 6x and shrinks to 1x. ETT_OUT starts at 1x and grows to at most 6x.
            if (et.Equals(EnmTran.ETT_IN)) {
                scaling = SCALESLOW_SPEED;
                scalFlag = true;
            } else if (et.Equals(EnmTran.ETT_OUT)) {
                scaling = 1f;
                scalFlag = false;
            }
            scalingSpeed = es.Equals(EnmSpeed.ETT_QUICK) ? SCALEQUICK_SPEED : SCALESLOW_SPEED;

            bounding = boundOfs = 0f;
            boundFlag = false;
            boundCount = 10;
            boundingFlag = true;
        }
        /// <summary>
        /// 板・テクスチャを跳ねさせるための変数セッティング用
        /// </summary>
        /// <param name="cod">跳ねと跳ねの間にかかる力(重力)</param>
        /// <param name="height">跳ねる高さ</param>
        /// <param name="offset">位置を調整するための変数</param>
        public void SetBound(float cod, float height, float offset) {
            // The fade waits while boundCount climbs from 0 past 6, which is seven bounce steps of
            // at least 10 ms each.
            bounding = 0f;
            boundOfs = offset;
            boundFlag = true;
            boundingCode = cod;
            boundingHeight = height;
            boundingSpeed = BOUND_SPEED;
            // boundingFlag is set again when the image first reaches the bounce height.
            boundCount = 0;
            boundingFlag = false;
        }
        #endregion
        #region update
        public void Update(GameTime gameTime) {
            //----------------------------------------
            //フェード
            if (boundCount > 6) {
                if (!fadedFlag) {
                    // Both directions clamp: the fade in stops at 1 and the fade out stops at 0.
                    transition = MathHelper.Min(transition + (float)gameTime.ElapsedGameTime.TotalSeconds * transitionSpeed, 1);
                } else {
                    transition = MathHelper.Max(transition + (float)gameTime.ElapsedGameTime.TotalSeconds * (transitionSpeed * -1), 0);
                }
            }
            //---------------------------------------
            //拡大・縮小
            if (!scalFlag) {
                // scalFlag false grows the scale to at most 6; true shrinks it to no less than 1.
                scaling = MathHelper.Min(scaling + (float)gameTime.ElapsedGameTime.TotalSeconds * scalingSpeed, SCALESLOW_SPEED);
            } else {
                scaling = MathHelper.Max(scaling + (float)gameTime.ElapsedGameTime.TotalSeconds * (scalingSpeed * -1), 1);
            }
            //---------------------------------------
            //跳ねる
            if (keepTime + 10 < gameTime.TotalGameTime.TotalMilliseconds) {
                // Bounce physics run in fixed steps, at most one per 10 ms of game time, not per
                // frame.
                keepTime = gameTime.TotalGameTime.TotalMilliseconds;
                if (boundFlag) {
                    // Each step adds 2 to the speed as gravity, then moves by the new speed.
                    boundingSpeed += 2;
                    bounding += boundingSpeed;
                    if (bounding > boundingHeight) {
                        // The speed reverses and is scaled on impact. Example with code 0.5 and
                        // height 0: the speed grows from 10 to 12, bounding becomes 12, the speed
                        // turns to -6 and bounding is clamped to 0.
                        boundingSpeed *= -boundingCode;
                        // A small upward speed between -2 and 0 is set to zero, so the bounces die
                        // out instead of going on forever.
                        if (-2 < boundingSpeed && boundingSpeed < 0) {
                            boundingSpeed = 0;
                        }
                        bounding = boundingHeight;
                        boundingFlag = true;
                    }
                    boundCount += 1;
                }
            }
        }
        #endregion
        #region draw
        public void Draw(SpriteBatch spBatch, Vector2 Size, int No) {
            // Centres the scaled size in the view: view width 1280, Size.X 400 and scale 1 give x
            // = 440.
            int x = (int)((viewWidth - Size.X * scaling) / 2.0f);
            int y = (int)((viewHeight - Size.Y * scaling) / 2.0f);
            // The bounce offset and the SetBound offset are both added to y.
            Draw(spBatch, new Vector2(x, y + bounding + boundOfs), scaling, No, Color.White, 0f, Vector2.Zero);
        }
        public void Draw(SpriteBatch spBatch, Vector2 Size, int No, float rad) {
            int x = (int)((viewWidth - Size.X * scaling) / 2.0f);
            int y = (int)((viewHeight - Size.Y * scaling) / 2.0f);
            // Half the size is the rotation origin and, scaled, a shift of the position, so the
            // scaled cell turns about its centre. This overload adds bounding but not boundOfs.
            Vector2 ofs = new Vector2(Size.X / 2.0f, Size.Y / 2.0f);
            Draw(spBatch, new Vector2(x, y + bounding) + ofs * scaling, scaling, No, Color.White, rad, ofs);
        }
        public void Draw(SpriteBatch spBatch, Vector2 Pos, float Scal, int No, Color color, float rad, Vector2 org) {
            int x, y;
            // The alpha of the given color is replaced by the fade value.
            Vector4 vec4 = color.ToVector4();
            vec4.W = transition;
            // Cells are numbered row by row: with xn 4, No 6 is column 2, row 1. A number at or
            // beyond xn * yn draws nothing.
            if (No < xn * yn) {
                x = No % xn;
                y = No / xn;
                spBatch.Draw(img,
                    new Rectangle((int)Pos.X, (int)Pos.Y, (int)(xs * Scal), (int)(ys * Scal)),
                    new Rectangle(x * xs, y * ys, xs, ys),
                    new Color(vec4), rad, org, SpriteEffects.None, 0.0f);
            }
        }
        public void DrawTitle(SpriteBatch spBatch, Vector2 Pos, byte alpha) {
            // Draws the whole image, not a cell, stretched to the full view size at x 0 and the
            // given y, with a fixed alpha and no fade.
            spBatch.Draw(img,
                    new Rectangle(0, (int)Pos.Y, (int)viewWidth, (int)viewHeight),
                    new Rectangle(0, 0, img.Width, img.Height),
                    new Color(255, 255, 255, (int)alpha));

        }
        #endregion
    }
}
