/*
 * Holds one playing piece's state: position values, alpha, type, score, a wig index, a placard
 * flag and a short fainting spell. SetFainting starts the spell, and Update advances it from game
 * time. Copy takes every field except the fainting state.
 */
using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class Ball
{
	public float Pos, X, Y;
	public float Alpha;
	public int Type;
	public int State;
	public int WigIndex;
	public int Score;
	private Boolean Placarding;
	private Boolean Fainting;
	private int FaintTime;
	private double dKeepTime;

	public Ball()
	{
		Type = 0;
		Pos = 0;
		X = 0;
		Y = 0;
		Alpha = 1.0f;
		State = 0;
		// -1 means no wig, which GetWigFlag reports as false.
		WigIndex = -1;
		Placarding = false;
		Score = 0;
	}
	
	public void Copy(Ball ball)
	{
		this.Type = ball.Type;
		this.Pos = ball.Pos;
		this.X = ball.X;
		this.Y = ball.Y;
		this.Alpha = ball.Alpha;
		this.State = ball.State;
		this.WigIndex = ball.WigIndex;
		this.Placarding = ball.Placarding;
		this.Score = ball.Score;
	}


	public void Update(GameTime gameTime)
	{
		if (Fainting == false) return;
		
		// Counts one tick only after more than 100 ms since the last tick. FaintTime goes from 0
		// to 5, and at 5 Fainting clears, about half a second. dKeepTime is not reset by
		// SetFainting, so the first tick can arrive at once.
		if(dKeepTime + 100 < gameTime.TotalGameTime.TotalMilliseconds){
			dKeepTime = gameTime.TotalGameTime.TotalMilliseconds;
			FaintTime++;
			Fainting = (FaintTime < 5);
		}
		
	}
	
	public void SetFainting()
	{
		Fainting = true;
		FaintTime = 0;
	}
	
	public Boolean GetFainting()
	{
		return Fainting;
	}
	
	
	public Boolean GetWigFlag()
	{
		return WigIndex >= 0;
	}
	
	public void SetPlacard(Boolean val)
	{
		Placarding = val;
	}
	
	public Boolean GetPlacard()
	{
		return Placarding;
	}
}
