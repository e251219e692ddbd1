/*
 * Shows a stage picker with six stages per page, laid out three across and two down, plus a
 * separate menu entry below the grid. selectNo is the slot on the page and selectMax is the index
 * of the page's first stage, so the chosen stage is selectNo + selectMax. Both values are read
 * from and written back to ScreenManager, so the position survives leaving the screen. LoadContent
 * parses every stage file to get enemy and wave counts. Update moves the cursor, turns pages and
 * either starts play or returns to the menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TekkyonGirl
{
    public class GameSelect : GameScreen
    {
        const int MENU_MAX = 6;

        Tile        railTile;               // 線路背景
        Image       arrowMenu;              // メニュー矢印
        Image       iconKurin;              // 敵アイコン
        Image       iconWave;               // 到来波アイコン

        /// <summary>
        /// Holds one entry per stage, sized by the column count of SelectStageNames and filled in
        /// LoadContent.
        /// </summary>
        EditOfRail[] editOfRail = new EditOfRail[MessageTable.SelectStageNames.GetLength(1)];

        int         selectNo;               // ページ内の表示現在選択番号
        int         selectMax;              // ページのステージ数
        /// <summary>
        /// Unlock flags for the six slots of the current page. They are copied from
        /// ScreenManager.selectLockTbl at offset selectMax whenever the page changes.
        /// </summary>
        bool[]      selectTbl = new bool[6];// 解除状態

        bool        menuSelFg;              // メニュー選択をした判別
        double      iconMenuTime;           // メニューサイン点滅時間
        int         iconMenuPos;            // サインの座標

        /// <summary>
        /// コンストラクタ:背景が重いので時間短め
        /// </summary>
        public GameSelect()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// 起動時の初期化
        /// </summary>
        public override void LoadContent()
        {
            ScreenManager.SetGameScene(EnmScenes.ES_GAME_SELECT);

            for (int i = 0; i < editOfRail.Length; i++)
            {
                // Stage files are numbered with two digits; for example, i = 3 loads
                // "Stages/STAG03".
                string path = "Stages/STAG" + i.ToString("00");
                Stage work = new Stage(ScreenManager.Content.Load<string[]>(path));
                editOfRail[i] = new EditOfRail(ScreenManager.Content, work);
            }

            arrowMenu = new Image(ScreenManager.Content, "Materials/arrowMenu", 2, 1);
            iconKurin = new Image(ScreenManager.Content, "Materials/iconKurin");
            iconWave  = new Image(ScreenManager.Content, "Materials/iconWave");
            
            railTile = new Tile(ScreenManager.Content, 200, 200);

            selectNo = ScreenManager.selectNo;
            selectMax = ScreenManager.selectMax;

            // selectLockTbl needs at least selectMax + 6 entries for this copy.
            for (int i = 0; i < selectTbl.Length; i++)
                selectTbl[i] = ScreenManager.selectLockTbl[i + selectMax];
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (iconMenuTime + 100 < gameTime.TotalGameTime.TotalMilliseconds)
            {
                iconMenuTime = gameTime.TotalGameTime.TotalMilliseconds;
                // Steps through 0, 2, 4 and back to 0 every 100 ms. Draw adds it to the arrow
                // positions to make them sway.
                iconMenuPos = (iconMenuPos + 2) % 6;
            }

            if (CController.key[0].PadStatRepeat(CTRL.DUP))
            {
                // Up moves from the menu entry to slot 5 and from slot 2 to the menu entry.
                // Otherwise it swaps rows: 3 to 0, 4 to 1, 5 to 2, and 0 to 3 and 1 to 4 by
                // wrapping.
                if (menuSelFg)
                {
                    menuSelFg = false;
                    selectNo = 5;
                }
                else if ((selectNo + 1) % 6 == 3)
                    menuSelFg = true;
                else
                    selectNo = (selectNo - 3) < 0 ? selectNo + 3 : selectNo - 3;
                AudioManager.PlaySE("select");
            }

            if (CController.key[0].PadStatRepeat(CTRL.DDOWN))
            {
                // Down moves from the menu entry to slot 2 and from slot 5 to the menu entry.
                // Otherwise it swaps rows: 0 to 3, 1 to 4, 2 to 5, 3 to 0 and 4 to 1.
                if (menuSelFg)
                {
                    menuSelFg = false;
                    selectNo = 2;
                }
                else if ((selectNo + 1) % 6 == 0)
                    menuSelFg = true;
                else
                    selectNo = (selectNo + 3) > 5 ? selectNo - 3 : selectNo + 3;
                AudioManager.PlaySE("select");
            }

            if (CController.key[0].PadStatRepeat(CTRL.DRIGHT))
            {
                // The cursor cannot move past the last stage, and returning early here also skips
                // the sound.
                if (selectNo + 1 + selectMax > editOfRail.Length - 1) return;
                // From slot 5, the next page opens only when its first stage is unlocked.
                if (selectNo + 1 > 5 && !ScreenManager.selectLockTbl[selectMax + selectNo + 1]) return;

                // Moving right from slot 5 turns to the next page at slot 0; for example,
                // selectMax goes from 0 to 6. While the menu entry has focus, right moves nothing,
                // but the sound still plays.
                if (selectNo + 1 > 5 && !menuSelFg)
                {
                    selectMax += 6;
                    selectNo = 0;
                    menuSelFg = false;
                    for (int i = 0; i < selectTbl.Length; i++)
                        selectTbl[i] = ScreenManager.selectLockTbl[i + selectMax];
                }
                else if (!menuSelFg)
                    selectNo++;
               AudioManager.PlaySE("select");
            }

            if (CController.key[0].PadStatRepeat(CTRL.DLEFT))
            {
                // The cursor cannot move before the first stage. From slot 0, left turns to the
                // previous page at slot 5 and clears the menu focus.
                if (selectNo - 1 + selectMax < 0) return;

                if (selectNo - 1 < 0)
                {
                    selectMax -= 6;
                    selectNo = 5;
                    menuSelFg = false; 
                    for (int i = 0; i < selectTbl.Length; i++)
                        selectTbl[i] = ScreenManager.selectLockTbl[i + selectMax];
                }
                else if (!menuSelFg)
                    selectNo--;
                AudioManager.PlaySE("select");
            }

            if (CController.key[0].PadStatJust(CTRL.A))
            {
                // The position is stored before acting, so LoadContent restores it when this
                // screen opens again.
                ScreenManager.selectNo = selectNo;
                ScreenManager.selectMax = selectMax;
                if (!menuSelFg)
                {
                    // A locked stage ignores the press and plays no sound.
                    if (!ScreenManager.selectLockTbl[selectNo + selectMax]) return;
                    ScreenManager.SelectStage(selectNo + selectMax);

                    ScreenManager.RemoveAllScreen();
                    ScreenManager.AddScreen(new GamePlay());
                }
                else
                {
                    ScreenManager.AddScreen(new MenuScreen());
                    ScreenManager.RemoveScreen(this);
                }
                AudioManager.PlaySE("decision");
            }
        }

        /// <summary>
        /// 描画の更新
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spBatch = ScreenManager.SpriteBatch;
            FontManager font = ScreenManager.Font;

            ScreenManager.spBatchBegin();

            // The rail tile is drawn over the 3 by 2 grid from the page's unlock flags, then drawn
            // again for the selected slot unless the menu entry has focus.
            railTile.Draw(spBatch, new Vector2(100, 100), 3, 2, selectTbl);
            
            if (!menuSelFg)
                railTile.Draw(spBatch, new Vector2(100, 100), 3, 2, selectNo);

            int lang = 0;
            if (!ScreenManager.Dat.langFlag) lang = 1;
            for (int i = 0; i < MENU_MAX; i++)
            {
                // Slot i sits at column i % 3 and row i / 3, with cells 200 pixels apart; for
                // example, slot 4 is at (310, 340).
                int sx = (i % 3) * 200 + 110, sy = (i / 3) * 200 + 140;
                int j = i + selectMax;
                editOfRail[j].Draw(ScreenManager, new Vector2(sx, sy), selectTbl[i]);
                font.DrawStringJ(spBatch, MessageTable.SelectStageNames[lang, j], new Vector2(sx + 4, sy - 12), 0.8f);
            }

            // Enemy and wave counts are shown only when the selected stage is unlocked, 60 pixels
            // lower than that slot's cell position.
            if (!menuSelFg && ScreenManager.selectLockTbl[selectMax + selectNo])
            {
                int sx = (selectNo % 3) * 200 + 110, sy = (selectNo / 3) * 200 + 200;
                iconKurin.Draw(spBatch, new Vector2(sx, sy), 0.8f, 0, Color.White);
                iconWave.Draw(spBatch, new Vector2(sx, sy + 40), 0.8f, 0, Color.White);
                font.DrawStringJ(spBatch, "  X  " + editOfRail[selectMax + selectNo].EnemyCount.ToString(), sx + 80, sy + 18);
                font.DrawStringJ(spBatch, "  X  " + editOfRail[selectMax + selectNo].WaveCount.ToString(), sx + 80, sy + 58);
            }

            // The left arrow shows whenever a previous page exists. The right arrow shows only
            // below selectMax 18 and when the next page's first stage is unlocked.
            if (selectMax > 0)
                arrowMenu.Draw(spBatch, new Vector2(40 + (6 - iconMenuPos), 236), 0);
            if (selectMax < 18 && ScreenManager.selectLockTbl[selectMax + 6])
                arrowMenu.Draw(spBatch, new Vector2(676 + iconMenuPos, 236), 1);

            string str = ScreenManager.Dat.langFlag ? "STAGE SELECT" : "SELECT STAGE";
            font.DrawStringT(spBatch, str, 280, 60);
            // When the menu label has the focus, it grows to 1.1 times its size and gets a ball
            // marker.
            float sca = menuSelFg ? 1.1f : 1.0f;
            font.DrawStringJ(spBatch, MessageTable.ControlMessages[lang, 0], new Vector2(500, 504), sca);
            if (menuSelFg) ScreenManager.DrawBall(new Vector2(500 - 16, 504 - 4));
            spBatch.End();
        }
    }
}
