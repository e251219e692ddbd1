/*
 * Runs the game's stack of screens and holds the progress state that they share. Each frame Update
 * reads trial and Guide status, then walks the screens from top to bottom: the topmost active
 * screen takes input, and a non-popup screen marks every screen below it as covered. Draw then
 * paints the screens from bottom to top. Stage, event, score and player counts live here. SaveDat
 * and LoadDat move them through StorageManager, which reports back through the SaveComplete and
 * LoadComplete callbacks. Drawing helpers for fades, lines and balls reuse one shared SpriteBatch.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
#endregion

namespace TekkyonGirl {
    public class ScreenManager : DrawableGameComponent {
        IGraphicsDeviceService graphicsDeviceService;
        /// <summary>
        /// Screens are kept in stacking order: index 0 is drawn first and the last entry is updated
        /// first and gets input first.
        /// </summary>
        List<GameScreen> screens = new List<GameScreen>();
        /// <summary>
        /// Working copy rebuilt every Update, so screens can add or remove screens while the stack
        /// is being walked.
        /// </summary>
        List<GameScreen> screensToUpdate = new List<GameScreen>();
        ContentManager content;
        SpriteBatch spriteBatch;
        BasicEffect effect;
        VertexDeclaration vd;
        FontManager font;
        StorageManager storg;
        /// <summary>
        /// Created in LoadContent, so any save, load or option call made before LoadContent runs
        /// would hit a null reference.
        /// </summary>
        SaveData dat;
        EnmScenes sceneNow;
        public int eventNo;
        public int stageNo;
        public int scoreVal;
        public int selectNo;
        public int selectMax;
        public int selectMenu;
        public bool debugFlag;
        public bool loadedFlag;
        public bool paused;
        public int debugEnemy;
        public int debugWave;
        public int debugWigs;
        public float debugSpeed;
        bool eventFlag;
        bool traceEnabled;
        /// <summary>
        /// Starting life count, also restored by ContDat(false) and SelectStage.
        /// </summary>
        public int players = 3;
        /// <summary>
        /// Starts true, so SaveDat and LoadDat do nothing until the first Update has read the real
        /// trial state from Guide.
        /// </summary>
        public bool trialFlag = true;
        /// <summary>
        /// One flag per stage select entry, taken from the second dimension of
        /// MessageTable.SelectStageNames; UnlockStage fills it and true means the stage can be
        /// picked.
        /// </summary>
        public bool[] selectLockTbl = new bool[MessageTable.SelectStageNames.GetLength(1)];

        public ContentManager Content {
            get { return content; }
        }
        public SpriteBatch SpriteBatch {
            get { return spriteBatch; }
        }
        public BasicEffect Effect {
            get { return effect; }
        }
        public VertexDeclaration Vd {
            get { return vd; }
        }
        public FontManager Font {
            get { return font; }
        }
        public StorageManager Storg {
            get { return storg; }
        }
        public SaveData Dat {
            get { return dat; }
        }
        public void SaveDat() {
            // In trial mode nothing is written at all, including the high score.
            if (trialFlag) return;

            // The unlocked stage only ever grows: with unlockStage 4 and stageNo 6 it becomes 6,
            // and with stageNo 2 it stays 4.
            dat.unlockStage = stageNo > dat.unlockStage ? stageNo : dat.unlockStage;

            // A continue point is stored only during an event run that has not gone past the last
            // stage. Otherwise the in-memory stage and event go back to 0, and the saved continue
            // point is left as it was.
            if (IsEvent && stageNo != MessageTable.SelectStageNames.GetLength(1)) {
                dat.players = players;
                dat.stageNo = stageNo;
                dat.scoreVal = scoreVal;
            } else {
                eventNo = 0;
                stageNo = 0;
            }
            // Keeps the larger of the stored high score and the current score.
            dat.hiScoreVal = dat.hiScoreVal < scoreVal ? scoreVal : dat.hiScoreVal;
            // The save runs through StorageManager and ends in SaveComplete.
            storg.Save("鉄きょんガール", "data.dat", dat.ToByte(), new StorageManager.SaveComplete(SaveComplete));
        }
        public void LoadDat() {
            if (trialFlag) return;

            // LoadComplete receives the result; the loaded data only takes effect there.
            storg.Load("鉄きょんガール", "data.dat", new StorageManager.LoadComplete(LoadComplete));
        }
        /// <summary>
        /// Starts an event run. With flg true it resumes from the saved point; with flg false it
        /// starts fresh with 3 players.
        /// </summary>
        public void ContDat(bool flg) {
            if (flg) {
                stageNo = dat.stageNo;
                // Three stages share one event: saved stage 7 gives event 7 / 3 = 2 by integer
                // division.
                eventNo = stageNo / 3;
                scoreVal = dat.scoreVal;
                players = dat.players;
            } else {
                stageNo = 0;
                eventNo = 0;
                scoreVal = 0;
                players = 3;
            }
            // Marks the run as an event run, so that SaveDat stores the continue data.
            eventFlag = true;
        }
        public void OptionDat(SaveData data) {
            dat.CopyOpt(data);
            // Clearing the event flag means a later SaveDat resets stageNo and eventNo rather than
            // storing a continue point.
            eventFlag = false;
        }
        /// <summary>
        /// Starts a run picked from the stage select with a zero score and 3 players. It is not an
        /// event run, so saving will not record it as a continue point.
        /// </summary>
        public void SelectStage(int stage) {
            stageNo = stage;
            eventNo = stageNo / 3;
            scoreVal = 0;
            players = 3;
            eventFlag = false;
        }
        public void UnlockStage(int stage) {
            for (int i = 0; i < selectLockTbl.Length; i++) {
                // Index i is unlocked when i <= stage: stage 2 opens entries 0, 1 and 2. A stage
                // at or beyond the table length opens everything, and a negative stage opens
                // nothing.
                selectLockTbl[i] = (i <= stage);
            }
        }
        public void DebugStage(int stage) {
            // The asset name is the stage number padded to two digits, so stage 3 loads
            // "Stages/STAG03".
            Stage s = new Stage(Content.Load<string[]>("Stages/STAG" + stage.ToString("00")));
            s.stageNo = stageNo;
            // Copies the loaded stage's ball, wave and wig counts and its speed into the public
            // debug fields.
            debugEnemy = s.ballMax;
            debugWave = s.waveMax;
            debugWigs = s.wigMax;
            debugSpeed = s.speed;
        }
        public bool IsEvent {
            get { return eventFlag; }
        }

        #region trace
        public bool TraceEnabled {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }
        void TraceScreens() {
            List<string> screenNames = new List<string>();
            foreach (GameScreen screen in screens) {
                screenNames.Add(screen.GetType().Name);
            }
            Console.WriteLine(string.Join(", ", screenNames));
        }
        #endregion

        #region storage[callback]
        void SaveComplete(int state) {
            if (state == StorageManager.SUCCESS) return;
            // Any state other than SUCCESS shows an error dialog for the controller at
            // CController.iPIndex.
            Util.ShowMessageDialog(CController.iPIndex, "エラー", "書き込み失敗");
        }
        void LoadComplete(int state, byte[] data) {
            // On failure nothing changes, so the defaults from LoadContent (stages 0 to 2
            // unlocked, empty SaveData) remain.
            if (state == StorageManager.SUCCESS) {
                dat.FromByte(data);
                loadedFlag = storg.Loaded;
                // Rebuilds the lock table from the saved unlock level, replacing the default set
                // in LoadContent.
                UnlockStage(dat.unlockStage);
                // scoreVal is set to the stored high score right after loading.
                scoreVal = dat.hiScoreVal;
            }
        }
        #endregion

        #region Initialization
        public ScreenManager(Game game)
            : base(game) {
            // This component has its own ContentManager rooted at "Content", so UnloadContent
            // frees only what was loaded through it.
            content = new ContentManager(game.Services, "Content");
            graphicsDeviceService = (IGraphicsDeviceService)
            game.Services.GetService(typeof(IGraphicsDeviceService));

            // The graphics service is also checked in AddScreen and RemoveScreen to decide whether
            // screen content can be loaded or unloaded.
            if (graphicsDeviceService == null) {
                throw new InvalidOperationException("No graphics device service.");
            }
        }
        protected override void LoadContent() {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            effect = new BasicEffect(GraphicsDevice);
            effect.TextureEnabled = true;

            font = new FontManager(Content);
            storg = new StorageManager();
            // The font, storage and save data are created before the screens already in the list
            // load their content, so those screens can use them.
            dat = new SaveData();
            // By default only the first three stage select entries are open, until LoadComplete
            // replaces this.
            UnlockStage(2);
            
            // Screens added before the device existed skipped LoadContent in AddScreen; they load
            // here.
            foreach (GameScreen screen in screens) {
                screen.LoadContent();
            }
            lineTexture = Content.Load<Texture2D>("Materials/blank");
            ballTexture = Content.Load<Texture2D>("Materials/streelBall");
        }
        protected override void UnloadContent() {
            content.Unload();

            foreach (GameScreen screen in screens) {
                screen.UnloadContent();
            }
        }
        #endregion

        #region Update and Draw
        public override void Update(GameTime gameTime) {
            // Trial state is refreshed every frame, so buying the game takes effect without a
            // restart.
            trialFlag = Guide.IsTrialMode;
            paused = Guide.IsVisible;
            // While the Guide is open, input, audio and all screen updates are skipped, which
            // pauses the game.
            if (paused) return;
            CController.Update();
            AudioManager.Update();

            screensToUpdate.Clear();

            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);

            // An inactive game window counts as if another screen had focus, so no screen handles
            // input.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            // Pops from the top of the copy. A screen that RemoveScreen takes off during this loop
            // is also dropped from the copy and is not updated.
            while (screensToUpdate.Count > 0) {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                // Only a screen that is showing or becoming visible can take input or cover the
                // screens below it. Example: with a game screen under a popup, the popup takes the
                // input and the game is updated with focus taken but not covered.
                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active) {
                    if (!otherScreenHasFocus) {
                        screen.HandleInput();
                        otherScreenHasFocus = true;
                    }
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
            if (traceEnabled) TraceScreens();
        }
        public override void Draw(GameTime gameTime) {
            // Goes from bottom to top so that later screens draw over earlier ones; Hidden screens
            // are skipped.
            foreach (GameScreen screen in screens) {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;
                screen.Draw(gameTime);
            }
        }
        #endregion

        #region Screen Manager
        public void AddScreen(GameScreen screen) {
            // Attaches the screen and clears IsExiting, so a screen that is added again does not
            // start out exiting.
            screen.ScreenManager = this;
            screen.IsExiting = false;
            // Content is loaded only once a device exists; otherwise LoadContent loads it later.
            if (graphicsDeviceService != null && graphicsDeviceService.GraphicsDevice != null)
                screen.LoadContent();
            screens.Add(screen);
        }
        public void RemoveScreen(GameScreen screen) {
            if (graphicsDeviceService != null && graphicsDeviceService.GraphicsDevice != null)
                screen.UnloadContent();

            screens.Remove(screen);
            // Also removed from the update copy, so a screen removed mid-Update is not updated
            // later in that frame.
            screensToUpdate.Remove(screen);
        }
        public GameScreen[] GetScreens() {
            // Returns a copy, so callers can add or remove screens while looping over it.
            return screens.ToArray();
        }
        public void RemoveAllScreen() {
            // Make a copy of the master screen list, to avoid confusion if
            // the process of deactivating one screen adds or removes others.
            foreach (GameScreen screen in screens.ToArray()) 
                screen.ExitScreen();
        }
        #endregion

        #region draw
        public void FadeBackBufferToBlack(int alpha) {
            Viewport viewport = GraphicsDevice.Viewport;

            // Uses its own Begin and End and must not be called inside another open batch. Alpha
            // is cast to byte: 128 gives a half-black cover, and values above 255 wrap around.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(lineTexture,
                new Rectangle(0, 0, viewport.Width, viewport.Height),
                new Color(0, 0, 0, (int)(byte)alpha));
            spriteBatch.End();
        }
        /// <summary>
        /// spBatchのBegin用に新規作成
        /// </summary>
        public void spBatchBegin() {
            // Callers must call End on SpriteBatch themselves; DrawBlankTex, DrawLine and the
            // DrawBall methods depend on a batch being open.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
        }
        /// <summary>
        /// 画面を覆う板を描画させる処理
        /// </summary>
        /// <param name="alpha">板の透明度</param>
        public void DrawBlankTex(int alpha) {
            Viewport viewport = GraphicsDevice.Viewport;

            // Draws into the already open batch without Begin or End, using the blank line texture
            // stretched over the whole viewport.
            SpriteBatch.Draw(lineTexture,
                new Rectangle(0, 0, viewport.Width, viewport.Height),
                new Color(0, 0, 0, (int)(byte)alpha));
        }
        #endregion

        #region drawLine
        /// <summary>
        /// Blank texture that is stretched for lines and full-screen covers; loaded in LoadContent.
        /// </summary>
        Texture2D lineTexture;
        Texture2D ballTexture;

        /// <summary>
        /// 線分描画処理(リソース手渡しでの使いきり用)
        /// </summary>
        /// <param name="spos">始点</param>
        /// <param name="epos">終点</param>
        /// <param name="siz">線分の太さ</param>
        /// <param name="col">線分の色</param>
        public void DrawLine(Vector2 spos, Vector2 epos, int siz, Color col) {

            // xの変化量とyの変化量
            float dx = epos.X - spos.X;
            // The rectangle is placed at the midpoint and rotated about the texture's centre, so
            // the line runs from spos to epos. Example: from (0,0) to (100,0) gives rad 0, length
            // 100 and a rectangle at (50,0), which covers x 0 to 100 with thickness siz.
            float dy = epos.Y - spos.Y;

            // ラジアンの作成
            float rad = (float)Math.Atan2(dy, dx);

            // 長さ
            float s = (float)Math.Sqrt(dx * dx + dy * dy);

            // 描画情報生成
            Rectangle r = new Rectangle((int)(spos.X + dx / 2), (int)(spos.Y + dy / 2), (int)(s), siz);

            // spriteBatchに格納
            spriteBatch.Draw(lineTexture, r, new Rectangle(0, 0, lineTexture.Width, lineTexture.Height),
                col, rad, new Vector2(lineTexture.Width / 2, lineTexture.Height / 2),
                SpriteEffects.None, 0.0f);
        }
        public void DrawBall(Vector2 pos, Color col) {
            // Always 32 by 32 pixels, with pos as the top-left corner, and the whole texture is
            // scaled into it.
            SpriteBatch.Draw(ballTexture,
             new Rectangle((int)pos.X, (int)pos.Y, 32, 32),
             new Rectangle(0, 0, ballTexture.Width, ballTexture.Height), col);

        }
        public void DrawBall(Vector2 pos) {
            DrawBall(pos, Color.White);
        }
        public void DrawBallStr(string str, Vector2 pos, Color col) {
            DrawBall(pos, col);
            // The text sits 10 pixels right and 2 down from the ball's corner and is always white,
            // whatever col is.
            font.DrawString(spriteBatch, str, (int)pos.X + 10, (int)pos.Y + 2, Color.White);
        }
        #endregion

        #region Game Scene
        public void SetGameScene(EnmScenes scene) {
            sceneNow = scene;
        }
        public EnmScenes GetGameScene() {
            return sceneNow;
        }

        #endregion
    }
}
