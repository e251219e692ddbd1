using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

/// <summary>
/// レール処理
/// </summary>
public class Rail
{
	/// <summary>
	/// n+1番目のレールの始点座標
	/// </summary>
	public float X;
	public float Y;
	public float Length;		// レール長
	//--- for 3Dproto ---
	public float dot;
	public float rad;
	public float roll;
	//--- for 3Dproto ---	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <param name="len"></param>
	public Rail(float x, float y, float len){
		// 初期化
		X = x;
		Y = y;
		Length = len;
	}

	public Rail(Rail rail){
		X = rail.X;
		Y = rail.Y;
		Length = rail.Length;
	}

	public void Copy(Rail rail){
		X = rail.X;
		Y = rail.Y;
		Length = rail.Length;
	}
}

/// <summary>
/// ステージ情報クラス
/// </summary>
public class Stage {
	/// <summary>
	/// ステージ番号
	/// </summary>
	public int stageNo;

	/// <summary>
	/// 最大ボール数
	/// </summary>
	public int ballMax;
	
	/// <summary>
	/// ウエーブ数
	/// </summary>
	public int waveMax;
	
	/// <summary>
	/// ワイヤー数
	/// </summary>
	public int wigMax;
	
	/// <summary>
	/// 最大速度
	/// </summary>
	public float speed;
	
	/// <summary>
	/// 排出パターン
	/// </summary>
	public Vector2[] ejectArray;
	
	/// <summary>
	/// レール情報配列
	/// </summary>
	public Rail[] railArray;
	
	/// <summary>
	/// コンストラクタ
	///   ※CSV読込で得たデータより作成
	/// </summary>
	/// <param name="data"></param>
	public Stage(string[] data) {

		// 可変リストの定義
		List<Vector2> listVec2 = new List<Vector2>();
		List<Rail> listRail = new List<Rail>();

		// CSV読込で得たデータより
		foreach (string str in data) {
			// 一行ずつ取り出しSplitし、ヘッダーを削除
			string[] line = str.Split(',');
			string head = line[0].Substring(0, 4);
			line[0] = line[0].Substring(5);

			if(head.Equals("HEAD")){
				// ヘッダー情報抽出
				ballMax = int.Parse(line[0]);
				waveMax = int.Parse(line[1]);
				wigMax  = int.Parse(line[2]);
				speed = float.Parse(line[3]);
			} else if (head.Equals("SETS")){
				// 球排出情報セット
				listVec2.Add(new Vector2(int.Parse(line[0]), int.Parse(line[1])));
			} else if (head.Equals("RAIL")){
				// レール情報
				listRail.Add(new Rail(float.Parse(line[0]), float.Parse(line[1]),float.Parse(line[2])));
			}
		}
		// 情報をリストから配列に変換
		ejectArray = listVec2.ToArray();
		railArray = listRail.ToArray();
	}
}
