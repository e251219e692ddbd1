/*
 * Models a wig that takes hits: the stage number picks a random type from wigStage, and each
 * type's wigState row lists the frame shown after each hit. When the hits run out it is crushed
 * and flies off along the hit angle while fading, splitting into two pieces for types marked 1 in
 * wigStatePatt. Callers read DamageType for the frame to draw and DeadFlag to know when to remove
 * it.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

public class Wig
{
	private const int WIG_ON_BALL_TYPE = 13;

	public float Alpha;
	public int Type;
	public Vector2 pos0;
	public Vector2 pos1;

	private float speed;
	private float angle0;
	private float angle1;
	private bool CrushFlg;
	private int damage;

	private int[] wigStatePatt = {1,1,0,0,1,1,0,1,1,0,1,0,0};
	private int[][] wigState = { new int[]{0,1,2,3},
								 new int[]{0,1,1,2,3},
								 new int[]{0,1,2,3},

								 new int[]{0,0,1,2,3},
								 new int[]{0,0,1,1,2,3},
								 new int[]{0,0,1,1,2,2,3},

								 new int[]{0,0,1,2,3},
								 new int[]{0,1,1,2,3},
								 new int[]{0,1,1,2,2,3},

								 new int[]{0,1,1,2,3},
								 new int[]{0,1,1,2,3},
								 new int[]{0,1,2},
								 new int[]{0,1,2,3} };

	private int[][] wigStage = {new int[]{0},
								new int[]{0},
								new int[]{0},
								new int[]{1,2},
								new int[]{1,2},
								new int[]{1,2},
								new int[]{3,4},
								new int[]{3,4},
								new int[]{3,4},
								new int[]{5,6},
								new int[]{5,6},
								new int[]{5,6},
								new int[]{7,8,9},
								new int[]{7,8,9},
								new int[]{7,8,9},
								new int[]{10,11,12},
								new int[]{10,11,12},
								new int[]{10,11,12},
								new int[]{1,4,5},
								new int[]{1,4,5},
								new int[]{7,8,10},
								new int[]{7,8,10},
								new int[]{1,4,5},
								new int[]{7,8,10}};
	
	private Random cRandom = new Random();

	public Wig(int stage)
	{
		Init();
		// The stage indexes wigStage, so valid stages run from 0 to 23, and each entry lists the
		// types that stage can pick.
		int r = cRandom.Next(wigStage[stage].Length);
		Type = wigStage[stage][r];
	}

	public void Init()
	{
		Alpha = 1f;
		pos0 = Vector2.Zero;
		pos1 = Vector2.Zero;
		speed = 64f;
		CrushFlg = false;
		damage = 0;
	}

	public void Update(GameTime gameTime)
	{
		if (!CrushFlg)
			return;
		// Fades out over half a second and slows from 64 at 650 per second, stopping after about
		// 0.1 s; speed is added once per Update call and is not scaled by time.
		Alpha = MathHelper.Max(Alpha - (float)gameTime.ElapsedGameTime.TotalSeconds * 2, 0f);
		speed = MathHelper.Max(speed - (float)gameTime.ElapsedGameTime.TotalSeconds * 650f, 0f);
		pos0.X += (float)Math.Cos(angle0) * speed;
		pos0.Y += (float)Math.Sin(angle0) * speed;
		if (wigStatePatt[Type] == 1)
		{
			pos1.X += (float)Math.Cos(angle1) * speed;
			pos1.Y += (float)Math.Sin(angle1) * speed;
		}
	}

	public void DamageAdd(float rad)
	{
		// Each hit advances one step until the last entry of the row, and the hit after that
		// crushes it; e.g. type 0 with row {0,1,2,3} is crushed on the fourth hit.
		if (damage + 1 <= wigState[Type].Length - 1)
		{
			damage += 1;
			return;
		}

		angle0 = angle1 = rad;

		if (wigStatePatt[Type] == 1)
		{
			// Split types send the two pieces 30 degrees to either side of the hit direction.
			angle0 -= MathHelper.ToRadians(30);
			angle1 += MathHelper.ToRadians(30);
		}
		CrushFlg = true;
	}

	public int DamageType()
	{
		// Clamped because DamageFullAdd can push damage past the end of the row.
		int ident = damage < DamageMax() ? damage : DamageMax();
		return wigState[Type][ident];
	}

	public int DamageMax()
	{
		return wigState[Type].Length - 1;
	}

	public bool DamageFlag()
	{
		return damage > 0 ? true : false;
	}

	public bool DeadFlag()
	{
		return Alpha == 0f ? true: false;
	}

	public bool GetPatt1Crush()
	{
		return (CrushFlg && wigStatePatt[Type] == 1) ? true : false;
	}

	public void DamageFullAdd(float rad)
	{
		// Adds 9 and crushes at once without the 30-degree split, so both pieces of a split type
		// move along the same angle.
		damage += 9;
		angle0 = angle1 = rad;
		CrushFlg = true;
	}
}
