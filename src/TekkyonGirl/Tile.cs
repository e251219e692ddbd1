/*
 * Draws grids of equally sized tiles, each texture stretched to xs by ys, laid out row by row from
 * a top-left position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace TekkyonGirl {
	/// <summary>
	/// タイル表示
	/// </summary>
	public class Tile {
		/// <summary>
		/// 画像
		/// </summary>
		Texture2D img0, img1;

		/// <summary>
		/// タイルサイズ
		/// </summary>
		int xs, ys;

		/// <summary>
		/// 色定義
		/// </summary>
		Color DefColor  = new Color(255, 255, 255, 128);
		/// <summary>
		/// Dark, more opaque tint for cells whose table entry is false.
		/// </summary>
		Color SelColor = new Color(16, 16, 16, 170);

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="content"></param>
		/// <param name="w"></param>
		/// <param name="h"></param>
		public Tile(ContentManager content, int w, int h) {
			img0 = content.Load<Texture2D>( @"Materials/windfram0");
			img1 = content.Load<Texture2D>( @"Materials/windfram2");
			xs = w;
			ys = h;
		}

		/// <summary>
		/// メッシュ表示
		/// </summary>
		/// <param name="spBatch"></param>
		public void Draw(SpriteBatch spBatch, Vector2 Pos, int xn, int yn)
		{
			// Draws yn rows of xn cells, all with img0 at half alpha.
			for(int j=0; j<yn; j++){
				for(int i=0; i<xn; i++){
					int tx = i*xs + (int)Pos.X;
					int ty = j*ys + (int)Pos.Y;
					spBatch.Draw(img0, new Rectangle( tx, ty, xs, ys), 
						new Rectangle(0, 0, img0.Width, img0.Height), DefColor);
				}
			}		
		}

		/// <summary>
		/// メッシュ表示
		/// </summary>
		/// <param name="spBatch"></param>
		public void Draw(SpriteBatch spBatch, Vector2 Pos, int xn, int yn, int No)
		{
			// Places the single img1 highlight at cell No in row-major order: with xn 5, No 7 is
			// column 2, row 1.
			int tx = (No%xn)*xs + (int)Pos.X;
			int ty = (No/xn)*ys + (int)Pos.Y;
			spBatch.Draw(img1, new Rectangle( tx, ty, xs, ys), 
				new Rectangle(0, 0, img1.Width, img1.Height), Color.White);
		}

		/// <summary>
		/// メッシュ表示
		/// </summary>
		/// <param name="spBatch"></param>
		public void Draw(SpriteBatch spBatch, Vector2 Pos, int xn, int yn, bool[] tbl)
		{
			int no=0;
			for(int j=0; j<yn; j++){
				for(int i=0; i<xn; i++){
					int tx = i*xs + (int)Pos.X;
					int ty = j*ys + (int)Pos.Y;
					// tbl is read row by row in the same order, so it needs at least xn*yn
					// entries; true keeps the default tint.
					Color clr = (tbl[no])? DefColor: SelColor;
					
					spBatch.Draw(img0, new Rectangle( tx, ty, xs, ys), 
						new Rectangle(0, 0, img0.Width, img0.Height), clr);
					no++;
				}
			}
		}
	}
}
