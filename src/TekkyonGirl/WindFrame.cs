using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace TekkyonGirl {
	/// <summary>
	/// ウインドウフレーム情報構造体
	/// </summary>
	class WindFrame {
		/// <summary>
		/// 画像サイズ
		/// </summary>
		const int IMAGE_SIZE = 128;

		/// <summary>
		/// パーツサイズ
		/// </summary>
		const int TIP_SIZE = 16;
		
		/// <summary>
		/// 画像チップ数
		/// </summary>
		const int TIP_CNT = 8;

		/// <summary>
		/// 画像画像チップ数
		/// </summary>
		const int TIP_MAX = 64;

		/// <summary>
		/// 画像イメージ
		/// </summary>
		Texture2D img;

		/// <summary>
		/// 表示エリアサイズ
		/// </summary>
		float viewWidth, viewHeight;

		/// <summary>
		/// キープ時間
		/// </summary>
		double dKeepTime;

		/// <summary>
		/// 開閉フラグ
		/// </summary>
		bool winOpenFlag;

		/// <summary>
		/// ウインドウサイズ
		/// </summary>
		float winWidth, winHeight;

		/// <summary>
		/// アニメーションカウンタ
		/// </summary>
		int animCount;

		/// <summary>
		/// アニメーションウインドウサイズ
		/// </summary>
		float animWidth, animHeight;

		/// <summary>
		/// 現在の描画位置
		/// </summary>
		public int sx;
		public int sy;

		/// <summary>
		/// 透過度フラグ
		/// </summary>
		bool alphaFlag = true;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="content"></param>
		/// <param name="view"></param>
		public WindFrame(ContentManager content, Viewport view){
			// 画像読み込み
			img = content.Load<Texture2D>(@"Materials/windfram0");

			// 表示エリアサイズをコピー
			viewWidth = view.Width;
			viewHeight = view.Height;
		}
		
		/// <summary>
		/// ウインドウサイズを設定
		/// </summary>
		/// <param name="pw"></param>
		/// <param name="ph"></param>
		public void SetWinSize(int pw, int ph) {
			// ウインドウサイズをコピー
			winWidth = pw;
			winHeight = ph;
			// ウインドウを開いた状態に設定
			winOpenFlag = true;

			// アニメーションパラメーターを初期化
			animCount = 0;
			animWidth = animHeight = IMAGE_SIZE/4;
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		/// <param name="gameTime"></param>
		public void Update(GameTime gameTime)
		{
			// ウインドウが開いていないなら以後の処理を行わない
			if (!winOpenFlag) { return; }

			// 指定時間以上経過したらアニメーションを更新
			if (dKeepTime + 50 < gameTime.TotalGameTime.TotalMilliseconds)
			{
				// 現在時刻を保存
				dKeepTime = gameTime.TotalGameTime.TotalMilliseconds;

				// 除算によりアニメーション更新
				animWidth += (winWidth - animWidth) * 0.4f;
				animHeight += (winHeight - animHeight) * 0.4f;

				// アニメーションをカウント
				animCount++;

				// 指定回数アニメーションを更新したらウインドウの状態を閉じているに
				winOpenFlag = animCount < TIP_CNT;
			}
		}

		/// <summary>
		/// ウインドウが開いているかを判定
		/// </summary>
		/// <returns> 開いていればtrue </returns>
		public bool IsOpen()
		{
			return winOpenFlag;
		}

		/// <summary>
		/// （実験用描画）
		/// </summary>
		/// <param name="spBatch"></param>
		public void Draw(SpriteBatch spBatch)
		{
			spBatch.Draw(img, new Vector2(0, 0), Color.White);
		}
		
		/// <summary>
		/// チップ描画
		/// </summary>
		public void DrawChip(SpriteBatch spBatch, Vector2 pos, int No){
			Color clr; 

			if (No < TIP_MAX) {
				int cx = No % TIP_CNT;
				int cy = No / TIP_CNT;
				if(alphaFlag){
					clr = new Color(255, 255, 255, 128);
				}else{
					clr = Color.White;
				}

				spBatch.Draw(img, pos, new Rectangle(
					cx*TIP_SIZE, cy*TIP_SIZE, TIP_SIZE, TIP_SIZE), clr);
			}
		}

		/// <summary>
		/// ウインドウ描画
		/// </summary>
		public void Draw(SpriteBatch spBatch, float px, float py, float pw, float ph) {
			int x, y, wx, wy;
			Vector2 pos = Vector2.Zero;
			
			wx = (int)(pw/TIP_SIZE);
			wy = (int)(ph/TIP_SIZE);
			
			x = (wx-1)*TIP_SIZE;
			y = (wy-1)*TIP_SIZE;

			pos.X = px;
			pos.Y = py;
			DrawChip(spBatch, pos, 0);                      // 左上
			pos.X = x + px;
			DrawChip(spBatch, pos, 7);                      // 右上

			pos.X = px;
			pos.Y = y + py;
			DrawChip(spBatch, pos, 56);                     // 左下
			pos.X = x + px;
			DrawChip(spBatch, pos, 63);                     // 右下

			// 上下辺
			for(int i=TIP_SIZE; i<x; i+=TIP_SIZE){
				pos.X = i + px;
				pos.Y = py;
				DrawChip(spBatch, pos, 1);                  // 上辺

				pos.Y = y + py;
				DrawChip(spBatch, pos, 62);                 // 下辺
			}

			// 左右辺
			for(int j=TIP_SIZE; j<y; j+=TIP_SIZE){
				pos.X = px;
				pos.Y = j + py;
				DrawChip(spBatch, pos, 8);                  // 左辺

				pos.X = x + px;
				DrawChip(spBatch, pos, 15);                  // 右辺
			}

			// 内部
			for(int j=TIP_SIZE; j<y; j+=TIP_SIZE){
				for(int i=TIP_SIZE; i<x; i+=TIP_SIZE){
					pos.X = i + px;
					pos.Y = j + py;
					DrawChip(spBatch, pos, 10);
				}
			}
		}

		/// <summary>
		/// メッセージ画面描画
		/// </summary>
		public void MessageDraw(SpriteBatch spBatch, int pw, int ph) {
			float winw, winh;

			winw = (winOpenFlag)? animWidth: pw;
			winh = (winOpenFlag)? animHeight: ph;

			sx = (int)((viewWidth - winw)/2);
			sy = (int)((viewHeight - winh)/2);

			Draw(spBatch, sx, sy, winw, winh);
		}

		/// <summary>
		/// メッセージ画面描画
		/// </summary>
		public void MessageDraw(SpriteBatch spBatch, int sy, int pw, int ph) {
			float winw, winh;

			winw = (winOpenFlag)? animWidth: pw;
			winh = (winOpenFlag)? animHeight: ph;

			sx = (int)((viewWidth - winw)/2);
			this.sy = (int)(sy + (winHeight - winh)/2);

			Draw(spBatch, sx, this.sy, winw, winh);
		}

		/// <summary>
		/// メッセージ画面描画
		/// </summary>
		public void MessageDraw(SpriteBatch spBatch, int sx, int sy, int pw, int ph) {
			this.sx = sx;
			this.sy = sy;

			Draw(spBatch, sx, sy, pw, ph);
		}

		/// <summary>
		/// イベント用メッセージ画面描画
		/// </summary>
		public void EventMessageDraw(SpriteBatch spBatch, int sx, int sy, int pw, int ph) {
			float winw, winh;

			winw = (winOpenFlag)? animWidth: pw;
			winh = (winOpenFlag)? animHeight: ph;

			this.sx = (int)(sx+(winWidth - winw)/2);
			this.sy = (int)(sy+(winHeight - winh)/2);

			alphaFlag = false;
			Draw(spBatch, this.sx, this.sy, winw, winh);
			alphaFlag = true;
		}
	}
}
