using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TekkyonGirl {
	/// <summary>
	///  フェードするオブジェクトクラス
	/// </summary>
	public abstract class FadeST
	{
		/// <summary>
		/// 画像オブジェクト
		/// </summary>
		public Fade image;

		/// <summary>
		/// 非表示フラグ
		/// </summary>
		public bool hide;

		/// <summary>
		/// 描画位置
		/// </summary>
		public Vector2 pos;

		/// <summary>
		/// 更新処理関数
		/// </summary>
		abstract public void Update(GameTime gameTime);

		/// <summary>
		/// 描画処理関数
		/// </summary>
		/// <param name="spBatch"></param>
		abstract public void Draw(SpriteBatch spBatch);
	}

	/// <summary>
	///  背景のフェード処理クラス
	/// </summary>
	public class FadeBG : FadeST
	{
		public FadeBG(ContentManager content, string name)
		{
			image = new Fade(content, name);
			hide = true;
			pos = Vector2.Zero;
		}

		/// <summary>
		/// 更新処理関数
		/// </summary>
		override public void Update(GameTime gameTime) {}

		/// <summary>
		/// 描画処理関数
		/// </summary>
		/// <param name="spBatch"></param>
		override public void Draw(SpriteBatch spBatch) {}
	}

	/// <summary>
	///  フェードリスト処理クラス
	/// </summary>
	public class FadeList
	{
		/// <summary>
		/// コンテントターゲット
		/// </summary>
		private ContentManager content;

		/// <summary>
		/// フェードオブジェクトのリスト
		/// </summary>
		private List<FadeST> fadeLst = new List<FadeST>();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="content"></param>
		public FadeList(ContentManager content)
		{
			// コンテントのコピー
			this.content = content;
		}

		/// <summary>
		/// フェードオブジェクトをリストへ追加
		/// </summary>
		/// <param name="fade"></param>
		public void AddList(FadeST fade)
		{
			if (fadeLst.IndexOf(fade) >= 0) { return; }

			fadeLst.Add(fade);

		}
		/// <summary>
		/// フェードオブジェクトをリストから削除
		/// </summary>
		public void RemoveList()
		{
			if (fadeLst.Count == 0) { return; }

			fadeLst[fadeLst.Count - 1].hide = false;
			fadeLst[fadeLst.Count - 1].image.Faded = true;
		}

		/// <summary>
		///  リストをすべて削除
		/// </summary>
		public void RemoveListAll()
		{
			for (int i=0; i<fadeLst.Count; i++)
			{
				fadeLst[i].hide = false;
				fadeLst[i].image.Faded = true;
			}
		}

		/// <summary>
		///  指定したFadeST
		///  （フェードオブジェクトを)を参照
		/// </summary>
		/// <param name="idx"></param>
		/// <returns></returns>
		public FadeST GetList(int idx)
		{
			return fadeLst[idx];
		}

		/// <summary>
		///  リストの要素数を取得
		/// </summary>
		/// <returns></returns>
		public int GetListCount()
		{
			return fadeLst.Count;
		}

		/// <summary>
		/// 更新処理関数
		/// </summary>
		/// <param name="gameTime"></param>
		public void Update(GameTime gameTime)
		{
			for (int i=fadeLst.Count-1; i>=0; i--)
			{
				FadeST fade = fadeLst[i];
				if (!fade.hide && fade.image.Transition == 0f)
				{
					fadeLst.Remove(fade);
				}
			}

			foreach (FadeST fade in fadeLst) {
				fade.image.Update(gameTime);
				fade.Update(gameTime);
			}
		}

		/// <summary>
		///  描画処理関数
		/// </summary>
		/// <param name="spBatch"></param>
		/// <param name="theWidth"></param>
		/// <param name="theHeight"></param>
		public void Draw(SpriteBatch spBatch, int theWidth, int theHeight)
		{
			foreach (FadeST fade in fadeLst) {
				fade.image.Draw(spBatch, theWidth, theHeight);
			}
		}
		/// <summary>
		///  描画処理関数
		/// </summary>
		/// <param name="spBatch"></param>
		public void Draw(SpriteBatch spBatch)
		{
			foreach (FadeST fade in fadeLst) {
				fade.Draw(spBatch);
			}
		}
	}
}
