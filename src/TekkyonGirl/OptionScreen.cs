/*
 * Lets the player edit a private copy of the option settings and writes it back only on leaving.
 * LoadContent copies the saved options into dat and starts the main window's open animation.
 * Update moves the cursor, changes dat and applies sound or vibration at once. Draw shows the rows
 * only after the window has finished opening.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TekkyonGirl
{
    public class OptionScreen : GameScreen
    {
        /// <summary>
        /// winf is the main panel, winSel draws the highlight boxes behind the chosen values, and
        /// winInfo is the hint box for the back row.
        /// </summary>
        WindFrame winf;
        WindFrame winSel;
        WindFrame winInfo;
        int menuSelNo;
        /// <summary>
        /// Working copy of the options, so the saved data stays as it was until A is pressed on the
        /// back row.
        /// </summary>
        SaveData dat;

		public OptionScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
			ScreenManager.SetGameScene(EnmScenes.ES_GAME_OPTION);
			winf = new WindFrame(ScreenManager.Content, ScreenManager.GraphicsDevice.Viewport);
			
			// Starts the grow animation; WindFrame.IsOpen stays true for eight 50 ms steps before
			// the contents are drawn.
			winf.SetWinSize(544, 384);
			
			winSel = new WindFrame(ScreenManager.Content, ScreenManager.GraphicsDevice.Viewport);
			winInfo = new WindFrame(ScreenManager.Content, ScreenManager.GraphicsDevice.Viewport);

			dat = new SaveData();
			dat.CopyOpt(ScreenManager.Dat);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
			
			// winSel is not updated, because it is only drawn through the fixed-size MessageDraw
			// overload, which ignores the animation.
			winf.Update(gameTime);
			winInfo.Update(gameTime);

			if (CController.key[0].PadStatRepeat(CTRL.DUP)) {
				// Wraps upward: from 0 the cursor goes to EO_MAX-1.
				menuSelNo = (menuSelNo == 0)? (int)EnmOptions.EO_MAX: menuSelNo;
				menuSelNo --;
				if (menuSelNo == (int)EnmOptions.EO_BACK_MENU) {
					// Re-arms the hint box so it animates open again each time the cursor reaches
					// the back row.
					winInfo.SetWinSize(288, 48);
				}
				AudioManager.PlaySE("select");

				GamePad.SetVibration(CController.iPIndex, 0f, 0f);
			}
			
			if (CController.key[0].PadStatRepeat(CTRL.DDOWN)) {
				menuSelNo = ++menuSelNo % (int)EnmOptions.EO_MAX;
				if (menuSelNo == (int)EnmOptions.EO_BACK_MENU) {
					winInfo.SetWinSize(288, 48);
				}
				AudioManager.PlaySE("select");
				
				GamePad.SetVibration(CController.iPIndex, 0f, 0f);
			}

			if (CController.key[0].PadStatRepeat(CTRL.DRIGHT) || 
			    CController.key[0].PadStatRepeat(CTRL.DLEFT))
			{
				switch((EnmOptions)menuSelNo){
				case EnmOptions.EO_SOUND_ONOFF:
					dat.soundFlag = !dat.soundFlag;
					if(dat.soundFlag){
						AudioManager.Resume();
					}else{
						AudioManager.Pause();
					}
					break;
				case EnmOptions.EO_SOUND_VOLUME:
					if (CController.key[0].PadStatRepeat(CTRL.DRIGHT)) {
						// Clamps to 0..100; the volume sent is soundVal/50, so 50 gives 1.0 and
						// 100 gives 2.0.
						dat.soundVal = (dat.soundVal+1 < 100) ? dat.soundVal + 1: 100;
					} else {
						dat.soundVal = (dat.soundVal-1 > 0) ? dat.soundVal - 1: 0;
					}
					float f = (float)dat.soundVal/50f;
					AudioManager.SetVolume(f);
					break;
				case EnmOptions.EO_VIBRAT_ONOFF:
					dat.vibratFlag = !dat.vibratFlag;
					if(dat.vibratFlag){
						GamePad.SetVibration(CController.iPIndex, 1f, 0f);
					}else{
						GamePad.SetVibration(CController.iPIndex, 0f, 0f);
					}
					break;
				case EnmOptions.EO_LANGUAGE:
					dat.langFlag = !dat.langFlag;
					break;
				}
				AudioManager.PlaySE("select");
			}
			
			// Stores dat, saves it, then replaces this screen with the menu.
			if(CController.key[0].PadStatJust(CTRL.A) && menuSelNo == (int)EnmOptions.EO_BACK_MENU){
				ScreenManager.OptionDat(dat);
				ScreenManager.SaveDat();
				
				ScreenManager.AddScreen(new MenuScreen());
				ScreenManager.RemoveScreen(this);
				AudioManager.PlaySE("decision");
			}
		}


		public override void Draw(GameTime gameTime){
			SpriteBatch spBatch = ScreenManager.SpriteBatch;
			FontManager fm = ScreenManager.Font;
			
			ScreenManager.spBatchBegin();
			
			// The sy overload centres horizontally and, while animating, centres the growing frame
			// inside the 384-high box that starts at y 100.
			winf.MessageDraw(spBatch, 100, 544, 384);

			if (!winf.IsOpen()) {
				int X = winf.sx + 246;
				int Y = winf.sy + 20;
				
				int X2 = winf.sx + 40;
				int Y2 = winf.sy + 40;
				
				ScreenManager.DrawBall(new Vector2(winf.sx+20, winf.sy+36 + menuSelNo*72f));

				// Text length differs by language, so the non-default language widens each
				// highlight box by 16 and moves the "off" box right by the same amount.
				int ofsX = (ScreenManager.Dat.langFlag)? 0: 16;
				// The box sits over the first choice when the flag is set and is moved 110 pixels
				// right otherwise.
				int sx = (dat.soundFlag)?0:110+ofsX;
				winSel.MessageDraw(spBatch, X+sx, Y,96+ofsX, 64);
				
				sx = (dat.vibratFlag)?0:110+ofsX;
				winSel.MessageDraw(spBatch, X+sx, Y+144, 96+ofsX, 64);

				sx = (dat.langFlag)?0:110+ofsX;
				winSel.MessageDraw(spBatch, X+sx, Y+216, 96+ofsX, 64);

				ScreenManager.DrawLine(new Vector2(X, Y+100), new Vector2(X+200, Y+100), 10, Color.White);
				// The bar is 200 pixels long and soundVal runs to 100, so the marker is at
				// X+soundVal*2; 100 lands on the bar's end.
				ScreenManager.DrawLine(new Vector2(X+dat.soundVal*2, Y+70), new Vector2(X+dat.soundVal*2, Y+120), 5, Color.Black);

				fm.DrawString(spBatch, dat.soundVal.ToString(), X+220, Y+86, Color.White);
				
				// Language is read from ScreenManager.Dat, not from dat, so text does not switch
				// while the option is being edited.
				int nl = (ScreenManager.Dat.langFlag)? 0: 1;
				for (int i=0; i<MessageTable.OptionMessages1.GetLength(1); i++) {
					// The selected row is drawn 10 percent larger and 4 pixels to the left.
					float f = (menuSelNo == i)? 1.1f: 1.0f;
					int of = (menuSelNo == i)? -4: 0;
					Vector2 v2 = new Vector2(X2+of, Y2 + (i * 72));
					fm.DrawStringJ(spBatch, MessageTable.OptionMessages1[nl,i], v2, f);
					fm.DrawStringJ(spBatch, MessageTable.OptionMessages2[nl,i], X, Y2 + (i * 72));
				}
				
				if (!ScreenManager.trialFlag && menuSelNo == 4) {
					winInfo.MessageDraw(spBatch, 484, 288, 48);
					X2 = winInfo.sx + 22;
					Y2 = winInfo.sy + 14;
					if(!winInfo.IsOpen()){
						nl = (ScreenManager.Dat.langFlag)? 0: 1;
						fm.DrawStringJ(spBatch, MessageTable.SetsMessages[nl, 4], X2, Y2);
					}
				}
			}
			
			spBatch.End();
		}
	}
}
