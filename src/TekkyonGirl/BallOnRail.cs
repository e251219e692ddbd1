/*
 * Runs one stage of a rail game: a queue of monster balls is pushed along a polyline rail from a
 * start hole toward a door, and the player fires a tethered shot from a selected pedestal to
 * change their types or knock them out, while runs of three matching balls fade out for score. The
 * constructor loads art and stage data and calls Initialize, which measures the rail and resets a
 * wave. Update then spawns, spaces, moves, collides and matches balls every call, with a 100 ms
 * tick for sounds, vibration, door shaking and combo timing. Positions are kept in grid units
 * (MAX_X by MAX_Y cells) and turned into pixels with screenW and screenH in Draw, which also
 * records the chain endpoints that ChainUpdate later hands to the chain. ballList is a packed
 * array whose slot 0 holds the newest ball at the rail start; AddBall and EraseBall shift entries
 * with Copy to keep it contiguous, and Update moves playmode to miss or clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TekkyonGirl
{
    /// <summary>
    /// Owns the ball queue, the shot, the rail geometry and all drawing for one stage; callers
    /// drive it through Update, ChainUpdate, Draw and the input methods RollDir, ShotBall and
    /// SetEjectPos.
    /// </summary>
    class BallOnRail
    {
        /// <summary>
        /// Capacity of ballList; AddBall does nothing once BallCount reaches it.
        /// </summary>
        private const int BALL_ON_RAIL_COUNT = 100;
        /// <summary>
        /// Number of ordinary monster types, drawn as 0 to 3; the value 4 itself is used as the
        /// king type, which is why ballStreng has one extra entry.
        /// </summary>
        private const int BALL_ON_RAIL_TYPE = 4;
        private const int BALL_ON_RAIL_ERASE = 3;
        /// <summary>
        /// Grid size in cells; screenW and screenH are the pixel size of one cell, and MAX_Y is
        /// also the wrap length for scrollCount.
        /// </summary>
        private const int MAX_X = 32;
        private const int MAX_Y = 24;
        /// <summary>
        /// Door sprite size in pixels, halved to centre the door and its backdrop on the last rail
        /// point.
        /// </summary>
        private const int DOOR_WIDTH = 100;
        private const int DOOR_HEIGHT = 120;
        /// <summary>
        /// Rail half-width term for the corner joins in Draw (a straight point gives 10 px per
        /// side, 20 px total) and the dragon sprite offset.
        /// </summary>
        private const int RAIL_WIDTH = 20;
        /// <summary>
        /// Points for a knocked-out ball, and the bonus per ball beyond three in a matched run.
        /// </summary>
        private const int HIDE_VALUE = 20;
        /// <summary>
        /// Base points of a matched run before the extra-ball bonus and the combo multiplier.
        /// </summary>
        private const int COMB_VALUE = 100;
        /// <summary>
        /// Points for knocking out the king when it is the last ball of a fully spawned wave.
        /// </summary>
        private const int KING_VALUE = 1000;
        /// <summary>
        /// Target spacing in grid units between neighbouring balls; the newest ball must travel
        /// this far before another is spawned behind it.
        /// </summary>
        private const float BALL_INTERVAL = 2.8f;
        /// <summary>
        /// Draw scale for monster and wig sprites.
        /// </summary>
        private const float BALL_SCALE = 0.8f;
        /// <summary>
        /// Reach of the shot in pixels: TryHitBall reverses the shot beyond it, and the aim arrow
        /// is traced at most this far.
        /// </summary>
        private const float CHAIN_LEN = 240.0f;
        /// <summary>
        /// Rail speed in grid units per Update for the first 100 updates of a wave and after a
        /// miss.
        /// </summary>
        private const float SPEED_MAX = 0.28f;
        private const float SPEED_MID = 0.06f;
        private const float SPEED_LOW = 0.028f;
        /// <summary>
        /// Number of wig sprite sheets; Wig.Type selects one.
        /// </summary>
        private const int WIG_ON_BALL_TYPE = 13;

        private Image enemyImg;
        private Image doorImg;
        private Image defyImg;
        /// <summary>
        /// Both arrays load the same textures; wigImg is cut into 4 frames for damage states,
        /// wigsImg into 8 for the two-piece crushed drawing.
        /// </summary>
        private Image[] wigImg = new Image[WIG_ON_BALL_TYPE];
        private Image[] wigsImg = new Image[WIG_ON_BALL_TYPE];
        private Texture2D ballImg;
        private Texture2D chaImg;
        private Texture2D lineTexture;
        private Texture2D lineHTexture;
        private Texture2D railTexture;
        private Texture2D holeImg;
        private Texture2D placardImg;
        private Texture2D pedestalImg;
        private Texture2D doorBImg;
        private Texture2D pedestalBImg;
        private FontManager font;
        /// <summary>
        /// Door backdrop and pedestals, sorted by Y so lower ones are drawn later and overlap those
        /// above.
        /// </summary>
        private List<ImgPos> imgPosList = new List<ImgPos>();

        /// <summary>
        /// Rail points in grid units taken from the stage; the point after the last segment has a
        /// negative Length that ends the walk in Initialize.
        /// </summary>
        private Rail[] railList;
        /// <summary>
        /// Pedestal positions in grid units; ejectidx picks the one the shot leaves from.
        /// </summary>
        private Vector2[] ejectList;
        private int ejectidx;
        private Ball[] ballList = new Ball[BALL_ON_RAIL_COUNT];
        private ChainList chainList;

        /// <summary>
        /// Pixel endpoints of the tether, written in Draw and passed to the chain in ChainUpdate,
        /// so they lag one Draw behind.
        /// </summary>
        private Vector2 chainSt, chainEd;
        /// <summary>
        /// Balls currently on the rail, packed in ballList[0..BallCount-1].
        /// </summary>
        private int BallCount;
        /// <summary>
        /// Number of rail segments; railList[RailCount] is the end point where the door sits.
        /// </summary>
        private int RailCount;
        /// <summary>
        /// Balls spawned so far in this wave; spawning stops when it reaches ballOnRailMax.
        /// </summary>
        private int TotalCount;
        /// <summary>
        /// Wigs handed out this wave, capped by ballWigMax.
        /// </summary>
        private int WigCount;
        private float SX;                       // start-x
        private float SY;                       // start-y
        /// <summary>
        /// Aim direction in degrees, set by RollDir.
        /// </summary>
        private float SDir;
        private float BX;                       // ball-x
        private float BY;                       // ball-y
        /// <summary>
        /// Shot velocity in grid units per Update; ShotBall gives it length 0.5.
        /// </summary>
        private float BVX;
        private float BVY;
        /// <summary>
        /// Distance the newest ball moves per Update; the rest of the queue follows through the
        /// spacing pass.
        /// </summary>
        private float Speed;
        private Random cRandom = new Random();
        private int ballOnRailMax = 10;
        private int ballWaveMax = 2;
        /// <summary>
        /// Waves left, counting down from ballWaveMax; reaching 0 clears the stage.
        /// </summary>
        private int ballWave = 2;
        /// <summary>
        /// Hits a ball can take, indexed by Type: 10 for ordinary types, 1 for the king at index 4.
        /// </summary>
        private int[] ballStreng = new int[BALL_ON_RAIL_TYPE + 1] { 10, 10, 10, 10, 1 };
        private List<Wig> ballWigs = new List<Wig>();
        /// <summary>
        /// One placard shared by the queue; only the first ball spawned in a wave carries it.
        /// </summary>
        private Wig ballPlacard = new Wig(1);
        public EnmPlays playmode;
        public int stageScore;
        public int stageCombo;
        public string stageInfo;
        public bool vibratFlag;
        /// <summary>
        /// Set by the caller; the aim arrow and the chain are drawn only while it is true.
        /// </summary>
        public bool waitFlag;
        /// <summary>
        /// Counts Update calls since Initialize; at exactly 100 the fast start speed drops to the
        /// stage speed.
        /// </summary>
        private int ballSpeedTime;
        /// <summary>
        /// True while the shot sits on the launcher and can be fired.
        /// </summary>
        private bool BallReady;
        /// <summary>
        /// Toggled on every bounce; the shot returns to the launcher only while it is true.
        /// </summary>
        private bool BallRevers;

        private int ballWigMax = 0;
        private int stageNo;
        private float stageSpeed;
        private float screenW;
        private float screenH;
        private float dragonDir;

        /// <summary>
        /// Game time in ms of the last 100 ms tick, and the door's shake angle, scale and frame,
        /// which climbs to 3 during a miss.
        /// </summary>
        private double doorTime;
        private float doorDir;
        private float doorScale;
        private Vector2 doorPos;
        private int doorNo;

        /// <summary>
        /// Flags raised during Update and consumed on the next tick, so sounds play at most once
        /// per 100 ms.
        /// </summary>
        private bool attackSEFlg;
        private bool fallSEFlg;
        private bool finalStFlg;
        /// <summary>
        /// Set when the current shot hits a ball, so a shot can hit only one ball; ShotBall clears
        /// it.
        /// </summary>
        private bool attackFlg;
        private bool atkVibratFlag;
        /// <summary>
        /// Ticks of hit vibration; it stops after 5 ticks.
        /// </summary>
        private int atkVibratTime;

        /// <summary>
        /// Scroll offset of the aim arrow texture, moved 2 per tick in play mode.
        /// </summary>
        private int scrollCount;

        /// <summary>
        /// comboCount is the running combo multiplier; comboFrame counts ticks since any ball was
        /// last fading.
        /// </summary>
        private int comboCount;
        private int comboFrame;
        /// <summary>
        /// Number of misses, shown as the defiance frame on the closed door.
        /// </summary>
        private int missCnt;

        /// <summary>
        /// Needs a stage whose rail has at least one segment and a terminal point, and at least one
        /// pedestal, since ejectArray[0] sets the first launcher.
        /// </summary>
        public BallOnRail(ContentManager content, Viewport view, Stage stage)
        {
            enemyImg = new Image(content, "Materials/EnemyAll", 5, 2);
            for (int i = 0; i < WIG_ON_BALL_TYPE; i++)
            {
                wigImg[i] = new Image(content, "Materials/wig" + i.ToString("00"), 4, 1);
                wigsImg[i] = new Image(content, "Materials/wig" + i.ToString("00"), 8, 1);
            }
            placardImg = content.Load<Texture2D>("Materials/placard");
            ballImg = content.Load<Texture2D>("Materials/streelBall");
            chaImg = content.Load<Texture2D>("Materials/kyonS");

            lineTexture = content.Load<Texture2D>("Materials/arrowBody");
            lineHTexture = content.Load<Texture2D>("Materials/arrowHead");
            railTexture = content.Load<Texture2D>("Materials/blank2");
            holeImg = content.Load<Texture2D>("Materials/hole");
            doorImg = new Image(content, "Materials/treasure", 4, 1);
            doorBImg = content.Load<Texture2D>("Materials/DOORB");
            defyImg = new Image(content, "Materials/doorDefyB", 3, 1);
            pedestalImg = content.Load<Texture2D>("Materials/pedestal");
            pedestalBImg = content.Load<Texture2D>("Materials/pedestalB");
            font = new FontManager(content);

            railList = stage.railArray;
            ejectList = stage.ejectArray;
            ejectidx = 0;
            // Integer division makes this true for stage numbers 15, 16 and 17.
            finalStFlg = (stage.stageNo / 3) == 5;
            stageNo = stage.stageNo;

            chainList = new ChainList(content, CHAIN_LEN);

            // The division is done in integers before storing, so 800 wide gives 25 and 810 wide
            // also gives 25.
            screenW = view.Width / MAX_X;
            screenH = view.Height / MAX_Y;

            ballOnRailMax = stage.ballMax;
            ballWave = ballWaveMax = stage.waveMax;
            ballWigMax = stage.wigMax;
            stageSpeed = stage.speed;
            SX = stage.ejectArray[0].X;
            SY = stage.ejectArray[0].Y;

            playmode = EnmPlays.EP_GAME_SETS;
            stageScore = 0;
            stageCombo = 0;
            comboCount = 0;

            Initialize();

            // Uses RailCount set by Initialize, so Initialize must run first; the door stands on
            // the rail's end point.
            doorPos = new Vector2(railList[RailCount].X * screenW, railList[RailCount].Y * screenH);
            imgPosList.Add(new ImgPos(0, 0, doorPos));
            for (int i = 0; i < ejectList.Length; i++)
            {
                // Pedestals are shifted half a cell up and left to the cell's top-left corner,
                // matching how balls are drawn.
                float x = (ejectList[i].X - 0.5f) * screenW;
                float z = (ejectList[i].Y - 0.5f) * screenH;
                imgPosList.Add(new ImgPos(1, i, new Vector2(x, z)));
            }
            imgPosList.Sort
            (
                delegate(ImgPos x, ImgPos y)
                {
                    // The difference is truncated to int, so items less than one pixel apart
                    // compare as equal.
                    return (int)(x.vec.Y - y.vec.Y);
                }
            );
            missCnt = 0;
        }

        /// <summary>
        /// A draw entry: type 0 is the door backdrop, type 1 a pedestal whose idx is its index in
        /// ejectList.
        /// </summary>
        private class ImgPos
        {
            public int type;
            public int idx;
            public Vector2 vec;
            public ImgPos(int type, int idx, Vector2 vec)
            {
                this.type = type;
                this.idx = idx;
                this.vec = vec;
            }
        }

        /// <summary>
        /// イニシャライズ
        /// </summary>
        public void Initialize()
        {
            // Also used to start each new wave, so it leaves stage score, combo record, wave count
            // and playmode as they are.
            int i = 0;
            // Stops at the terminal point with negative Length; earlier points get non-negative
            // lengths here, so a second call walks the same points.
            while (railList[i].Length >= 0)
            {
                // Segment length in grid units, used by SetBallXY to map a ball's distance along
                // the rail to a point.
                float x = railList[i].X - railList[i + 1].X;
                float y = railList[i].Y - railList[i + 1].Y;
                railList[i].Length = (float)(Math.Sqrt(x * x + y * y));

                if (i > 0)
                {
                    Rail r1 = railList[i];              // 線分の開始座標
                    Rail r2 = railList[i - 1];          // 1つ前の線分の終点座標
                    Rail r3 = railList[i + 1];          // 次の線分の終点座標
                    // ベクトルを計算する
                    Vector2 vt1 = new Vector2((r2.X * screenW) - (r1.X * screenW), (r2.Y * screenH) - (r1.Y * screenH));
                    Vector2 vt2 = new Vector2((r3.X * screenW) - (r1.X * screenW), (r3.Y * screenH) - (r1.Y * screenH));
                    // Dot product in pixel space of the vectors from this point to its neighbours;
                    // with the lengths below it gives the corner angle.
                    railList[i].dot = Vector2.Dot(vt1, vt2);

                    x = (railList[i - 1].X * screenW) - (railList[i].X * screenW);
                    y = (railList[i - 1].Y * screenH) - (railList[i].Y * screenH);
                    float len1 = (float)(Math.Sqrt(x * x + y * y));

                    x = (railList[i + 1].X * screenW) - (railList[i].X * screenW);
                    y = (railList[i + 1].Y * screenH) - (railList[i].Y * screenH);
                    float len2 = (float)(Math.Sqrt(x * x + y * y));

                    // Corner angle at this point: 180 degrees for a straight continuation, 90 for
                    // a right-angle bend.
                    railList[i].rad = (float)(Math.Acos(railList[i].dot / (len1 * len2)));
                    // 2D cross product of the same two vectors in grid units; its sign tells which
                    // way the rail turns, and Draw uses it to pick which side gets the join
                    // offset.
                    railList[i].roll = ((r2.X - r1.X) * (r3.Y - r1.Y)) - ((r2.Y - r1.Y) * (r3.X - r1.X));
                }

                ++i;
            }
            // Both ends get 90 degrees, so Draw gives them a fixed join width of about 28 px.
            railList[0].rad = MathHelper.ToRadians(90.0f);
            railList[i].rad = MathHelper.ToRadians(90.0f);
            // The walk ended on the terminal index, so this is the segment count.
            RailCount = i;

            // Fresh Ball objects each wave, so nothing carries over from a previous wave.
            for(i = 0; i < BALL_ON_RAIL_COUNT; ++i)
            {
                ballList[i] = new Ball();
            }
            BallCount = 0;

            SDir = 0.0f;
            dragonDir = 0.0f;            
            ballSpeedTime = 0;
            // Each wave starts fast; Update drops to stageSpeed after 100 calls.
            Speed = SPEED_MAX;

            InitBall();
            TotalCount = 0;
            doorScale = 1.0f;
            doorDir = 0.0f;
            doorNo = 0;

            attackSEFlg = false;
            fallSEFlg = false;
            attackFlg = false;
            // Wig indexes restart from 0 because AddBall uses the list count as the next index.
            ballWigs.Clear();
            WigCount = 0;
            comboFrame = 0;
        }

        /// <summary>
        /// アップデート
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            bool result;

            // A new ball enters at the rail start only when the rail is empty or the newest ball
            // has moved a full spacing away.
            if ((BallCount == 0) || (ballList[0].Pos >= BALL_INTERVAL))
            {
                if (BallCount < BALL_ON_RAIL_COUNT)
                {
                    // Ordinary types only, 0 to 3; the king comes only from the final-stage or
                    // stage-20 rules in AddBall.
                    int type = cRandom.Next(BALL_ON_RAIL_TYPE);
                    if (BallCount >= 2)
                    {
                        int i;
                        // Compares the two newest balls; if both share a type, the new one is
                        // re-rolled so three of the same type never enter in a row.
                        for (i = 1; i < 2; ++i)
                        {
                            if (ballList[i].Type != ballList[0].Type)
                            {
                                break;
                            }
                        }

                        if (i == 2)
                        {
                            // Cannot loop forever, because there are four types to choose from and
                            // only one is excluded.
                            while (type == ballList[0].Type)
                            {
                                type = cRandom.Next(BALL_ON_RAIL_TYPE);
                            }
                        }
                    }
                    // The type is rolled even when no ball is added; once every ball of the wave
                    // is spawned nothing more enters.
                    if (TotalCount < ballOnRailMax)
                    {
                        AddBall(0, type, 0);
                    }
                }
            }

            // Spin of the dragon sprite in degrees, 2 per Update.
            dragonDir = (dragonDir + 2.0f) % 360.0f;

            // ゲームミスの判定・扉も揺らす
            if ((doorTime + 100) < gameTime.TotalGameTime.TotalMilliseconds)
            {
                // Work below runs at most once per 100 ms of game time, whatever the frame rate.
                doorTime = gameTime.TotalGameTime.TotalMilliseconds;
                if (playmode.Equals(EnmPlays.EP_GAME_MISS) && (BallCount > 0))
                {
                    // Starting from 0 this gives 5, then alternates between -5 and 5 each tick.
                    doorDir = doorDir > 0.0f ? -5 : 5;
                    doorScale = doorScale == 1.0f ? 1.2f : 1.0f;
                    // The door opens one frame per tick and stays on frame 3.
                    doorNo = doorNo < 3 ? doorNo + 1 : 3;
                    if (vibratFlag)
                    {
                        GamePad.SetVibration(CController.iPIndex, 1.0f, 0.0f);
                    }
                    AudioManager.PlaySE("doorcrash");
                }
                if (attackSEFlg)
                {
                    AudioManager.PlaySE("damage");
                    attackSEFlg = false;
                    if (vibratFlag)
                    {
                        GamePad.SetVibration(CController.iPIndex, 0.0f, 1.0f);
                        atkVibratFlag = true;
                        atkVibratTime = 0;
                    }
                }
                if(atkVibratFlag)
                {
                    ++atkVibratTime;
                    // With 100 ms ticks the hit rumble lasts about half a second.
                    atkVibratFlag = atkVibratTime < 5;
                    if (!atkVibratFlag)
                    {
                        GamePad.SetVibration(CController.iPIndex, 0.0f, 0.0f);
                    }
                }
                if (fallSEFlg)
                {
                    AudioManager.PlaySE("disappear");
                    fallSEFlg = false;
                }
                // 線を流す
                if (playmode.Equals(EnmPlays.EP_GAME_PLAY))
                {
                    // Even steps modulo 24 give offsets 0 to 22 for the arrow's source rectangle.
                    scrollCount = (scrollCount + 2) % MAX_Y;
                }
                // Reset each Update while a ball is fading, so it counts ticks since the last fade
                // ended.
                ++comboFrame;
            }

            ++ballSpeedTime;
            if (ballSpeedTime == 100)
            {
                // Runs only when the counter hits 100 exactly; later calls leave Speed alone.
                Speed = stageSpeed;
            }
            // Only the newest ball is driven; the others are placed relative to it below.
            ballList[0].Pos += Speed;

            // Keeps each ball about BALL_INTERVAL ahead of the one behind it. Example with the
            // ball behind at 10: a ball at 15 is pulled back 0.2 to 14.8, closing gaps left by
            // erased balls; a ball at 11.5 is set straight to 12.8; a ball at 10.5 gains 0.2 per
            // Update.
            for (int i = 1; i < BallCount; ++i)
            {
                float len = ballList[i].Pos - ballList[i - 1].Pos;
                if (len < 1)
                {
                    ballList[i].Pos = Math.Min(ballList[i].Pos + 0.2f, ballList[i - 1].Pos + BALL_INTERVAL);
                }
                else if (len > 1)
                {
                    ballList[i].Pos = Math.Max(ballList[i].Pos - 0.2f, ballList[i - 1].Pos + BALL_INTERVAL);
                }
            }

            Ball ball;
            for (int i = 0; i < BallCount; ++i)
            {
                // May erase the ball and set miss mode if it has run past the end of the rail.
                SetBallXY(i);
                ballList[i].Update(gameTime);
                ball = ballList[i];
                if (ball.GetWigFlag())
                {
                    ballWigs[ball.WigIndex].Update(gameTime);
                    if (ballWigs[ball.WigIndex].DeadFlag())
                    {
                        // A dead wig detaches, so the ball can join matched runs again.
                        ball.WigIndex = -1;
                    }
                }
                if (ball.GetPlacard())
                {
                    ballPlacard.Update(gameTime);
                    if (ballPlacard.DeadFlag())
                    {
                        ball.SetPlacard(false);
                    }
                }
                // Any value below 1 means the ball is knocked out or matched; dropping 0.02 per
                // Update takes 45 Updates from 0.9 to 0.
                if (ballList[i].Alpha < 1.0f)
                {
                    ballList[i].Alpha -= 0.02f;
                    if (ballList[i].Alpha <= 0.0f)
                    {
                        if (ballList[i].Score > 0)
                        {
                            stageScore += ballList[i].Score;
                            ballList[i].Score = 0;
                        }
                        // Score is added only when the fade completes, then the slot is erased and
                        // the loop steps back to visit the ball shifted into it.
                        EraseBall(i);
                        --i;
                        // ここでボールが0になったら波がなくなるので
                        // ウェーブが0になったらステージクリアの処理をする・updateで
                        if ((BallCount < 1) && (TotalCount == ballOnRailMax))
                        {
                            // Every ball of the wave spawned and none left, so the wave ends; a
                            // new wave rebuilds the queue via Initialize.
                            --ballWave;
                            if (ballWave == 0)
                            {
                                playmode = EnmPlays.EP_GAME_CLEAR;
                            }
                            else
                            {
                                Initialize();
                            }
                        }
                    }
                    // While any ball fades the combo window stays open.
                    comboFrame = 0;
                }
            }

            // Moves the fired shot; a ready shot stays on the launcher.
            if (!BallReady)
            {
                // 線の線分に当たったかを判定する
                BX += BVX;
                BY += BVY;

                // 画面外に出たら
                if ((BX < -1.0f) || (BX >= MAX_X + 1) || (BY < -1.0f) || (BY >= MAX_Y + 1))
                {
                    // 画面外に出たら
                    BVX *= -1;
                    // The bounds allow one cell beyond the grid; reversing both components sends
                    // the shot straight back along its path.
                    BVY *= -1;
                    BallRevers = !BallRevers;
                }
                // いずれかの線に当たったらはじく
                else if (TryHitBall())
                {
                    // A hit or reaching the tether length sends the shot back the way it came.
                    BVX *= -1;
                    BVY *= -1;
                    BallRevers = !BallRevers;
                }
                // 射出された弾が射出機に戻ったかを判定
                float x = BX - SX;
                float y = BY - SY;
                // Within one grid unit of the launcher on the way back, the shot resets and can be
                // fired again.
                if (BallRevers && ((x * x) + (y * y) < 1.0f))
                {
                    InitBall();
                }
            }

            // ボールの数が３つ以上あるが（連続斬り）
            {
                int cnt = 0;
                int wigIdx;
                // Looks for runs of same-type balls starting at each index.
                for (int i = 0; i < BallCount; ++i)
                {
                    int type = ballList[i].Type;
                    wigIdx = ballList[i].WigIndex;
                    cnt = i + 1;
                    // A neighbour joins the run only if its type and wig index match, both balls
                    // are opaque and it sits a full spacing ahead. Example: with the previous ball
                    // at 10.0, a ball at 12.8 gives 12 == 12 and joins, while one still closing a
                    // gap at 14.5 does not. Balls with living wigs have unique indexes, so they
                    // never match.
                    result = ((cnt < BallCount) && (ballList[cnt].Type == type) && (ballList[cnt].WigIndex == wigIdx) &&
                        (ballList[cnt].Alpha == 1.0f) && (ballList[i].Alpha == 1.0f) &&
                        ((int)ballList[cnt].Pos == (int)(ballList[cnt - 1].Pos + BALL_INTERVAL)));
                    while (result)
                    {
                        ++cnt;
                        result = ((cnt < BallCount) && (ballList[cnt].Type == type) && (ballList[cnt].WigIndex == wigIdx) &&
                            (ballList[cnt].Alpha == 1.0f) && (ballList[i].Alpha == 1.0f) &&
                            ((int)ballList[cnt].Pos == (int)(ballList[cnt - 1].Pos + BALL_INTERVAL)));
                    }

                    // 直線状に3つ連続してたら
                    if ((cnt - i) >= 3)
                    {
                        if (ballList[i].Alpha == 1.0f)
                        {
                            // Continues the combo if the last fade ended within 16 ticks, about
                            // 1.6 s, otherwise starts again at 1.
                            comboCount = comboFrame < 16 ? comboCount + 1 : 1;
                        }

                        // 消す直前に点数を出す
                        int rin = ((cnt - i - 3) * HIDE_VALUE);
                        // Shown on the middle ball of the run. Example: a run of 5 at combo 2
                        // gives rin = 40 and a score of (100 + 40) * 2 = 280 on the third ball of
                        // the run.
                        ballList[i + ((cnt - i) / 2)].Score = (COMB_VALUE + rin) * comboCount;

                        // コンボの大きさを保存する へ
                        if (comboCount > stageCombo)
                        {
                            stageCombo = comboCount;
                        }
                        // 消える予定に入る
                        for (; i < cnt; ++i)
                        {
                            // Alpha 0.9 starts the fade; Update then counts it down and adds the
                            // score.
                            ballList[i].Alpha = Math.Min(0.9f, ballList[i].Alpha);
                        }
                        fallSEFlg = true;
                    }
                }
            }
        }

        /// <summary>
        /// 金具用のアップデート
        /// </summary>
        /// <param name="gameTime"></param>
        public void ChainUpdate(GameTime gameTime)
        {
            // 位置だけは動かしておきたい(SetPosition)
            if (playmode.Equals(EnmPlays.EP_GAME_SETS) || playmode.Equals(EnmPlays.EP_GAME_PLAY))
            {
                // Uses the endpoints from the last Draw; the chain is neither moved nor updated in
                // miss or clear modes.
                chainList.SetPosition(chainSt, chainEd);
                chainList.Update(gameTime);
            }
        }

        /// <summary>
        /// ゲームサイドから方向を変換する[入力装置の追加に合せた]
        /// </summary>
        /// <param name="rad"></param>
        public void RollDir(float rad)
        {
            // Stored in degrees; ShotBall and Draw convert back to radians.
            SDir = MathHelper.ToDegrees(rad);
        }

        /// <summary>
        /// ショット（射出機からボールが出る）
        /// </summary>
        public void ShotBall()
        {
            // Ignored while a shot is already out. Example: SDir 90 gives velocity (0, 0.5), half
            // a cell per Update downward on screen.
            if (BallReady)
            {
                float theta = MathHelper.ToRadians(SDir);
                BVX = (float)(Math.Cos(theta) * 0.5f);
                BVY = (float)(Math.Sin(theta) * 0.5f);
                BallReady = false;
                // Clearing attackFlg lets this new shot hit one ball.
                attackFlg = false;
            }
        }

        /// <summary>
        /// 射出機の場所を切り替える
        /// </summary>
        public void SetEjectPos(int add)
        {
            ejectidx += add;
            // Wraps an index that equals the length back to 0 and a negative index to the last
            // pedestal, so steps of one cycle through the pedestals. Example with 3 pedestals: 2 +
            // 1 becomes 0, and 0 - 1 becomes 2.
            ejectidx = ejectidx == ejectList.Length ? 0 : ejectidx < 0 ? ejectList.Length - 1 : ejectidx;
            SX = ejectList[ejectidx].X;
            SY = ejectList[ejectidx].Y;
            // Moves the waiting shot onto the new launcher.
            InitBall();
            // chainSt still holds the position written by the last Draw.
            chainList.initPosition(chainSt);
        }

        /// <summary>
        /// Number of pedestals the player can cycle through.
        /// </summary>
        public int GetEjectMax()
        {
            return ejectList.Length;
        }

        /// <summary>
        /// True while any ball is on the rail.
        /// </summary>
        public bool IsBallCount()
        {
            return (BallCount > 0);
        }

        /// <summary>
        /// ボールの座標をセットする
        /// </summary>
        /// <param name="index"></param>
        private void SetBallXY(int index)
        {
            // Walks the segments, subtracting their lengths, then interpolates in the segment that
            // holds the remaining distance. Example: with segment lengths 5 and 4, Pos 7 leaves 2
            // in the second segment, so the ball sits halfway along it.
            float len = ballList[index].Pos;
            int i = 0;
            while (i < RailCount)
            {
                Rail cr = railList[i];
                if (len >= cr.Length)
                {
                    len -= cr.Length;
                    ++i;
                    continue;
                }

                Rail er = railList[i + 1];
                ballList[index].X = cr.X + (er.X - cr.X) * len / cr.Length;
                ballList[index].Y = cr.Y + (er.Y - cr.Y) * len / cr.Length;
                break;
            }

            // ボールがレールの終点に着いたらミス
            if (i == RailCount)
            {
                // A ball past the end of the rail triggers a miss only if it is still opaque; a
                // fading ball there keeps its place.
                if (ballList[index].Alpha == 1.0f)
                {
                    playmode = EnmPlays.EP_GAME_MISS;
                    // During the miss the rest of the queue runs into the door at full speed.
                    Speed = SPEED_MAX;
                    EraseBall(index);
                    if (BallCount == 0)
                    {
                        // A miss counts once the last ball has gone through the door.
                        ++missCnt;
                        GamePad.SetVibration(CController.iPIndex, 0.0f, 0.0f);
                    }
                }
            }
        }

        /// <summary>
        /// 次の球を発射
        /// </summary>
        private void InitBall()
        {
            // Places the shot on the current launcher and makes it ready to fire.
            BX = SX;
            BY = SY;
            BallReady = true;
            BallRevers = false;
        }

        /// <summary>
        /// いずれかの線に当たったらはじく
        /// </summary>
        private bool TryHitBall()
        {
            // Returns true when the shot should reverse: after hitting a ball or when it is
            // farther than the tether length from the launcher.
            bool result = false;

            for (int i = 0; i < BallCount; ++i)
            {
                Ball ball = ballList[i];

                float x = BX - (ball.X);
                float y = BY - (ball.Y);
                // 動く線に衝突したら・割り込む直前で球が止まったら
                if (((x * x) + (y * y) < 1.0f) && !attackFlg && ball.Alpha == 1.0f)
                {
                    // The first opaque ball within one grid unit takes the hit; attackFlg then
                    // blocks further hits until the next shot.
                    attackFlg = true;
                    attackSEFlg = true;
                    // 看板に当たった時
                    if (ball.GetPlacard())
                    {
                        // Angle from the ball toward the launcher, passed to the placard and wig
                        // damage; placard damage comes on top of the wig or body outcome below.
                        float rad = (float)(Math.Atan2((SY - ball.Y), (SX - ball.X)));
                        ballPlacard.DamageFullAdd(rad);
                    }

                    // 被り物に当たった時
                    if (ball.GetWigFlag())
                    {
                        float rad = (float)(Math.Atan2((SY - ball.Y), (SX - ball.X)));
                        ballWigs[ball.WigIndex].DamageAdd(rad);
                    }
                    else if (ball.State < ballStreng[ball.Type])
                    {
                        // Each body hit counts toward the ball's strength, makes it faint and
                        // re-rolls an ordinary type, which is how the player lines up matches; the
                        // king keeps its type.
                        ball.State++;
                        ball.SetFainting();
                        if (ball.Type < BALL_ON_RAIL_TYPE)
                        {
                            ball.Type = cRandom.Next(BALL_ON_RAIL_TYPE);
                        }
                        // 別の状態に変わる
                    }
                    else
                    {
                        // A ball at full strength is knocked out and starts fading.
                        ballList[i].Alpha = Math.Min(0.9f, ballList[i].Alpha);
                        // The king earns KING_VALUE only when it is the last ball on the rail and
                        // the wave has finished spawning.
                        if (ball.Type == BALL_ON_RAIL_TYPE && BallCount == 1 &&
                            TotalCount == ballOnRailMax)
                        {
                            ball.Score = KING_VALUE;
                        }
                        else
                        {
                            ball.Score = HIDE_VALUE;            // 普通は20点
                        }
                        fallSEFlg = true;
                    }
                    // Any hit resets the combo, so only matches without a hit in between chain
                    // together.
                    result = true;

                    // コンボは継続しないので初期化
                    comboCount = 0;
                }
            }

            // 射出機と球の距離が一定離れたらチェインを戻す(TryHitBall関数内でやらなくてもいいのだが)
            float xx = (BX * screenW) - (SX * screenW);
            float yy = (BY * screenH) - (SY * screenH);
            // Distance in pixels; with 25 px cells the tether reaches about 9.6 cells.
            if (CHAIN_LEN < (float)(Math.Sqrt(xx * xx + yy * yy)))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 列車に球を追加する
        /// </summary>
        private void AddBall(int index, int type, float pos)
        {
            // Inserts at index by shifting later entries up one slot with Copy, then resets the
            // slot for the new ball.
            if (BallCount < BALL_ON_RAIL_COUNT)
            {
                // 差し込むため球をずらす
                for (int i = BallCount; i > index; --i)
                {
                    ballList[i].Copy(ballList[i - 1]);
                }
                ++BallCount;
                ++TotalCount;

                // Only the first ball spawned in a wave gets the placard, and the shared placard
                // is reset for it.
                if (TotalCount == 1)
                {
                    ballList[index].SetPlacard(true);
                    ballPlacard.Init();
                }
                else
                {
                    ballList[index].SetPlacard(false);
                }
                
                // 最終ステージは強制的にキングモンスターにする
                if (finalStFlg && BallCount == 1)
                {
                    // On the final stages a ball entering an empty rail becomes the king.
                    type = BALL_ON_RAIL_TYPE;
                }
                ballList[index].Type = type;
                ballList[index].Pos = pos;
                ballList[index].Alpha = 1.0f;
                ballList[index].State = 0;
                ballList[index].WigIndex = -1;
                // AddBallWig runs first, so the wig quota is used even when the ball is the king
                // and gets no wig.
                if (AddBallWig() && type < BALL_ON_RAIL_TYPE)
                {
                    if (stageNo == 20)
                    {
                        // On stage 20 the roll turns the ball into the king instead of giving it a
                        // wig.
                        ballList[index].Type = BALL_ON_RAIL_TYPE;
                    }
                    else
                    {
                        // The index is the wig's position in ballWigs, unique within the wave.
                        ballList[index].WigIndex = ballWigs.Count;
                        ballWigs.Add(new Wig(stageNo));
                    }
                }
                SetBallXY(index);
            }
        }

        /// <summary>
        /// 列車から球を削除する
        /// </summary>
        private void EraseBall(int index)
        {
            // Shifts later entries down one slot; the slot past the new end keeps stale data that
            // is overwritten on the next insert.
            --BallCount;
            for (int i = index; i < BallCount; ++i)
            {
                ballList[i].Copy(ballList[i + 1]);
            }
        }

        /// <summary>
        /// 被りものを追加するかどうか
        /// </summary>
        /// <returns></returns>
        private bool AddBallWig()
        {
            // Next(5) > 2 accepts 3 or 4, so two calls in five add a wig until the wave's cap is
            // reached.
            if (WigCount < ballWigMax && cRandom.Next(5) > 2)
            {
                ++WigCount;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 描く処理
        /// </summary>
        /// <param name="sm"></param>
        public void Draw(ScreenManager sm)
        {
            // Draws board items, rails, hole, door, then either the ready launcher or the queue,
            // shot, tether and scores; it also sets chainSt and chainEd for ChainUpdate.
            SpriteBatch spBatch = sm.SpriteBatch;
            sm.spBatchBegin();
            // Text for the caller to show, rebuilt each Draw.
            stageInfo = ballOnRailMax.ToString() + " MONSTERS  /  " + ballWaveMax.ToString() + " WAVES";
            // Fixed pixel offset of the board on screen, added to every grid-derived position.
            Vector2 boardOfs = new Vector2(50, 50);
            Vector2 ballcent = new Vector2(ballImg.Width / 2, ballImg.Height / 2);
            Vector2 pedCent = new Vector2(pedestalImg.Width / 2, pedestalImg.Height / 2);
            Vector2 ofs = new Vector2(0, chaImg.Height / 6);
            Vector2 dOfs = new Vector2(DOOR_WIDTH / 2, DOOR_HEIGHT / 2);
            foreach (var e in imgPosList)
            {
                if (e.type == 0)
                {
                    spBatch.Draw(doorBImg, e.vec + boardOfs - dOfs, Color.White);
                }
                else
                {
                    if (playmode.Equals(EnmPlays.EP_GAME_SETS))
                    {
                        // While choosing a pedestal all are shown with the selected one
                        // highlighted; in play only the selected one is drawn.
                        Color col = ejectidx == e.idx ? Color.White : Color.Gray;
                        spBatch.Draw(pedestalBImg, e.vec + boardOfs + ballcent - pedCent + ofs, col);
                    }
                    else if (ejectidx == e.idx)
                    {
                        spBatch.Draw(pedestalBImg, e.vec + boardOfs + ballcent - pedCent + ofs, Color.White);
                    }
                }
            }
            // レールを描く        
            if(!finalStFlg)
            {
                // The batch is ended so sprites drawn so far reach the screen before the rail
                // polygons, which go straight to the device through sm.Effect.
                spBatch.End();
                sm.Effect.Texture = railTexture;

                Vector4 pos = Vector4.Zero;
                float erad, roll, arad, brad;
                float srad = 0.0f;
                erad = 0.0f;
                // ToDegrees(45) is far above 24, so in the test below only the corner angle
                // decides.
                float limit = MathHelper.ToDegrees(45);
                // Builds one join edge per rail point; DrawRail fills the quad between consecutive
                // edges.
                for (int i = 0; i <= RailCount; ++i)
                {
                    Rail srail = railList[i];
                    Vector2 spos = new Vector2(srail.X * screenW, srail.Y * screenH) + boardOfs;
                    if (i < RailCount)
                    {
                        Rail erail = railList[i + 1];
                        Vector2 epos = new Vector2(erail.X * screenW, erail.Y * screenH) + boardOfs;
                        float x = epos.X - spos.X;
                        float y = epos.Y - spos.Y;
                        srad = erad;
                        erad = (float)(Math.Atan2(y, x));
                    }

                    // Miter length: r = RAIL_WIDTH / sin(half the corner angle). A straight point
                    // gives r = 20, 10 px either side; a right angle gives about 28.3, widening
                    // the join so the strip keeps its width.
                    float rad = MathHelper.ToDegrees(srail.rad);
                    float halfRad = srail.rad / 2.0f;
                    float r = (float)(RAIL_WIDTH / Math.Sin(halfRad));

                    roll = srail.roll;
                    // The turn direction picks the incoming or outgoing segment as the base of the
                    // join direction, so the offset points across the bend.
                    if (roll < 0.0f)
                    {
                        arad = srad - halfRad;
                    }
                    else
                    {
                        arad = erad - halfRad;
                    }
                    brad = arad + MathHelper.ToRadians(180);

                    // On corners sharper than 24 degrees r grows large, so one side's offset is
                    // cut to r/8. Example at 20 degrees: r is about 115, giving about 14 px
                    // instead of 57.
                    int uu = rad < 24.0f || limit < 24.0f ? 8 : 2;
                    Vector2 v1 = Vector2.Zero;
                    Vector2 v2 = Vector2.Zero;
                    v1.X = (r / uu) * (float)(Math.Cos(arad)) + spos.X;
                    v1.Y = (r / uu) * (float)(Math.Sin(arad)) + spos.Y;
                    v2.X = (r / 2.0f) * (float)(Math.Cos(brad)) + spos.X;
                    v2.Y = (r / 2.0f) * (float)(Math.Sin(brad)) + spos.Y;
                    // The returned edge becomes the start of the next quad; the first call only
                    // records it.
                    pos = DrawRail(sm, v1, v2, pos);
                }

                sm.spBatchBegin();
            }
            // 穴を描く
            Vector2 startPos = new Vector2(railList[0].X * screenW, railList[0].Y * screenH) + boardOfs;
            // The hole image is centred on the rail's start point.
            Vector2 holCnt = new Vector2(124 / 2, 132 / 2);
            spBatch.Draw(holeImg, startPos - holCnt,
                        new Rectangle(0, 0, 124, 132), Color.White);
            Vector2 dOrigin = new Vector2(84 / 2, 92 / 2);
            // The dragon is offset from the hole's corner and spun around its own centre by
            // dragonDir.
            Vector2 dragonPos = new Vector2(RAIL_WIDTH, RAIL_WIDTH) + dOrigin;
            spBatch.Draw(holeImg, startPos - holCnt + dragonPos, 
                        new Rectangle(145, 1, 84, 92), Color.White,
                        MathHelper.ToRadians(dragonDir), dOrigin, 1.0f, SpriteEffects.None, 0.0f);
 
            // 宝箱を描く   
            Vector2 doorCnt = new Vector2(DOOR_WIDTH / 2, DOOR_HEIGHT);
            // The origin is the door's bottom centre, so the shake pivots at its base, and adding
            // doorCnt back keeps it over its backdrop.
            doorImg.Draw(spBatch, doorPos + boardOfs - dOfs + doorCnt, doorScale, doorNo, Color.White, MathHelper.ToRadians(doorDir), doorCnt);
            if (missCnt > 0 && doorNo == 0)
            {
                Vector2 ofc = new Vector2(36, 32);
                // One miss shows frame 0, two show frame 1, three or more frame 2, and only while
                // the door is closed.
                int n = missCnt > 2 ? 2 : missCnt - 1;
                defyImg.Draw(spBatch, doorPos + boardOfs - ofc, doorScale, n, Color.White);
            }
            // 金具を描くのだ中心基準のほうが描きやすい
            if (playmode.Equals(EnmPlays.EP_GAME_SETS))
            {
                // Before play the tether runs from the launcher to the shot, both drawn over the
                // cell centre.
                chainSt = new Vector2((SX - 0.5f) * screenW, (SY - 0.5f) * screenH) + boardOfs + ballcent;
                chainEd = new Vector2((BX - 0.5f) * screenW, (BY - 0.5f) * screenH) + boardOfs + ballcent;
                spBatch.Draw(ballImg, new Vector2((SX - 0.5f) * screenW, (SY - 0.5f) * screenH) + boardOfs, Color.White);
            }
            else
            {
                //　球を描く
                for (int i = 0; i < BallCount; ++i)
                {
                    Ball ball = ballList[i];
                    float x = (ball.X - 0.5f) * screenW;
                    float y = (ball.Y - 0.5f) * screenH;
                    // Fainting balls use the frame offset by five. Example: a fainting type 2 uses
                    // frame 7.
                    int rc = ball.GetFainting() ? ball.Type + BALL_ON_RAIL_TYPE + 1 : ball.Type;
                    Vector4 col = Color.White.ToVector4();
                    if (ball.Alpha < 1.0f)
                    {
                        col.W = ball.Alpha;
                    }
                    enemyImg.Draw(spBatch, new Vector2(x, y) + boardOfs - ballcent, BALL_SCALE, rc, new Color(col));
                    if (ball.GetWigFlag())
                    {
                        Wig bWig = ballWigs[ball.WigIndex];
                        int pt = bWig.DamageType();
                        Vector2 wigOt = new Vector2((ballImg.Width / 2 + 8), (ballImg.Height / 2 + 10));
                        Vector4 wCol = Color.White.ToVector4();
                        if (bWig.Alpha < 1.0f)
                        {
                            wCol.W = bWig.Alpha;
                        }
                        // A wig crushed in its first pattern is drawn as two pieces at pos0 and
                        // pos1; otherwise one frame shows its damage state.
                        if (!bWig.GetPatt1Crush())
                        {
                            wigImg[bWig.Type].Draw(spBatch, new Vector2(x, y) + boardOfs - (wigOt + bWig.pos0), 
                                BALL_SCALE, pt, new Color(wCol));
                        }
                        else
                        {
                            wigsImg[bWig.Type].Draw(spBatch, new Vector2(x, y) + boardOfs - (wigOt + bWig.pos0),
                                BALL_SCALE, 6, new Color(wCol));
                            wigsImg[bWig.Type].Draw(spBatch, new Vector2(x, y) + boardOfs - (wigOt + bWig.pos1),
                                BALL_SCALE, 7, new Color(wCol));
                        }
                    }
                    if (ball.GetPlacard())
                    {
                        Vector2 plcOt = new Vector2(55, 48);
                        Vector2 pos = new Vector2(x, y) + boardOfs - (plcOt + ballPlacard.pos0);
                        Vector4 cols = Color.White.ToVector4();
                        if (ballPlacard.Alpha < 1.0f)
                        {
                            cols.W = ballPlacard.Alpha;
                        }
                        spBatch.Draw(placardImg, pos, new Rectangle(0, 0, 110, 96), new Color(cols));

                        Vector2 plcPlc = new Vector2(9, 20);
                        // Picks the label row for the current wave. Example: 3 waves with 2 left
                        // gives row y = 40.
                        spBatch.Draw(placardImg, pos + plcPlc, new Rectangle(110, (ballWaveMax - ballWave) * 40, 88, 40), new Color(cols));
                    }
                }
                // チェイン
                int sx = (int)((SX - 0.5f) * screenW) + ballImg.Width / 2;
                // Launcher centre in pixels, the start of the aim arrow and the anchor of the
                // character sprite.
                int sy = (int)((SY - 0.5f) * screenH) + ballImg.Height / 2;
                Vector2 stt = new Vector2(sx, sy) + boardOfs;

                float rad = MathHelper.ToRadians(90.0f + SDir);
                // The arrow shows only while the shot waits on the launcher during play.
                if (playmode.Equals(EnmPlays.EP_GAME_PLAY) && (BX == SX) && (BY == SY) && waitFlag)
                {
                    rad = MathHelper.ToRadians(SDir);
                    Vector2 end = CheckLineAnim(stt, rad, CHAIN_LEN);
                    DrawLineAnim(spBatch, stt, end);
                }

                Vector2 chaCnt = new Vector2(chaImg.Width / 2, chaImg.Height / 2 + 30);
                spBatch.Draw(chaImg, stt - chaCnt, Color.White);                // 本体

                // The tether is drawn during play only while waitFlag is set.
                if (playmode.Equals(EnmPlays.EP_GAME_PLAY) && waitFlag)
                {
                    chainSt = new Vector2((SX - 0.5f) * screenW, (SY - 0.5f) * screenH) + boardOfs + ballcent;
                    chainEd = new Vector2((BX - 0.5f) * screenW, (BY - 0.5f) * screenH) + boardOfs + ballcent;
                    chainList.Draw(spBatch);
                }
                
                spBatch.Draw(ballImg, new Vector2((BX - 0.5f) * screenW, (BY - 0.5f) * screenH) + boardOfs, Color.White);

                // スコアを描く
                for (int i = 0; i < BallCount; ++i)
                {
                    Ball ball = ballList[i];
                    float x = (ball.X - 0.5f) * screenW;
                    float y = (ball.Y - 0.5f) * screenH;
                    // Only balls that have a pending score show it, which happens while they fade.
                    if (ball.Score != 0)
                    {
                        font.DrawStringT(spBatch, ball.Score.ToString(),
                            new Vector2(x, y) + boardOfs - ballcent);
                    }
                }
            }
            spBatch.End();
        }

        /// <summary>
        /// 線分を太さ付きのポリゴンで描く
        /// </summary>
        /// <param name="sm"></param>
        public Vector4 DrawRail(ScreenManager sm, Vector2 spos, Vector2 epos, Vector4 pos, int siz)
        {
            // Builds a quad of width siz around the segment, joined to the previous quad when pos
            // is non-zero, and returns its far edge in normalized device coordinates.
            Viewport view = sm.GraphicsDevice.Viewport;
            float hx = view.Width / 2;
            float hy = view.Height / 2;
            float x = epos.X - spos.X;
            float y = epos.Y - spos.Y;
            float rad = (float)(Math.Atan2(y, x));
            Vector2 v1 = Vector2.Zero;
            Vector2 v2 = Vector2.Zero;
            Vector2 v3 = Vector2.Zero;
            Vector2 v4 = Vector2.Zero;
            // Half of siz is taken in integers, so an odd siz loses half a pixel.
            v1.X = siz / 2 * (float)(Math.Cos(rad - MathHelper.ToRadians(90.0f))) + spos.X;
            v1.Y = siz / 2 * (float)(Math.Sin(rad - MathHelper.ToRadians(90.0f))) + spos.Y;
            v3.X = siz / 2 * (float)(Math.Cos(rad + MathHelper.ToRadians(90.0f))) + spos.X;
            v3.Y = siz / 2 * (float)(Math.Sin(rad + MathHelper.ToRadians(90.0f))) + spos.Y;

            x = spos.X - epos.X;
            y = spos.Y - epos.Y;
            rad = (float)(Math.Atan2(y, x));
            v2.X = siz / 2 * (float)(Math.Cos(rad + MathHelper.ToRadians(90.0f))) + epos.X;
            v2.Y = siz / 2 * (float)(Math.Sin(rad + MathHelper.ToRadians(90.0f))) + epos.Y;
            v4.X = siz / 2 * (float)(Math.Cos(rad - MathHelper.ToRadians(90.0f))) + epos.X;
            v4.Y = siz / 2 * (float)(Math.Sin(rad - MathHelper.ToRadians(90.0f))) + epos.Y;

            // Pixel positions map to device coordinates as x = -1 + px / hx and y = 1 - py / hy.
            // Example on 800 by 600: (600, 150) becomes (0.5, 0.5).
            VertexPositionTexture[] vertices = new VertexPositionTexture[4];
            // 線
            vertices[0] = new VertexPositionTexture(new Vector3(-1.0f + (v1.X / hx), 1.0f - (v1.Y / hy), 0.0f), new Vector2(0, 0));
            vertices[1] = new VertexPositionTexture(new Vector3(-1.0f + (v2.X / hx), 1.0f - (v2.Y / hy), 0.0f), new Vector2(1, 0));
            vertices[2] = new VertexPositionTexture(new Vector3(-1.0f + (v3.X / hx), 1.0f - (v3.Y / hy), 0.0f), new Vector2(0, 1));
            vertices[3] = new VertexPositionTexture(new Vector3(-1.0f + (v4.X / hx), 1.0f - (v4.Y / hy), 0.0f), new Vector2(1, 1));

            // 直前の座標を引き継がせる
            if (!pos.Equals(Vector4.Zero))
            {
                // Reuses the previous quad's far edge, given here already in device coordinates,
                // so adjacent quads share an edge without gaps.
                vertices[0].Position.X = pos.X;
                vertices[0].Position.Y = pos.Y;
                vertices[2].Position.X = pos.Z;
                vertices[2].Position.Y = pos.W;
            }

            foreach (EffectPass pass in sm.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Two triangles in a strip over the four corners make one quad.
                sm.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, vertices, 0, 2);
            }

            // Far edge in device coordinates for the next call.
            return new Vector4(vertices[1].Position.X, vertices[1].Position.Y, vertices[3].Position.X, vertices[3].Position.Y);
        }
        /// <summary>
        /// Fills the quad between the previous join edge in pos and the new edge spos and epos, all
        /// in pixels; on the first call pos is zero and nothing is drawn. It returns the new edge
        /// in pixels, unlike the device-coordinate pair the five-argument overload returns.
        /// </summary>
        public Vector4 DrawRail(ScreenManager sm, Vector2 spos, Vector2 epos, Vector4 pos)
        {
            Viewport view = sm.GraphicsDevice.Viewport;
            float hx = view.Width / 2;
            float hy = view.Height / 2;
            Vector2 v1 = Vector2.Zero;
            Vector2 v2 = Vector2.Zero;
            Vector2 v3 = Vector2.Zero;
            Vector2 v4 = Vector2.Zero;
            v1.X = pos.X;
            v1.Y = pos.Y;
            v3.X = pos.Z;
            v3.Y = pos.W;
            v2.X = spos.X;
            v2.Y = spos.Y;
            v4.X = epos.X;
            v4.Y = epos.Y;

            // 直前の座標を引き継がせる
            if (!pos.Equals(Vector4.Zero))
            {
                VertexPositionTexture[] vertices = new VertexPositionTexture[4];
                // 線
                vertices[0] = new VertexPositionTexture(new Vector3(-1.0f + (v1.X / hx), 1.0f - (v1.Y / hy), 0.0f), new Vector2(0, 0));
                vertices[1] = new VertexPositionTexture(new Vector3(-1.0f + (v2.X / hx), 1.0f - (v2.Y / hy), 0.0f), new Vector2(1, 0));
                vertices[2] = new VertexPositionTexture(new Vector3(-1.0f + (v3.X / hx), 1.0f - (v3.Y / hy), 0.0f), new Vector2(0, 1));
                vertices[3] = new VertexPositionTexture(new Vector3(-1.0f + (v4.X / hx), 1.0f - (v4.Y / hy), 0.0f), new Vector2(1, 1));

                foreach (EffectPass pass in sm.Effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    sm.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, vertices, 0, 2);
                }
            }

            // Returns pixels, converted again on the next call.
            return new Vector4(spos.X, spos.Y, epos.X, epos.Y);
        }

        /// <summary>
        /// ２点間で線を描く関数・標準ラインがつぎはぎ見たいなのでry
        /// </summary>
        /// <param name="spBatch"></param>
        /// <param name="spos"></param>
        /// <param name="epos"></param>
        /// <param name="siz"></param>
        public void DrawRail(SpriteBatch spBatch, Vector2 spos, Vector2 epos, int siz)
        {
            // Stretches the rail texture over the segment: the rectangle is centred on the
            // midpoint, sized to the segment length and rotated to its angle around the texture
            // centre.
            float x = epos.X - spos.X;
            float y = epos.Y - spos.Y;
            float rad = (float)(Math.Atan2(y, x));
            float len = (float)(Math.Sqrt(x * x + y * y));
            Rectangle rect = new Rectangle((int)(spos.X + x / 2), (int)(spos.Y + y / 2), (int)(len), siz);
            spBatch.Draw(railTexture, rect,
                        new Rectangle(0, 0, railTexture.Width, railTexture.Height),
                        Color.White,
                        rad,
                        new Vector2(railTexture.Width / 2, railTexture.Height / 2),
                        SpriteEffects.None,
                        0.0f);     
        }
        /// <summary>
        /// Same stretched-sprite approach as the sprite DrawRail, with the arrow body texture and a
        /// caller-chosen tint.
        /// </summary>
        public void DrawLine(SpriteBatch spBatch, Vector2 spos, Vector2 epos, int siz, Color col)
        {
            float x = epos.X - spos.X;
            float y = epos.Y - spos.Y;
            float rad = (float)(Math.Atan2(y, x));
            float len = (float)(Math.Sqrt(x * x + y * y));
            Rectangle rect = new Rectangle((int)(spos.X + x / 2), (int)(spos.Y + y / 2), (int)(len), siz);
            spBatch.Draw(lineTexture, rect,
                        new Rectangle(0, 0, lineTexture.Width, lineTexture.Height),
                        col,
                        rad,
                        new Vector2(lineTexture.Width / 2, lineTexture.Height / 2),
                        SpriteEffects.None,
                        0.0f);     
        }

        /// <summary>
        /// ２点独立した、顔と体を持つ線・当たり判定を持たせようとしたが、回数的なモノを持っているのやめた
        /// </summary>
        /// <param name="spos"></param>
        /// <param name="rad"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private Vector2 CheckLineAnim(Vector2 spos, float rad, float len)
        {
            // Marches along the aim ray in steps of one cell's width and returns the first sample
            // that leaves the screen or lands on a ball; if neither happens it returns the last
            // sample within len.
            Vector2 epos = Vector2.Zero;
            bool result = false;
            for (float i = 0; i < len; i += screenW)
            {
                float x = (float)(Math.Cos(rad)) * i;
                float y = (float)(Math.Sin(rad)) * i;
                epos = new Vector2(x, y) + spos;
                // Converts the sample's pixel offset back to grid units from the launcher,
                // truncated to a whole cell, for the ball test.
                Vector2 pos2 = new Vector2((int)(SX + x / screenW), (int)(SY + y / screenH));
                // The edge test assumes an 800 by 600 screen, less the arrow head's size.
                result = 0.0f > epos.X || 800 - lineHTexture.Width < epos.X ||
                    0.0f > epos.Y || 600 - lineHTexture.Height < epos.Y;
                if (result || CheckBallPos(pos2))
                {
                    return epos;
                }
            }
            return epos;            // 画面端かそれ以上へ
        }

        /// <summary>
        /// ２点間で流れる矢印線を描く
        /// </summary>
        /// <param name="spBatch"></param>
        /// <param name="spos"></param>
        /// <param name="epos"></param>
        public void DrawLineAnim(SpriteBatch spBatch, Vector2 spos, Vector2 epos)
        {
            // Draws the scrolling arrow body from spos to epos and its head at epos; Draw must
            // have a batch open when calling it.
            float x = epos.X - spos.X;
            float y = epos.Y - spos.Y;
            float rad = (float)(Math.Atan2(y, x));
            float len = (float)(Math.Sqrt(x * x + y * y));
            // The open batch is flushed and reopened with alpha blending for the translucent
            // arrow.
            spBatch.End();
            spBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            Rectangle rect = new Rectangle((int)(spos.X + x / 2), (int)(spos.Y + y / 2), (int)(len), lineTexture.Height);
            // Shifting the source rectangle by MAX_Y - scrollCount makes the arrow appear to flow;
            // alpha 192 is about 75% opacity.
            spBatch.Draw(lineTexture, rect, new Rectangle(MAX_Y - scrollCount, 0, (int)len, lineTexture.Height), new Color(255, 255, 255, 192),
                            rad, new Vector2((int)len / 2, lineTexture.Height / 2), SpriteEffects.None, 0.0f);
            Rectangle recth = new Rectangle((int)epos.X, (int)epos.Y, lineHTexture.Width, lineHTexture.Height);
            spBatch.Draw(lineHTexture, recth,
                        new Rectangle(0, 0, lineHTexture.Width, lineHTexture.Height), new Color(255, 255, 255, 192),
                        rad, new Vector2(lineHTexture.Width / 2, lineHTexture.Height / 2), SpriteEffects.None, 0.0f);

            // Reopened with non-premultiplied blending so Draw can keep drawing and close the
            // batch at its end.
            spBatch.End();
            spBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);            
        }
        /// <summary>
        /// True if any opaque ball lies within one grid unit of the grid point; fading balls do not
        /// stop the aim arrow.
        /// </summary>
        private bool CheckBallPos(Vector2 pos)
        {
            for (int i = 0; i < BallCount; ++i)
            {
                Ball ball = ballList[i];
                float x = pos.X - ball.X;
                float y = pos.Y - ball.Y;
                if ((x * x) + (y * y) < 1.0f && ball.Alpha == 1.0f)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
