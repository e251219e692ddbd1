/*
 * Wraps two loaded sprite fonts and an ImageFont behind drawing helpers that callers invoke while
 * a SpriteBatch is already begun. Most helpers end that batch, draw the text in a default Begin,
 * end it again and restart it as Deferred with NonPremultiplied blending. That way the text uses
 * default blending and the caller's batch is left open. DrawStringJF and DrawStringT draw into the
 * caller's batch unchanged.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TekkyonGirl
{
public class FontManager
{
    SpriteFont jfont;
    SpriteFont font;
    ImageFont ifont;

    public FontManager(ContentManager content)
    {
        jfont = content.Load<SpriteFont>("Fonts/JFont");
        font = content.Load<SpriteFont>("Fonts/Font");
        ifont = new ImageFont(content);
    }

    public void DrawString(SpriteBatch spBatch,string str,int x,int y,Color color)
    {
        DrawString(spBatch,str,new Vector2(x,y),color);
    }
    public void DrawString(SpriteBatch spBatch,string str,int x,int y)
    {
        DrawString(spBatch,str,new Vector2(x,y),Color.Black);
    }
    /// <summary>
    /// Whatever Begin settings the caller used, the batch comes back as Deferred with
    /// NonPremultiplied blending, so the caller's later End still pairs with an open Begin.
    /// </summary>
    public void DrawString(SpriteBatch spBatch,string str,Vector2 Pos,Color color)
    {
        spBatch.End();
        spBatch.Begin();
        spBatch.DrawString(font,str,Pos,color);
        spBatch.End();
        spBatch.Begin(SpriteSortMode.Deferred,BlendState.NonPremultiplied);
    }

//--------------------------------------------------------------

    public void DrawStringJ(SpriteBatch spBatch,string str,int x,int y,Color col)
    {
        spBatch.End();
        spBatch.Begin();
        spBatch.DrawString(jfont,str,new Vector2(x ,y),col);
        spBatch.End();
        spBatch.Begin(SpriteSortMode.Deferred,BlendState.NonPremultiplied);
    }

    public void DrawStringJ(SpriteBatch spBatch,string str,int x,int y)
    {
        DrawStringJ(spBatch,str,new Vector2(x ,y));
    }

    /// <summary>
    /// Draws in fixed white at scale 1.
    /// </summary>
    public void DrawStringJ(SpriteBatch spBatch,string str,Vector2 Pos)
    {
        spBatch.End();
        spBatch.Begin();
        spBatch.DrawString(jfont,str,Pos,Color.White);
        spBatch.End();
        spBatch.Begin(SpriteSortMode.Deferred,BlendState.NonPremultiplied);
    }

    public void DrawStringJ(SpriteBatch spBatch,string str,Vector2 Pos,float scale)
    {
        spBatch.End();
        spBatch.Begin();
        spBatch.DrawString(jfont,str,Pos,Color.White,0.0f,Vector2.Zero,scale,SpriteEffects.None,0.0f);
        spBatch.End();
        spBatch.Begin(SpriteSortMode.Deferred,BlendState.NonPremultiplied);
    }

    public void DrawStringJ(SpriteBatch spBatch,string str,Vector2 Pos,Color col,float scale)
    {
        spBatch.End();
        spBatch.Begin();
        spBatch.DrawString(jfont,str,Pos,col,0.0f,Vector2.Zero,scale,SpriteEffects.None,0.0f);
        spBatch.End();
        spBatch.Begin(SpriteSortMode.Deferred,BlendState.NonPremultiplied);
    }

    /// <summary>
    /// Draws without restarting the batch, so the text takes the caller's current sort and blend
    /// settings. The scale multiplies glyph size about the top-left corner.
    /// </summary>
    public void DrawStringJF(SpriteBatch spBatch,string str,Vector2 Pos,Color col,float scale)
    {
        spBatch.DrawString(jfont,str,Pos,col,0.0f,Vector2.Zero,scale,SpriteEffects.None,0.0f);
    }

    public void DrawStringJR(SpriteBatch spBatch,string str,Vector2 Pos,Color col,float roll)
    {
        spBatch.End();
        spBatch.Begin();
        // roll is in degrees. It is converted to radians, and the text turns about its top-left
        // point because the origin is zero.
        spBatch.DrawString(jfont,str,Pos,col,MathHelper.ToRadians(roll),Vector2.Zero,1.0f,SpriteEffects.None,0.0f);
        spBatch.End();
        spBatch.Begin(SpriteSortMode.Deferred,BlendState.NonPremultiplied);
    }

//--------------------------------------------------------------

    public void DrawStringT(SpriteBatch spBatch,string str,int x,int y)
    {
        // Draws with the bitmap ImageFont straight into the current batch, in white.
        ifont.DrawString(spBatch,str,new Vector2(x ,y),Color.White);
    }

    public void DrawStringT(SpriteBatch spBatch,string str,Vector2 Pos)
    {
        ifont.DrawString(spBatch,str,Pos);
    }

}
}
