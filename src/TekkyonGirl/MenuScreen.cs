/*
 * Runs the title menu: each frame it reads the first controller's repeat and just-pressed states
 * to move a cursor through the main list, a two-entry story window or a debug settings list, and
 * on confirm it swaps screens, opens the marketplace or exits. Three WindFrame windows are drawn
 * every frame, but their contents appear only once IsOpen returns false. Cursor positions live in
 * fields, while the chosen entry and the debug values are written into ScreenManager so they
 * outlast this screen. When the debug flag is set, its branch runs before any normal menu input.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace TekkyonGirl
{
	/// <summary>
	/// Main menu screen which shows the menu items and, in debug mode,
	/// the debug settings.
	/// </summary>
	public class MenuScreen : GameScreen
	{
		/// <summary>
		/// Upper limits for the debug values; right and left wrap between 0 and these, so each
		/// range includes both ends.
		/// </summary>
		const int DEBUG_ENEMY_MAX = 60;
		const int DEBUG_WAVE_MAX = 6;
		const int DEBUG_WIGS_MAX = 60;
		const float DEBUG_SPEED_MAX = 0.1f;

		WindFrame	winf;
		WindFrame	winfS;
		WindFrame   winInfo;
		int		menuSelNo;
		bool	menuStoryFg;
		int		menuStorySelNo;
		int		debugSelNo;
		int		loadedTime;

		public override void LoadContent()
		{
			ScreenManager.SetGameScene(EnmScenes.ES_GAME_MENU);
			
			winf = new WindFrame(ScreenManager.Content,ScreenManager.GraphicsDevice.Viewport);
			// The trial build has one more menu entry, so the main window is one 48-pixel row
			// taller.
			int trialY = ScreenManager.trialFlag ? 48 : 0;
			winf.SetWinSize(288,256 + trialY);
			winfS = new WindFrame(ScreenManager.Content,ScreenManager.GraphicsDevice.Viewport);
			winInfo = new WindFrame(ScreenManager.Content, ScreenManager.GraphicsDevice.Viewport);
			winInfo.SetWinSize(312, 48);
			// Restores the cursor to the entry chosen the last time this menu confirmed.
			menuSelNo = ScreenManager.selectMenu;
			ScreenManager.DebugStage(ScreenManager.Dat.stageNo);
			base.LoadContent();
		}

		public MenuScreen()
		{
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
		}


		/// <summary>
		/// Responds to user input, changing the selected entry and accepting
		/// or cancelling the menu.
		/// </summary>
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

			winf.Update(gameTime);
			winfS.Update(gameTime);
			winInfo.Update(gameTime);
			// Move to the previous menu entry?
			if (CController.key[0].PadStatRepeat(CTRL.DUP))
			{
				if (ScreenManager.debugFlag)
				{
					// Wraps from the first debug entry to the last: at 0 it becomes ED_MAX, and
					// the decrement then leaves ED_MAX - 1.
					debugSelNo = debugSelNo == 0 ? (int)EnmDebug.ED_MAX : debugSelNo;
					debugSelNo--;
				}
				else if (!menuStoryFg)
				{
					// The main list has 6 entries in the trial build and 5 otherwise; moving up
					// from 0 lands on the last one, e.g. 5 in the trial build.
					int trialFlag = ScreenManager.trialFlag ? 0 : 1;
					menuSelNo = menuSelNo == 0 ? 6 - trialFlag : menuSelNo;
					menuSelNo--;
				}
				else
				{
					// The story window has two entries, so up and down both just toggle between 0
					// and 1.
					menuStorySelNo = (menuStorySelNo + 1) % 2;
				}
				AudioManager.PlaySE("select");
			}

			// Move to the next menu entry?
			if (CController.key[0].PadStatRepeat(CTRL.DDOWN))
			{
				if (ScreenManager.debugFlag)
				{
					debugSelNo = (debugSelNo + 1) % (int)EnmDebug.ED_MAX;
				}
				else if (!menuStoryFg)
				{
					int trialFlag = ScreenManager.trialFlag ? 0 : 1;
					menuSelNo = (menuSelNo + 1) % (6 - trialFlag);
				}
				else
				{
					menuStorySelNo = (menuStorySelNo + 1) % 2;
				}
				AudioManager.PlaySE("select");
			}

			// In debug mode right lowers the selected value and left raises it, each wrapping at
			// the ends; the stage case calls DebugStage again after every change.
			if (CController.key[0].PadStatRepeat(CTRL.DRIGHT) && ScreenManager.debugFlag)
			{
				SaveData s = ScreenManager.Dat;
				switch ((EnmDebug)debugSelNo)
				{
					case EnmDebug.ED_STAGE:
						int ss = s.stageNo - 1;
						// The stage wraps from 0 to the last index of the second dimension of
						// SelectStageNames.
						s.stageNo = ss < 0 ? MessageTable.SelectStageNames.GetLength(1) - 1 : ss;
						ScreenManager.DebugStage(s.stageNo);
						break;
					case EnmDebug.ED_ENEMY:
						int en = ScreenManager.debugEnemy - 1;
						ScreenManager.debugEnemy = en < 0 ? DEBUG_ENEMY_MAX : en;
						break;
					case EnmDebug.ED_WAVE:
						int wa = ScreenManager.debugWave - 1;
						ScreenManager.debugWave = wa < 0 ? DEBUG_WAVE_MAX : wa;
						break;
					case EnmDebug.ED_WIGS:
						int wi = ScreenManager.debugWigs - 1;
						ScreenManager.debugWigs = wi < 0 ? DEBUG_WIGS_MAX : wi;
						break;
					case EnmDebug.ED_SPEED:
						// Speed steps by 0.002; e.g. pressing left at 0.1 gives 0.102, which
						// exceeds the maximum and wraps to 0.
						float sp = ScreenManager.debugSpeed - 0.002f;
						ScreenManager.debugSpeed = sp < 0f ? DEBUG_SPEED_MAX : sp;
						break;
				}
			}
			if (CController.key[0].PadStatRepeat(CTRL.DLEFT) && ScreenManager.debugFlag)
			{
				SaveData s = ScreenManager.Dat;
				switch ((EnmDebug)debugSelNo)
				{
					case EnmDebug.ED_STAGE:
						int ss = s.stageNo + 1;
						s.stageNo = ss < MessageTable.SelectStageNames.GetLength(1) ? ss : 0;
						ScreenManager.DebugStage(s.stageNo);
						break;
					case EnmDebug.ED_ENEMY:
						int en = ScreenManager.debugEnemy + 1;
						ScreenManager.debugEnemy = en > DEBUG_ENEMY_MAX ? 0 : en;
						break;
					case EnmDebug.ED_WAVE:
						int wa = ScreenManager.debugWave + 1;
						ScreenManager.debugWave = wa > DEBUG_WAVE_MAX ? 0 : wa;
						break;
					case EnmDebug.ED_WIGS:
						int wi = ScreenManager.debugWigs + 1;
						ScreenManager.debugWigs = wi > DEBUG_WIGS_MAX ? 0 : wi;
						break;
					case EnmDebug.ED_SPEED:
						float sp = ScreenManager.debugSpeed + 0.002f;
						ScreenManager.debugSpeed = sp > DEBUG_SPEED_MAX ? 0f : sp;
						break;
				}
			}
			// Confirm uses the just-pressed state rather than repeat, so holding the button acts
			// only once.
			if (CController.key[0].PadStatJust(CTRL.A))
			{
				if (ScreenManager.debugFlag)
				{
					switch ((EnmDebug)debugSelNo)
					{
						case EnmDebug.ED_RESET:
							ScreenManager.DebugStage(ScreenManager.Dat.stageNo);
							break;
						case EnmDebug.ED_PLAY:
							ScreenManager.SelectStage(ScreenManager.Dat.stageNo);
							ScreenManager.RemoveAllScreen();
							ScreenManager.AddScreen(new GamePlay());
							break;
					}
					// Returning here keeps debug mode from also running the main menu action for
					// the same press.
					return;
				}
					// メニューで終了が選択されたらゲーム終了
				if (menuSelNo == 5 || !ScreenManager.trialFlag && menuSelNo == 4)
				{
					AudioManager.Stop();
					ScreenManager.Game.Exit();
				}
				else if (menuSelNo == 4)
				{
					// With no profile signed in on the active pad, or one without the purchase
					// privilege, the sign-in dialog is shown instead of the marketplace.
					SignedInGamer gamer = SignedInGamer.SignedInGamers[CController.iPIndex];
					if (gamer == null)
					{
						Guide.ShowSignIn(1, true);
					}
					else
					{
						if (gamer.Privileges.AllowPurchaseContent)
							Guide.ShowMarketplace(CController.iPIndex);
						else
							Guide.ShowSignIn(1, true);
					}
				
				}
				else
				{
					// The remaining indices map straight onto EnmMenus values.
					switch ((EnmMenus)menuSelNo)
					{
						case EnmMenus.EM_GAME_START:
							// With saved progress past stage 0 in the full game, the first press
							// opens the story window and a second press, with it open, starts
							// play; otherwise play starts at once.
							if (!menuStoryFg && ScreenManager.Dat.stageNo > 0 && !ScreenManager.trialFlag)
							{
								winfS.SetWinSize(224, 112);
								menuStoryFg = true;
							} 
							else
							{
								// ContDat receives whether the second story entry is selected; the
								// resulting stage number then chooses between an event scene and
								// gameplay.
								ScreenManager.ContDat(menuStorySelNo == 1);
								ScreenManager.RemoveAllScreen();
								// Stages that are multiples of 3 up to 18 open with an event
								// screen; e.g. stage 9 gives GameEvent, stage 10 gives GamePlay,
								// and 21 gives GamePlay despite being a multiple of 3.
								if (ScreenManager.stageNo % 3 == 0 && ScreenManager.stageNo <= 18)
								{
									ScreenManager.AddScreen(new GameEvent());
								}
								else
								{
									ScreenManager.AddScreen(new GamePlay());
								}
							}
							break;
						case EnmMenus.EM_GAME_SELECT:
							ScreenManager.RemoveScreen(this);
							ScreenManager.AddScreen(new GameSelect());
							break;
						case EnmMenus.EM_MANUAL:
							ScreenManager.RemoveScreen(this);
							ScreenManager.AddScreen(new ManualScreen());
							break;
						case EnmMenus.EM_OPTION:
							ScreenManager.RemoveScreen(this);
							ScreenManager.AddScreen(new OptionScreen());
							break;
					}
					// These lines run after every case, including the one that only opens the
					// story window, so the cursor is saved, the decision sound plays and the load
					// notice is cleared there too.
					ScreenManager.selectMenu = menuSelNo;
					AudioManager.PlaySE("decision");
					ScreenManager.loadedFlag = false;
				}
			}
			// B only closes the story window and has no other effect on this screen.
			if (CController.key[0].PadStatJust(CTRL.B) && menuStoryFg)
			{
				menuStoryFg = false;
                AudioManager.PlaySE("cansel");
			}
		}


		/// <summary>
		/// Draws the menu, the story selection, the load notice and the
		/// debug settings.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			SpriteBatch spBatch = ScreenManager.SpriteBatch;
			FontManager font = ScreenManager.Font;

			ScreenManager.spBatchBegin();
			// The height matches the size set in LoadContent, 48 pixels taller in the trial build.
			int trialY = ScreenManager.trialFlag ? 48 : 0;
			winf.MessageDraw(spBatch, 200, 288, 256 + trialY);
			if (!winf.IsOpen())
			{
				int mx = winf.sx + 26;
				int my = winf.sy + 20;
				// The cursor ball moves one 48-pixel row per entry, matching the spacing of the
				// text below.
				ScreenManager.DrawBall(new Vector2(winf.sx + 12, winf.sy + 16 + menuSelNo * 48));

				// A true langFlag picks row 0 of the message tables, false picks row 1.
				int langFlag = ScreenManager.Dat.langFlag ? 0 : 1;
				for (int i = 0; i < MessageTable.MenuMessages.GetLength(1); i++)
				{
					// The selected entry is drawn 10% larger and 4 pixels further left.
					float scale = (menuSelNo == i ? 1.1f : 1.0f);
					int selX = (menuSelNo == i ? -4 : 0);
					Vector2 pos = new Vector2(mx + selX, my + i * 48);
					// Outside the trial build, slot 4 shows message 5 and the loop stops, so the
					// purchase text is skipped and exit takes its place.
					if (!ScreenManager.trialFlag && i == 4)
					{
						font.DrawStringJ(spBatch, MessageTable.MenuMessages[langFlag, 5], pos, scale);
						break;
					}
					// In the trial build the purchase entry, slot 4, is drawn in fuchsia.
					Color trialcor = (i == 4 ? Color.Fuchsia : Color.White);
					font.DrawStringJ(spBatch, MessageTable.MenuMessages[langFlag, i], pos, trialcor, scale);
				}
			}
			if (menuStoryFg)
			{
				winfS.MessageDraw(spBatch, 204, 224, 112);
				if (!winfS.IsOpen())
				{
					int mx = winfS.sx + 26;
					int my = winfS.sy + 20;
					ScreenManager.DrawBall(new Vector2(winfS.sx + 12, winfS.sy + 16 + menuStorySelNo * 48));
					int langFlag = ScreenManager.Dat.langFlag ? 0 : 1;
					for (int i = 0; i < MessageTable.MenuStoryMessages.GetLength(1); i++)
					{
						float scale = (menuStorySelNo == i ? 1.1f : 1.0f);
						int selX = (menuStorySelNo == i ? -4 : 0);
						Vector2 pos = new Vector2(mx + selX, my + i * 48);
						font.DrawStringJ(spBatch, MessageTable.MenuStoryMessages[langFlag, i], pos, scale);
					}
				}
			}
			// The load notice stays up while loadedTime, counted once per Draw call rather than by
			// elapsed time, is below 100.
			if (ScreenManager.loadedFlag)
			{
				winInfo.MessageDraw(spBatch, 464, 312, 48);
				int mx = winInfo.sx + 22;
				int my = winInfo.sy + 14;
				if (!winInfo.IsOpen())
				{
					int langFlag = ScreenManager.Dat.langFlag ? 0 : 1;
					font.DrawStringJ(spBatch, MessageTable.SetsMessages[langFlag, 3], mx, my);
				}
				loadedTime++;
				ScreenManager.loadedFlag = loadedTime < 100 ? true : false;
			}
			if (ScreenManager.debugFlag)
			{
				SaveData s = ScreenManager.Dat;
				// The marker assumes the entry at index k is drawn at y = 60 + 30k, in the same
				// order as the labels below.
				font.DrawString(spBatch, "* ", new Vector2(86, 60 + debugSelNo * 30), Color.DodgerBlue);
				font.DrawString(spBatch, "STAGE=" + s.stageNo.ToString(), new Vector2(100, 60), Color.DodgerBlue);
				font.DrawString(spBatch, "ENEMY=" + ScreenManager.debugEnemy.ToString(), new Vector2(100, 90), Color.DodgerBlue);
				font.DrawString(spBatch, "WAVE=" + ScreenManager.debugWave.ToString(), new Vector2(100, 120), Color.DodgerBlue);
				font.DrawString(spBatch, "WIGS=" + ScreenManager.debugWigs.ToString(), new Vector2(100, 150), Color.DodgerBlue);
				font.DrawString(spBatch, "SPEED=" + ScreenManager.debugSpeed.ToString("0.000"), new Vector2(100, 180), Color.DodgerBlue);
				font.DrawString(spBatch, "RESET", new Vector2(100, 210), Color.DodgerBlue);
				font.DrawString(spBatch, "PLAY", new Vector2(100, 240), Color.DodgerBlue);
			}
			spBatch.End();
		}
	}
}
