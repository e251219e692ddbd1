/*
 * Turns keyboard or gamepad input into a 16-bit button mask per player each frame, and derives
 * just-pressed, just-released and auto-repeat masks from it. CController holds one CKeyStatus per
 * player and starts player 0 on the keyboard; InitPad switches it to a pad and maps the left stick
 * onto the D-pad bits. CController.Update must run once per frame before screens call PadStatJust
 * or PadStatRepeat, since each Update shifts the current mask into the previous one.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
#endregion

namespace  TekkyonGirl
{
    /// <summary>
    /// CKeyDataから移植、プレイヤーごとのキーの状態
    /// </summary>
    public class CKeyStatus
    {
        public uint uiButton;		//現在のキー状態
        public uint uiButtonOld;		//1フレーム前のキー状態
        public uint uiJust;			//押された瞬間のみのキー状態
        public uint uiUnJust;		//押している間のみのキー状態
        public uint uiRepeat;		//連パチキー状態
        /// <summary>
        /// Per-button counts of how many Update calls each button has been held, used for
        /// auto-repeat.
        /// </summary>
        private int[] iRepCount = new int[16];			//連打用カウンタ
        private float[] fAnalog = new float[6];		//Analog情報
        private bool bAnalogPad = false;   //Analog情報をパッドに登録
        private CTRL_DEVICE eDevice;           //操作機器の変数

		public CTRL_DEVICE Device
		{
			get { return eDevice; }
			set { eDevice = value; }
		}

		public bool AnalogToPad
		{
			get { return bAnalogPad; }
			set { bAnalogPad = value; }
		}

        /// <summary>
        /// キーボードの各キー設定
        /// </summary>
        private Keys[] keyToPad = {Keys.Up,
											Keys.Down,
											Keys.Left,
											Keys.Right,
											Keys.F1,
											Keys.F2,
											Keys.E,
											Keys.R,
											Keys.Q,
											Keys.W,
											Keys.F12,
											Keys.F3,
											Keys.Enter,
											Keys.C,
											Keys.A,
											Keys.S};

        /// <summary>
        /// CKeyStatus
        /// </summary>
        public CKeyStatus()
        {
            eDevice = CTRL_DEVICE.NOTHING;
            uiButton = uiButtonOld = uiJust = uiUnJust = uiRepeat = 0;
            iRepCount = new int[16];
            fAnalog = new float[6];
            bAnalogPad = false;
        }

        public void Update()
        {
            //キー状態=======================================
            uiButtonOld = uiButton;
            uiButton = 0;

            if (eDevice == CTRL_DEVICE.NOTHING) //操作機器なしの場合
                return;

            // パッドにセットされているか？
            if (eDevice > CTRL_DEVICE.KEYBOARD)
            {
                // Device values above KEYBOARD are pads encoded as PlayerIndex + 2, as InitPad
                // sets them.
                PlayerIndex padIdx = (PlayerIndex)((int)eDevice - 2);
                GamePadState GState = GamePad.GetState(padIdx);

                if (GState.IsConnected == true)
                {
                    //ボタン操作=========================================
                    for (int i = 0; i < 16; i++)
                    {
                        // Bit i follows the Buttons flag with value 1 << i, so CTRL indices match
                        // XNA's Buttons bit order.
                        if (GState.IsButtonDown((Buttons)(1 << i)))
                        {
                            uiButton |= (uint)(1 << i);
                        }
                    }

					//アナログ========================================
					fAnalog[(int)CTRL_ANALOG.LX] = GState.ThumbSticks.Left.X;
                    // Stick Y is negated so that up is negative, which the DUP test below relies
                    // on.
                    fAnalog[(int)CTRL_ANALOG.LY] = -GState.ThumbSticks.Left.Y;
                    fAnalog[(int)CTRL_ANALOG.RX] = GState.ThumbSticks.Right.X;
                    fAnalog[(int)CTRL_ANALOG.RY] = -GState.ThumbSticks.Right.Y;
                    fAnalog[(int)CTRL_ANALOG.LT] = GState.Triggers.Left;
                    fAnalog[(int)CTRL_ANALOG.RT] = GState.Triggers.Right;

					// When enabled, more than half deflection of the left stick also sets the
					// matching D-pad bit.
					if (bAnalogPad)
					{
						if (fAnalog[(int)CTRL_ANALOG.LX] < -0.5f)
							uiButton |= 1u << (int)CTRL.DLEFT;
						if (fAnalog[(int)CTRL_ANALOG.LX] > 0.5f)
							uiButton |= 1u << (int)CTRL.DRIGHT;

						if (fAnalog[(int)CTRL_ANALOG.LY] < -0.5f)
							uiButton |= 1u << (int)CTRL.DUP;
						if (fAnalog[(int)CTRL_ANALOG.LY] > 0.5f)
							uiButton |= 1u << (int)CTRL.DDOWN;
					}
				}
			}

			if (this.eDevice == CTRL_DEVICE.KEYBOARD) // キーボード
			{
				KeyboardState KState = Keyboard.GetState();
				for (int i = 0; i < 16; i++)
				{
					// keyToPad[i] sets bit i, so the order of the key array decides which CTRL bit
					// each key drives.
					if (KState.IsKeyDown(keyToPad[i])) {
						uiButton |= (uint)(1 << i);
					}
				}
				// アーケードでは十字左右・十字上下の同時押しはありえないが、
				// キーボードはありえるので、除外する
				if ((uiButton & (1u << (int)CTRL.DRIGHT)) != 0
					 && (uiButton & (1u << (int)CTRL.DLEFT)) != 0)
				{
					// When opposite directions are both held, right wins over left and up wins
					// over down.
					uiButton &= ~(1u << (int)CTRL.DLEFT);
				}
				if ((uiButton & (1u << (int)CTRL.DUP)) != 0
					 && (uiButton & (1u << (int)CTRL.DDOWN)) != 0)
				{
					uiButton &= ~(1u << (int)CTRL.DDOWN);
				}
				for (int i = 0; i < 6; i++)
					fAnalog[i] = 0;
			}

			// Just holds bits that were off last frame and are on now, UnJust the reverse; Repeat
			// starts as Just so the first press also counts as a repeat.
			uiJust = ~uiButtonOld & uiButton;
			uiRepeat = uiJust;
			uiUnJust = ~uiButton & uiButtonOld;

			//連打 ===========================================
			for (int i = 0; i < 16; i++)
			{
				if ((1 << i & (uint)uiButton) != 0)
					iRepCount[i]++;
				else
					iRepCount[i] = 0;

				// With start 16 and interval 8, a held button repeats when its count reaches 17,
				// drops back to 9, and then repeats every 8 further Updates.
				if (iRepCount[i] > CController.iRepeatStart)
				{
					uiRepeat |= (uint)(1 << i);
					iRepCount[i] -= CController.iRepeatInt;
				}
			}
		}

		public void DebugPrint()
		{
		}

		public bool PadStatJust(CTRL button)
		{
			if ((1 << (int)button & (int)uiJust) != 0)
				return true;
			return false;
		}

		public bool PadStatRepeat(CTRL button)
		{
			if ((1 << (int)button & (int)uiRepeat) != 0)
				return true;
			return false;
		}

		public float PadStatValue(CTRL_ANALOG button)
		{
			return fAnalog[(int)button];
		}
	}

	public static class CController
	{
		public static int iMaxPlayer;
		public static int iRepeatStart;
		public static int iRepeatInt;
		public static CKeyStatus[] key;

		public static PlayerIndex iPIndex;

		static CController()
		{
			iMaxPlayer = 1;
			// Repeat timing in Update calls: the first repeat comes after 16 held frames, then one
			// every 8.
			iRepeatStart = 16;
			iRepeatInt = 8;
			key = new CKeyStatus[iMaxPlayer];

			// 登録＆初期化
			for (int i = 0; i < iMaxPlayer; i++)
			{
				key[i] = new CKeyStatus();
			}
			key[0].Device = CTRL_DEVICE.KEYBOARD;
			iPIndex = PlayerIndex.One;
		}

		public static void InitPad(PlayerIndex playIdx)
		{
			// PlayerIndex.One becomes device value 2; the index is also kept in iPIndex for the
			// Guide calls on the menu.
			key[0].Device = (CTRL_DEVICE)((int)playIdx + 2);
			key[0].AnalogToPad = true;

			iPIndex = playIdx;
		}

		public static void Update()
		{
			//キーの状態を更新する
			for (int i = 0; i < iMaxPlayer; i++)
			{
				key[i].Update();
			}
		}
	}
}
