/*
 * Rail path editor for one stage. It reads the stage's rail array, where a rail with negative
 * Length marks the end, and stores each segment's length. It keeps an editable copy plus a cursor
 * rail, topRail, that the Move methods shift within a 32 by 24 grid. AddRail appends a rail built
 * from the cursor, RemoveRail drops the last entry, and OutputRail appends a terminating rail and
 * returns the array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TekkyonGirl {
    class EditOfRail {
        /// <summary>
        /// Cursor limits in grid units; Draw scales grid units by 6, so 32 by 24 spans 192 by 144
        /// pixels.
        /// </summary>
        const int MAX_X = 32;
        const int MAX_Y = 24;
        Texture2D ballImg, lineTexture, railTexture;

        Rail[] railList;
        int RailCount;
        Rail topRail;

        int ballOnRailMax;
        public int EnemyCount {
            get { return ballOnRailMax; }
        }
        int ballWave;
        public int WaveCount {
            get { return ballWave; }
        }


        List<Rail> editRail = new List<Rail>();


        public EditOfRail(ContentManager content, Stage stage) {
            ballImg = content.Load<Texture2D>("Materials/streelBall");
            lineTexture = content.Load<Texture2D>("Materials/blank");
            railTexture = content.Load<Texture2D>("Materials/blank1");

            railList = stage.railArray;

            ballOnRailMax = stage.ballMax;
            ballWave = stage.waveMax;

            Initialize();
            initRail();

        }

        public void Initialize() {
            int i;
            // Walks up to the rail with negative Length, storing in each rail its distance to the
            // next one: (0,0) then (3,4) gives 5. The array must end with such a rail, since the
            // loop reads railList[i + 1]. RailCount ends as the number of rails before it.
            for (i = 0; railList[i].Length >= 0; i++) {
                float x = railList[i].X - railList[i + 1].X;
                float y = railList[i].Y - railList[i + 1].Y;
                railList[i].Length = (float)Math.Sqrt(x * x + y * y);
            }
            RailCount = i;
        }

        public void MoveLeftPos() {
            topRail.X = topRail.X > 0 ? topRail.X - 1 : 0;
        }
        public void MoveRightPos() {
            topRail.X = topRail.X < MAX_X ? topRail.X + 1 : MAX_X;
        }
        public void MoveDownPos() {
            topRail.Y = topRail.Y < MAX_Y ? topRail.Y + 1 : MAX_Y;
        }
        public void MoveUpPos() {
            topRail.Y = topRail.Y > 0 ? topRail.Y - 1 : 0;
        }

        public void initRail() {

            this.editRail.Clear();
            // The copy includes the stage's end-marker rail, and the cursor starts from that last
            // rail with Length reset to 0.
            this.editRail.AddRange(railList);
            topRail = new Rail(this.editRail[this.editRail.Count - 1]);
            topRail.Length = 0;
        }

        public void AddRail() {
            this.editRail.Add(new Rail(this.topRail));
        }

        public void RemoveRail() {
            // Removes the last entry, which at first is the stage's end marker; on an empty list
            // RemoveAt(-1) throws.
            this.editRail.RemoveAt(this.editRail.Count - 1);
        }

        

        public Rail[] OutputRail() {
            // A Length of -1 marks the appended rail as the end, matching the test in Initialize;
            // topRail keeps -1 afterward.
            topRail.Length = -1;
            this.editRail.Add(new Rail(this.topRail));
            return this.editRail.ToArray();
        }

        public void Draw(ScreenManager sm, Vector2 pos, bool line) {
            SpriteBatch spBatch = sm.SpriteBatch;
            float x = 6f;
            float y = 6f;

            // Draws from railList, the stage array, joining each of the RailCount rails to the
            // next one.
            for (int i = 0; i < RailCount; i++) {
                Rail rail1 = railList[i];
                Rail rail2 = railList[i + 1];

                if (line) {
                    DrawRail(spBatch, new Vector2(rail1.X * x, rail1.Y * y) + pos,
                        new Vector2(rail2.X * x, rail2.Y * y) + pos, 10);
                }
                else {
                    DrawLine(spBatch, new Vector2(rail1.X * x, rail1.Y * y) + pos,
                        new Vector2(rail2.X * x, rail2.Y * y) + pos, 10);
                }
            }
        }

        public void DrawLine(SpriteBatch spBatch, Vector2 spos, Vector2 epos, int siz) {
            float x = epos.X - spos.X;
            float y = epos.Y - spos.Y;
            float r = (float)Math.Atan2(y, x);
            float length = (float)Math.Sqrt(x * x + y * y);

            // The texture-center origin centers the box on the midpoint, rotated to the segment
            // angle: from (0,0) to (60,0) gives a 60 by 10 box at (30,0).
            Rectangle r1 = new Rectangle((int)(spos.X + x / 2), (int)(spos.Y + y / 2),
                (int)length, siz);

            // Black tint on lineTexture; DrawRail uses the same geometry with railTexture in
            // white.
            spBatch.Draw(lineTexture, r1, new Rectangle(0, 0, lineTexture.Width, lineTexture.Height),
                Color.Black, r, new Vector2(lineTexture.Width / 2, lineTexture.Height / 2), SpriteEffects.None, 0);
        }

        public void DrawRail(SpriteBatch spBatch, Vector2 spos, Vector2 epos, int siz) {
            float x = epos.X - spos.X;
            float y = epos.Y - spos.Y;
            float r = (float)Math.Atan2(y, x);
            float length = (float)Math.Sqrt(x * x + y * y);

            Rectangle r1 = new Rectangle((int)(spos.X + x / 2), (int)(spos.Y + y / 2),
                (int)length, siz);

            spBatch.Draw(railTexture, r1, new Rectangle(0, 0, railTexture.Width, railTexture.Height),
                Color.White, r, new Vector2(railTexture.Width / 2, railTexture.Height / 2), SpriteEffects.None, 0);
        }

    }
}
