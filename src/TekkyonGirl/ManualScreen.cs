/*
 * Shows a paged manual. Page 0 is a two-choice screen that either returns to the menu or opens
 * pages 1 to 7, which the left and right directions step through. Update reads pad 0 to change the
 * page or the choice. Draw renders the page's image, text from the table picked by
 * ScreenManager.Dat.langFlag, and either the choice labels or a page counter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TekkyonGirl
{

// ゲームの説明

public class ManualScreen : GameScreen
{
    static string[] imageName = new string[] {
        "Events/controler",
        "Events/defeatIt",
        "Events/manualP1",
        "Events/manualP2",
        "Events/manualP3",
        "Events/manualP4",
        "Events/manualP5",
        "Events/manualP5"
    };

    /// <summary>
    /// Shared by all instances and sized to imageName, so a page's name index is also its texture
    /// index and its pageNo.
    /// </summary>
    static Texture2D[] bgTexture = new Texture2D[imageName.Length];

    WindFrame  winf;

    int pageNo;
    int menuSelNo;
    
    /// <summary>
    /// Per-page positions indexed by pageNo. Draw adds imgPos to the window corner for the image
    /// and messPos to each text row, and skips the image where imgFlag is false. Pages 2 and 7 pass
    /// false as a third argument.
    /// </summary>
    ManualPos[] bgpos = new ManualPos[] {
            new ManualPos(new Vector2(   0,  20), new Vector2(  20,  60)),
            new ManualPos(new Vector2(   0,  40), new Vector2(  80, 220)),
            new ManualPos(new Vector2(   0,  40), Vector2.Zero,false),
            new ManualPos(new Vector2(   0,  40), new Vector2( 400,  80)),
            new ManualPos(new Vector2( 240,  40), new Vector2(  20,  60)),
            new ManualPos(new Vector2( 220,  50), new Vector2(  20,  60)),
            new ManualPos(new Vector2( 200,  40), new Vector2(  20,  60)),
            new ManualPos(new Vector2(   0,  40), Vector2.Zero,false)
    };

    //-------------------------------------------------------------------------
    
    public ManualScreen()
    {
        TransitionOnTime = System.TimeSpan.FromSeconds(0.5);
    }

    //-------------------------------------------------------------------------
    
    public override void LoadContent()
    {
        ScreenManager.SetGameScene(EnmScenes.ES_GAME_MANUAL);

        for(int i=0;i<imageName.Length;i++) {
            bgTexture[i] = ScreenManager.Content.Load<Texture2D>(imageName[i]);
        }

        winf = new WindFrame(ScreenManager.Content,ScreenManager.GraphicsDevice.Viewport);
        winf.SetWinSize(640,480);
    }

    //-------------------------------------------------------------------------
    
    public override void Update(GameTime gameTime, bool otherScreenHasFocus,bool coveredByOtherScreen)
    {
        base.Update(gameTime,otherScreenHasFocus,coveredByOtherScreen);
        winf.Update(gameTime);

        // On page 0 both directions toggle the choice between 0 and 1. On other pages, right stops
        // at the last page and left can go back to page 0. The sound plays even at a limit.
        if(CController.key[0].PadStatRepeat(CTRL.DRIGHT)) {
            if(pageNo==0) {
                menuSelNo=(menuSelNo+1)%2;
            }
            else if(pageNo < imageName.Length-1) {
                pageNo++;
            }
            AudioManager.PlaySE("select");
        }
        if(CController.key[0].PadStatRepeat(CTRL.DLEFT)) {
            if(pageNo==0) {
                menuSelNo=(menuSelNo+1)%2;
            }
            else if(pageNo>0) {
                pageNo--;
            }
            AudioManager.PlaySE("select");
        }
        // A acts only on page 0: choice 1 opens page 1, and choice 0 adds a MenuScreen and removes
        // this one.
        if(CController.key[0].PadStatJust(CTRL.A)) {
            if(pageNo > 0) {
                return;
            }
            if(menuSelNo == 1) {
                pageNo = 1;
            }
            else {
                ScreenManager.AddScreen(new MenuScreen());
                ScreenManager.RemoveScreen(this);
            }
            AudioManager.PlaySE("decision");
        }
    }
    
    //-------------------------------------------------------------------------
    
    public override void Draw(GameTime gameTime)
    {
        SpriteBatch sb = ScreenManager.SpriteBatch;
        FontManager ft = ScreenManager.Font;

        ScreenManager.spBatchBegin();
        winf.MessageDraw(sb,640,480);

        // Page content is drawn only while winf.IsOpen() returns false.
        if(!winf.IsOpen()) {
            if(bgpos[pageNo].imgFlag) {
                sb.Draw(bgTexture[pageNo],new Vector2(winf.sx,winf.sy)+bgpos[pageNo].imgPos,Color.White);
            }
            string[,] table;
            if(ScreenManager.Dat.langFlag) {
                table = MessageTable.ManualMessages;
            }
            else {
                table = MessageTable.ManualMessagesEng;
            }
            ft.DrawStringJ(sb,table[pageNo,0],winf.sx+ 20,winf.sy+ 20);
            for(int i=1;i<table.GetLength(1);i++) {
                string mess = table[pageNo,i];
                // Row 2 is moved 100 pixels left on every page but page 2. On page 2 it instead
                // moves up 200 onto row 1's spot (sx+20, sy+40) before messPos is added, and turns
                // magenta. Rows are otherwise 200 pixels apart.
                int rt = pageNo != 2 && i == 2 ? 100 : 0;
                int rt2 = pageNo == 2 && i == 2 ? -200 : 0;
                Vector2 pos = new Vector2(winf.sx+ 20-rt,winf.sy+ 40+(i-1)*200+rt2);
                Color col = pageNo == 2 && i == 2 ? Color.Magenta : Color.White;
                ft.DrawStringJ(sb,mess,pos+bgpos[pageNo].messPos,col,0.8f);
            }
            if(pageNo == 0) {
                int lang = ScreenManager.Dat.langFlag ? 0 : 1;
                // The marker and labels sit at X offsets 0 and 350 for choices 0 and 1, and the
                // chosen label is drawn at scale 1.1.
                ScreenManager.DrawBall(new Vector2(winf.sx+ 20+menuSelNo * 350,winf.sy+ 420));
                for(int i=0;i<MessageTable.ControlMessages.GetLength(1);i++) {
                    float scale = menuSelNo == i ? 1.1f : 1.0f;
                    int plusX = 1 == i ? 350 : 0;
                    Vector2 pos2 = new Vector2(winf.sx+ 30+plusX,winf.sy+ 424);
                    ft.DrawStringJ(sb,MessageTable.ControlMessages[lang,i],pos2,scale);
                }
            }
            else {
                // Shows the page number out of the last index, for example 3/7.
                string page = pageNo.ToString() + "/" + (imageName.Length-1).ToString();
                ft.DrawString(sb,page,new Vector2(winf.sx+ 540,winf.sy+ 424),Color.White);
            }
        }
        // Closes the batch opened by spBatchBegin. The FontManager calls leave a batch begun, so
        // this End pairs with it.
        sb.End();
    }
}
}
