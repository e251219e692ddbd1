/*
 * Loads one texture and treats it as a grid of equally sized frames, so callers draw a single
 * frame by its index; the overloads add a tint, then scale, rotation and origin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TekkyonGirl
{
	public class Image
	{
		Texture2D	img;
		int		xn;
		int		yn;
		int		xs;
		int		ys;

		public Image(ContentManager content, string framfile, int Xn, int Yn)
		{
			img = content.Load<Texture2D>(framfile);
			xn = Xn;
			yn = Yn;
			// Frame size uses integer division, so leftover edge pixels are never drawn; e.g. a
			// 100-pixel-wide texture split 3 ways gives 33-pixel frames.
			xs = img.Width / xn;
			ys = img.Height / yn;
		}

		public Image(ContentManager content, string framfile)
		{
			img = content.Load<Texture2D>(framfile);
			xn = 1;
			yn = 1;
			xs = img.Width / xn;
			ys = img.Height / yn;
		}

		public void Draw(SpriteBatch spBatch, Vector2 Pos, int No)
		{
			Draw(spBatch, Pos, No, Color.White);
		}
		public void Draw(SpriteBatch spBatch, Vector2 Pos, int No, Color color)
		{
			// Frames are numbered row by row: with xn = 4, No = 6 gives column 2, row 1; an index
			// at or past xn * yn draws nothing.
			if (No < xn * yn)
			{
				int x = No % xn;
				int y = No / xn;
				spBatch.Draw(img, Pos, new Rectangle(x * xs, y * ys, xs, ys), color);
			}
		}
		
		public void Draw(SpriteBatch spBatch, Vector2 Pos, float Scal, int No, Color color)
		{
			Draw(spBatch, Pos, Scal, No, color, 0f, Vector2.Zero);
		}

		public void Draw(SpriteBatch spBatch, Vector2 Pos, float Scal, int No, Color color, float rad, Vector2 org)
		{
			if (No < xn * yn)
			{
				int x = No % xn;
				int y = No / xn;
				spBatch.Draw(img, new Rectangle((int)Pos.X, (int)Pos.Y, (int)(xs * Scal), (int)(ys * Scal)), new Rectangle(x * xs, y * ys, xs, ys), color, rad, org, SpriteEffects.None, 0f);
			}
		}
	}
}
