/*
 * Plays one scripted conversation from MessageTable, either as lines typed into a window beside a
 * speaking character or as text scrolling up the screen. The constructor copies one row of names
 * and messages. MessageConvert then parses the starting message, which sets the speaker, the mode
 * and any page or end marker. Update reveals one more character per time step; in scroll mode it
 * also moves the text and moves on to the next message by itself. In window mode the caller moves
 * on with MessageAddNum, whose true result marks the end, and Draw renders whichever mode the
 * current speaker number selects.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TekkyonGirl
{
    class EventMessage
    {
        static Rectangle[] CharRects1 = new Rectangle[]
        {
            new Rectangle(0,    0,   234,   240),
            new Rectangle(85,   45,  0,     36),
            new Rectangle(240,  0,   66,    36),
            new Rectangle(240,  36,  66,    36),
            new Rectangle(240,  72,  66,    36),
            new Rectangle(240,  36,  66,    36),
            new Rectangle(240,  144, 62,    22),
            new Rectangle(240,  168, 62,    22),
            new Rectangle(240,  192, 62,    22),
            new Rectangle(240,  0,   66,    36),
        };

        static Rectangle[] CharRects2 = new Rectangle[]
        {
            new Rectangle(0,    0,   234,   240),
            new Rectangle(69,   41,  0,     32),
            new Rectangle(266,  0,   83,    34),
            new Rectangle(266,  34,  83,    34),
            new Rectangle(266,  68,  83,    34),
            new Rectangle(266,  34,  83,    34),
            new Rectangle(266,  136, 83,    26),
            new Rectangle(266,  162, 83,    26),
            new Rectangle(266,  188, 83,    26),
            new Rectangle(266,  0,   83,    34),
        };

        static Rectangle[] CharRects3 = new Rectangle[]
        {
            new Rectangle(0,    0,   180,   225),
            new Rectangle(58,   62,  0,     27),
            new Rectangle(190,  0,   74,    29),
            new Rectangle(190,  0,   74,    29),
            new Rectangle(190,  0,   74,    29),
            new Rectangle(190,  0,   74,    29),
            new Rectangle(190,  29,  74,    15),
            new Rectangle(190,  46,  74,    15),
            new Rectangle(190,  63,  74,    15),
            new Rectangle(190,  97,  74,    29),
        };

        enum EnmMessages
        {
            EM_WINDMESS = 0,
            EM_SCROLLMESS
        };

        WindFrame   winf;
        EventCha    cha1;
        EventCha    cha2;
        EventCha    cha3;
        FontManager font;
        Image       endingLogo;

        /// <summary>
        /// These are game-time stamps in milliseconds of the last character reveal and the last
        /// scroll step. Both start at 0, so the first Update steps at once.
        /// </summary>
        double      dKeepTime;
        double      dScrollTime;
        /// <summary>
        /// Number of characters of messageStr shown so far, kept between 0 and messageStr.Length.
        /// </summary>
        int         iStrCount;
        string[]    names;
        string[]    messages;
        string      messageStr;
        /// <summary>
        /// This is the speaker number parsed from the message. A value of 0 selects scroll mode;
        /// any other value selects window mode and is also the index into names.
        /// </summary>
        int         messageCha;             // メッセージ地の表示位置

        int         messageNo;
        int         messageIdx;

        int         scrollSpeed;            // 文字送りの速さ
        /// <summary>
        /// This is added to scrollPos.Y when drawing and lowered by 1 per scroll step, so the text
        /// rises until the value reaches 0.
        /// </summary>
        int         scrollValue;            // 文字送りの移動量
        /// <summary>
        /// Counts down alongside scrollValue. Reaching 0 lets a fully typed scroll message move on
        /// and makes GetScrollEnd return true.
        /// </summary>
        int         scrollTimer;            // 文字送りの時間
        Vector2     scrollPos;              // 文字送りの表示座標

        bool        skipFlag;               // 高速送りフラグ
        bool        checkPage;              // 次ページ確認
        bool        checkEnd;               // END確認

        FadeList    eventChaList;
        EventCha    eventCha;               // 会話キャラクタ

        public Vector2 ScrollPos
        {
            get{ return scrollPos; }
            set{ scrollPos = value; }
        }

        public bool SkipFlag
        {
            get{ return skipFlag; }
            set{ skipFlag = value; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public EventMessage(ContentManager content, Viewport viewport, int messNO, int messIdx)
        {
            winf = new WindFrame(content, viewport);
            winf.SetWinSize(720, 192);

            cha1 = new EventCha(content, "Events/kyonM", new Vector2(520, 141), CharRects1, false);
            cha2 = new EventCha(content, "Events/Prince", new Vector2(60, 140), CharRects2, true);
            cha3 = new EventCha(content, "Events/attendant", new Vector2(280, 156), CharRects3, false);
            endingLogo = new Image(content, "Events/Ending", 1, 2);
            font = new FontManager(content);

            // 名前はすでにメッセージと紐付けされている
            names = new string[MessageTable.EventCharaNames.GetLength(1)];
            // Row messIdx of each table is copied. GameEvent passes 0 or 1 here, according to the
            // language flag.
            for (int i = 0; i < names.Length; i++)
                names[i] = MessageTable.EventCharaNames[messIdx, i];
            messages = new string[MessageTable.EventMessages.GetLength(1)];
            for (int i = 0; i < messages.Length; i++)
                messages[i] = MessageTable.EventMessages[messIdx, i];

            eventChaList = new FadeList(content);
            iStrCount = 0;

            // Row 0 reveals one character per 160 ms from x 200, and other rows one per 80 ms from
            // x 130. In both cases the text starts 510 steps below scrollPos.Y.
            scrollSpeed = messIdx == 0 ? 160 : 80;
            scrollValue = 510;
            scrollTimer = 510;
            int x = messIdx == 0 ? 200 : 130;
            scrollPos = new Vector2(x, -200);

            // Parsing sets messageCha, eventCha and the markers, so messNO must be a valid index
            // into messages.
            messageStr = MessageConvert(messages[messNO]);
            messageNo = messNO;
            messageIdx = messIdx;
            checkPage = checkEnd = false;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update(GameTime gameTime)
        {
            int ms;
            if (GetMessType().Equals(EnmMessages.EM_SCROLLMESS))
            {
                // Scroll steps come every 100 ms, or every 25 ms while skipping. At 100 ms the
                // default timer of 510 runs out after about 51 seconds; at 25 ms it runs out after
                // about 13.
                int msks = skipFlag ? 25 : 100;
                if (dScrollTime + msks < gameTime.TotalGameTime.TotalMilliseconds)
                {
                    dScrollTime = gameTime.TotalGameTime.TotalMilliseconds;
                    scrollValue = scrollValue > 0 ? scrollValue - 1 : 0;
                    scrollTimer = scrollTimer > 0 ? scrollTimer - 1 : 0;
                }
                // While scrolling, the character interval is scrollSpeed, or a quarter of it when
                // skipping; for example, 160 ms becomes 40 ms.
                ms = skipFlag ? scrollSpeed / 4 : scrollSpeed;
            }
            else
            {
                eventChaList.Update(gameTime);
                winf.Update(gameTime);
                // Once the whole line is shown, the speaker's mouth stops and nothing more happens
                // until MessageAddNum moves on.
                if (messageStr.Length <= iStrCount)
                {
                    if (eventCha != null)
                        eventCha.MouthAnim = false;
                    return;
                }
                ms = 100;
            }

            if (dKeepTime + ms < gameTime.TotalGameTime.TotalMilliseconds)
            {
                dKeepTime = gameTime.TotalGameTime.TotalMilliseconds;
                if (messageStr.Length > iStrCount) iStrCount++;
                // Every character in the list has MouthAnim set, true only for the current
                // speaker, so characters that spoke earlier close their mouths.
                for (int i = 0; i < eventChaList.GetListCount(); i++)
                {
                    EventCha s = (EventCha)eventChaList.GetList(i);
                    s.MouthAnim = s.Equals(eventCha);
                }
            }

            // Scroll mode moves on by itself once the text is fully typed and the timer is 0,
            // unless the line carried $E. scrollTimer is not reset here, so later scroll lines
            // move on as soon as each is fully typed.
            if (GetMessType().Equals(EnmMessages.EM_SCROLLMESS) &&
                messageStr.Length == iStrCount && scrollTimer == 0 && !checkEnd)
            {
                messageNo++;
                messageStr = MessageConvert(messages[messageNo]);
                iStrCount = 0;
            }
        }

        /// <summary>
        /// メッセージ種類
        /// </summary>
        private EnmMessages GetMessType()
        {
            // The mode depends only on the speaker number of the current message.
            if (messageCha != 0) return EnmMessages.EM_WINDMESS;
            return EnmMessages.EM_SCROLLMESS;
        }

        /// <summary>
        /// スクロール中？
        /// </summary>
        public bool GetScrollMessage()
        {
            // Public form of the same test, which GameEvent uses to choose backgrounds and input
            // handling.
            if (messageCha != 0) return false;
            return true;
        }

        /// <summary>
        /// スクロール終了？
        /// </summary>
        public bool GetScrollEnd()
        {
            return scrollTimer == 0;
        }

        /// <summary>
        /// スクロールセッティング
        /// </summary>
        public void SetScroll(int speed, int value, int timer)
        {
            // Replaces the scroll defaults set by the constructor. Call it after construction and
            // before the first Update.
            scrollSpeed = speed;
            scrollValue = value;
            scrollTimer = timer;
        }

        /// <summary>
        /// 再生中のイベント番号
        /// </summary>
        public int MessageNo()
        {
            return messageNo;
        }

        /// <summary>
        /// イベント番号更新
        /// </summary>
        public bool MessageAddNum()
        {
            // Scroll messages move on only from Update, so for them this always returns false.
            if (GetMessType().Equals(EnmMessages.EM_SCROLLMESS)) return false;
            if (messageStr.Length > iStrCount)
            {
                // Leaves one character hidden, so the next Update tick shows the last one and
                // reaches the finished state. A second call then moves on.
                iStrCount = messageStr.Length - 1;
                if (eventCha != null)
                    eventCha.MouthAnim = false;
                return false;
            }
            // A finished line marked $E returns true, which tells the caller the conversation is
            // over; the index stays on that line.
            if (checkEnd) return true;

            iStrCount = 0;
            messageNo++;
            messageStr = MessageConvert(messages[messageNo]);
            iStrCount = 0;

            return false;
        }

        /// <summary>
        /// メッセージ解析
        /// </summary>
        private string MessageConvert(string str)
        {
            // Example layout "#21Hi$E": the character at index 1 is the speaker (2), and the
            // character at index 2 is the eye flag ("1" turns it on). The text starts at index 3
            // and becomes "Hi" once the two-character marker is cut, with checkEnd set. The first
            // character is not read, and a non-digit at index 1 makes int.Parse throw.
            messageCha = int.Parse(str.Substring(1, 1));
            if (messageCha == 1)
            {
                eventChaList.AddList(cha1);
                eventCha = cha1;
            }
            else if (messageCha == 2)
            {
                eventChaList.AddList(cha2);
                eventCha = cha2;
            }
            else if (messageCha == 3)
            {
                eventChaList.AddList(cha3);
                eventCha = cha3;
            }
            else eventCha = null;

            if (eventCha != null)
                eventCha.SPEyeAnim = str.Substring(2, 1) == "1";
            // The markers are cleared before parsing, so only the newest message's marker counts.
            checkPage = checkEnd = false;

            string ret = str.Substring(3);
            // Only one marker is honoured, and $P is checked first. Whichever is found, the last
            // two characters are removed.
            if (ret.IndexOf("$P") >= 0)
            {
                ret = ret.Substring(0, ret.Length - 2);
                checkPage = true;
            }
            else if (ret.IndexOf("$E") >= 0)
            {
                ret = ret.Substring(0, ret.Length - 2);
                checkEnd = true;
            }

            return ret;
        }

        /// <summary>
        /// 表示
        /// </summary>
        public void Draw(SpriteBatch spBatch, Color col, float scale)
        {
            if (GetMessType().Equals(EnmMessages.EM_SCROLLMESS))
            {
                int x = (int)scrollPos.X;
                // As the roll runs, y moves from scrollPos.Y + 510 toward scrollPos.Y. With the
                // default -200, the text starts at y 310 and is drawn 30 pixels lower.
                int y = (int)scrollPos.Y + scrollValue;
                // For message number 74, the ending logo image is drawn instead of text, using
                // frame messageIdx.
                if (messageNo != 74)
                {
                    font.DrawStringJ(spBatch, messageStr.Substring(0, iStrCount),
                        new Vector2(x, y + 30), col, scale);
                }
                else
                {
                    endingLogo.Draw(spBatch, new Vector2(x + 70, y + 70), messageIdx);
                }
            }
            else
            {
                winf.EventMessageDraw(spBatch, 40, 380, 720, 192);
                // The name and text appear only when winf.IsOpen() returns false. The name is
                // taken from names by speaker number.
                if (!winf.IsOpen())
                {
                    int sx = winf.sx + 20, sy = winf.sy + 30;
                    font.DrawStringJ(spBatch, names[messageCha], sx, sy);

                    string str = messageStr.Substring(0, iStrCount);
                    font.DrawStringJ(spBatch, str, sx, sy + 30);
                }
                eventChaList.Draw(spBatch);
            }
        }
    }
}
