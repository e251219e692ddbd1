/*
 * Draws text from a single bitmap font texture by mapping each character from space to tilde to a
 * source rectangle in it. DrawString walks the string left to right, copies each glyph at its own
 * width and a fixed 36-pixel height, and advances by that width, so the glyphs sit at 1:1 scale.
 * Update keeps a character counter and a stored time from one call to the next.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace TekkyonGirl
{
class ImageFont
{
    /// <summary>
    /// Source rectangles in the font texture, one per character from space to tilde in code order,
    /// so a character's entry sits at its code minus 32; for example, 'A' (65) is entry 33. Rows of
    /// the sheet start at Y 0, 36, 72 and so on, and DrawString replaces each Height with 36.
    /// </summary>
    static Rectangle[] CharRects = new Rectangle[] {
        new Rectangle(0,0,1,8),     // ' '
        new Rectangle(1,0,11,10),     // !
        new Rectangle(12,0,14,13),     // "
        new Rectangle(26,0,20,18),     // #
        new Rectangle(46,0,20,18),     // $
        new Rectangle(66,0,24,22),     // %
        new Rectangle(90,0,25,23),     // &
        new Rectangle(115,0,8,7),     // '
        new Rectangle(124,0,10,9),     // (
        new Rectangle(136,0,10,9),     // )
        new Rectangle(146,0,20,18),     // *
        new Rectangle(166,0,20,18),     // +
        new Rectangle(186,0,10,8),     // ,
        new Rectangle(196,0,10,9),     // -
        new Rectangle(207,0,10,8),     // .
        new Rectangle(217,0,18,16),     // /
        new Rectangle(235,0,20,19),     // 0
        new Rectangle(0,36,20,18),     // 1
        new Rectangle(20,36,20,18),     // 2
        new Rectangle(40,36,20,18),     // 3
        new Rectangle(60,36,21,19),     // 4
        new Rectangle(81,36,20,18),     // 5
        new Rectangle(101,36,20,18),     // 6
        new Rectangle(121,36,20,18),     // 7
        new Rectangle(141,36,20,18),     // 8
        new Rectangle(161,36,20,18),     // 9
        new Rectangle(181,36,10,8),     // :
        new Rectangle(191,36,10,8),     // ;
        new Rectangle(201,36,20,18),     // <
        new Rectangle(221,36,20,18),     // =
        new Rectangle(0,72,20,18),     // >
        new Rectangle(20,72,19,17),     // ?
        new Rectangle(39,72,26,24),     // @
        new Rectangle(65,72,22,20),     // A
        new Rectangle(87,72,22,20),     // B
        new Rectangle(109,72,22,20),     // C
        new Rectangle(131,72,23,21),     // D
        new Rectangle(154,72,20,18),     // E
        new Rectangle(174,72,19,17),     // F
        new Rectangle(193,72,23,21),     // G
        new Rectangle(216,72,23,21),     // H
        new Rectangle(239,72,11,10),     // I
        new Rectangle(0,108,15,13),     // J
        new Rectangle(15,108,22,20),     // K
        new Rectangle(37,108,19,17),     // L
        new Rectangle(56,108,29,26),     // M
        new Rectangle(85,108,23,21),     // N
        new Rectangle(108,108,24,22),     // O
        new Rectangle(132,108,22,20),     // P
        new Rectangle(154,108,24,22),     // Q
        new Rectangle(178,108,24,22),     // R
        new Rectangle(202,108,21,19),     // S
        new Rectangle(223,108,17,15),     // T
        new Rectangle(0,144,22,20),     // U
        new Rectangle(22,144,22,20),     // V
        new Rectangle(44,144,30,28),     // W
        new Rectangle(74,144,22,20),     // X
        new Rectangle(96,144,20,18),     // Y
        new Rectangle(116,144,20,18),     // Z
        new Rectangle(136,144,10,9),     // [
        new Rectangle(146,144,18,16),     // \
        new Rectangle(167,144,10,9),     // ]
        new Rectangle(177,144,17,16),     // ^
        new Rectangle(194,144,17,16),     // _
        new Rectangle(211,144,17,16),     // `
        new Rectangle(228,144,20,18),     // a
        new Rectangle(0,180,20,18),     // b
        new Rectangle(20,180,18,16),     // c
        new Rectangle(38,180,20,18),     // d
        new Rectangle(58,180,20,18),     // e
        new Rectangle(79,180,14,12),     // f
        new Rectangle(93,180,20,18),     // g
        new Rectangle(114,180,19,18),     // h
        new Rectangle(133,180,11,10),     // i
        new Rectangle(145,180,11,10),     // j
        new Rectangle(156,180,20,18),     // k
        new Rectangle(176,180,11,9),     // l
        new Rectangle(187,180,29,27),     // m
        new Rectangle(216,180,20,18),     // n
        new Rectangle(236,180,20,19),     // o
        new Rectangle(0,216,20,18),     // p
        new Rectangle(20,216,20,18),     // q
        new Rectangle(40,216,13,12),     // r
        new Rectangle(53,216,17,16),     // s
        new Rectangle(70,216,14,11),     // t
        new Rectangle(84,216,19,18),     // u
        new Rectangle(104,216,17,16),     // v
        new Rectangle(122,216,25,23),     // w
        new Rectangle(148,216,19,17),     // x
        new Rectangle(168,216,18,16),     // y
        new Rectangle(186,216,16,15),     // z
        new Rectangle(203,216,10,9),     // {
        new Rectangle(214,216,12,11),     // |
        new Rectangle(227,216,10,9),     // }
        new Rectangle(237,216,18,17),     // ~
    };

    Texture2D fontTexture;

    /// <summary>
    /// Stored time and character count that Update keeps between calls; both start at zero.
    /// </summary>
    double dKeepTime;
    int    iStrCount;

    public ImageFont(ContentManager content)
    {
        fontTexture = content.Load <Texture2D>("Materials/GameFont");
    }

    public void Update(GameTime theGameTime,string str)
    {
        // Nothing changes once the counter has reached the string length, so this method never
        // pushes the count past str.Length.
        if(str.Length <= iStrCount) {
            return;
        }
        TimeSpan ts1 = theGameTime.ElapsedGameTime;

        // Compares this frame's elapsed seconds against the stored value. The counter moves on
        // only when the difference is above 10000, and that elapsed value is then stored.
        if(ts1.TotalSeconds - dKeepTime <= 10000.0) {
            return;
        }
        dKeepTime = theGameTime.ElapsedGameTime.TotalSeconds;
        iStrCount ++;
    }

    //--------------------------------------------------------------
// 文字アニメーション

    public void DrawStringAnim(SpriteBatch spBatch,string str,int x,int y)
    {
    }

    //--------------------------------------------------------------
// 文字列の描画

    public void DrawString(SpriteBatch spBatch,string str,Vector2 Pos)
    {
        DrawString(spBatch,str,Pos,Color.White);
    }

    public void DrawString(SpriteBatch spBatch,string str,Vector2 Pos,Color color)
    {
        // Characters below space or past the end of the table, such as newlines or non-ASCII text,
        // are skipped without moving the pen, so this method draws a single line.
        char[] cArr = str.ToCharArray();
        Rectangle rect = new Rectangle((int)Pos.X,(int)Pos.Y,0,0);

        for(int s=0;s<cArr.Length;s++) {
            int chr = cArr[s];
            if(  chr < ' '
              || chr -' ' >= CharRects.Length ) {
                continue;
            }
            Rectangle rect1 = CharRects[chr-' '];
            // The source starts one pixel below the table's Y and takes the full 36-pixel cell
            // height, whatever height the table lists.
            rect1.Y ++;		//--補正
            rect1.Height = 36;
            // A space gets a 20-pixel advance but is never drawn, since only codes above 32 reach
            // Draw.
            if(chr == 32) {
                rect1.Width = 20;
            }
            // Destination size equals source size, so glyphs are drawn unscaled. For example, "A!"
            // at (10,5) draws 'A' from (65,73,22,36) to (10,5,22,36), then '!' from (1,1,11,36) to
            // (32,5,11,36), leaving the pen at X 43.
            rect.Width = rect1.Width;
            rect.Height = rect1.Height;
            if(chr > 32) { 
                // Draws into whatever batch the caller has begun; this method neither begins nor
                // ends one.
                spBatch.Draw(fontTexture,rect,rect1,color);                
            }
            rect.X += rect1.Width;
        }
    }
}
}
