/*
 * Animates a position toward a target in ten steps: X moves in equal slices, while Y covers half
 * of the remaining offset each step, ending about 1/1024 short.
 */
using Microsoft.Xna.Framework;

namespace TekkyonGirl
{
	public class Moving
	{
		private Vector2	pos;
		private Vector2 vect;
		private Vector2 val;
		private double tim;
		int				fcnt = 10;

		public int FCnt
		{
			get { return fcnt; }
			set { fcnt = value; }
		}
		public Vector2 Pos
		{
			get { return pos; }
		}

		public Moving(Vector2 Pos)
		{
			pos = Pos;
			vect = new Vector2(0f, 0f);
			fcnt = 0;
		}

		public void SetMove2D(Vector2 Pos, Vector2 PosEnd)
		{
			pos = Pos;
			fcnt = 10;
			val = PosEnd - Pos;
			vect.X = val.X / fcnt;
		}

		public void Update2D(GameTime gameTime)
		{
			// A step is taken only after more than 20 ms of game time since the last one, so the
			// speed does not follow the frame rate.
			if (tim + 20 < gameTime.TotalGameTime.TotalMilliseconds)
			{
				tim = gameTime.TotalGameTime.TotalMilliseconds;
				if (fcnt > 0)
				{
					fcnt--;
					pos.X += vect.X;
					val.Y /= 2;
					pos.Y += val.Y;
				}
			}
		}
	}
}
