using System;
using Microsoft.Xna.Framework.Storage;
#if WINDOWS_PHONE
using Microsoft.Phone.Tasks;
#endif

#pragma warning disable 0168 // 変数宣言の警告を非表示
#pragma warning disable 1998 // 非同期関数に await がない警告を非表示
//******************************************************************************
//
//      セーブデータ
//
//******************************************************************************
public class SaveData {
#region クラス変数
	public	int			players;								// プレイヤーの残り数
	public	int			stageNo;								// ステージ番号
	public	int			scoreVal;								// 現在スコア
	public	int			unlockStage;							// ステージ進捗値
	public	int			hiScoreVal;								// ハイスコア値
	public	bool		soundFlag;								// BGM ON/OFF
	public	bool		vibratFlag;								// 振動 ON/OFF
	public	bool		langFlag;								// 言語 ON/OFF
	public	int			soundVal;								// 音量

#endregion

#region コンストラクタ・デストラクタ
///	<summary>コンストラクタ</summary>
	public SaveData() {
		players		 = 3;										// プレイヤー人数
		stageNo		 = 0;										// ステージ番号
		scoreVal	 = 0;										// 現在スコア
		unlockStage	 = 2;										// 解放ステージ数
		hiScoreVal	 = 0;										// ハイスコア
		soundFlag	 =											// BGM ON/OFF
		vibratFlag	 =											// 振動 ON/OFF
		langFlag	 = true;									// 言語 ON/OFF
		soundVal	 = 50;										// 音量
	}
	public SaveData(byte[] dat) {
		players		 = dat[0];									// プレイヤー残数
		stageNo		 = dat[1];									// ステージ番号
		scoreVal	 = dat[2]*256+dat[3];						// スコア値
		unlockStage	 = dat[4];									// 解禁ステージ
		hiScoreVal	 = dat[5]*256+dat[6];						// ハイスコア
		soundFlag	 = dat[7]==1;								// サウンドフラグ
		soundVal	 = dat[8];									// 音量
		vibratFlag	 = dat[9]==1;								// 振動フラグ
		langFlag	 = dat[10]==1;								// 言語フラグ
	}
#endregion

#region メソッド
///	<summary>オブジェクトコピー</summary>
public void Copy(SaveData data) {
	players		 = data.players;								// プレイヤー残数
	stageNo		 = data.stageNo;								// ステージ番号
	scoreVal	 = data.scoreVal;								// スコア値
	unlockStage	 = data.unlockStage;							// 解禁ステージ
	hiScoreVal	 = data.hiScoreVal;								// ハイスコア
	soundFlag	 = data.soundFlag;								// サウンドフラグ
	soundVal	 = data.soundVal;								// 音量
	vibratFlag	 = data.vibratFlag;								// 振動フラグ
	langFlag	 = data.langFlag;								// 言語フラグ
}

///	<summary>オブジェクトコピー</summary>
public void CopyOpt(SaveData data) {
	soundFlag	 = data.soundFlag;								// サウンドフラグ
	soundVal	 = data.soundVal;								// 音量
	vibratFlag	 = data.vibratFlag;								// 振動フラグ
	langFlag	 = data.langFlag;								// 言語フラグ
}

///	<summary>データの設定</summary>
public void FromByte(byte[] dat) {
	players		 = dat[0];										// プレイヤー残数
	stageNo		 = dat[1];										// ステージ番号
	scoreVal	 = dat[2]*256+dat[3];							// スコア値
	unlockStage	 = dat[4];										// 解禁ステージ
	hiScoreVal	 = dat[5]*256+dat[6];							// ハイスコア
	soundFlag	 = dat[7]==1;									// サウンドフラグ
	soundVal	 = dat[8];										// 音量
	vibratFlag	 = dat[9]==1;									// 振動フラグ
	langFlag	 = dat[10]==1;									// 言語フラグ
}

///	<summary>データの配列化</summary>
public byte[] ToByte() {
	byte[] h	 = new byte[12];
	h[0]		 = (byte)(players%256);							// プレイヤー残数
	h[1]		 = (byte)(stageNo%256);							// ステージ番号
	h[2]		 = (byte)(scoreVal/256);						// スコア値
	h[3]		 = (byte)(scoreVal%256);						// スコア値
	h[4]		 = (byte)(unlockStage%256);						// 解禁ステージ
	h[5]		 = (byte)(hiScoreVal/256);						// ハイスコア
	h[6]		 = (byte)(hiScoreVal%256);						// ハイスコア
	h[7]		 = (byte)(soundFlag ? 1 : 0);					// サウンドフラグ
	h[8]		 = (byte)(soundVal%256);						// 音量
	h[9]		 = (byte)(vibratFlag ? 1 : 0);					// 振動フラグ
	h[10]		 = (byte)(langFlag ? 1 : 0);					// 言語フラグ
	return h;
}
#endregion
}
#pragma warning restore 0168 // 変数宣言の警告を有効化
#pragma warning restore 1998 // 非同期関数に await がない警告を有効化
//******************************************************************************
