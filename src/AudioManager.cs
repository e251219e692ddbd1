using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

public class AudioManager
{
	// 音量制御用のカテゴリ
	private static AudioEngine engine;
	private static WaveBank waveBank;
	private static SoundBank soundBank;
	private static AudioCategory category;

	// 音量
	private static float volume;

	// BGM管理用
	private static Cue bgm;

	/// <summary>
	/// 初期化
	/// </summary>
	public static void Initialize()
	{
		// AudioEngine 初期化
		engine = new AudioEngine("Content\\\\sound.xgs");
		waveBank = new WaveBank(engine, "Content\\\\Wave Bank.xwb");
		soundBank = new SoundBank(engine, "Content\\\\Sound Bank.xsb");
		// デフォルトカテゴリを取得
		category = engine.GetCategory("Default");
		volume = 1;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public static void Update()
	{
		if (bgm != null) {
			// 　BGMがループ再生中止したら、ループ再生を戻る
			if (bgm.IsStopped) {
				bgm = soundBank.GetCue(bgm.Name);
				bgm.Play();
			}
		}

		// 　AudioEngineを更新
		engine.Update();
	}

	/// <summary>
	/// 音量を指定する
	/// </summary>
	/// <param name="vol">設定する音量</param>
	public static void SetVolume(float vol)
	{
		// 音量制限
		volume = MathHelper.Clamp(vol, 0, 2);

		// 音量を設定
		category.SetVolume(volume);
	}

	/// <summary>
	/// 音量を返す
	/// </summary>
	public static float GetVolume()
	{
		return volume;
	}

	/// <summary>
	/// すべてのサウンドを止める
	/// </summary>
	public static void Stop()
	{
		category.Stop(AudioStopOptions.Immediate);
		bgm = null;
	}

	/// <summary>
	/// すべてのサウンドを一時停止する
	/// </summary>
	public static void Pause()
	{
		category.Pause();
	}

	/// <summary>
	/// 一時停止しているすべてのサウンドを再開する
	/// </summary>
	public static void Resume()
	{
		category.Resume();
	}

	/// <summary>
	/// BGMを再生する
	/// </summary>
	/// <param name="name">サウンド名</param>
	public static void PlayBGM(string name)
	{
		StopBGM();
		bgm = soundBank.GetCue(name);
		bgm.Play();
	}

	/// <summary>
	/// BGMを停止する
	/// </summary>
	public static void StopBGM()
	{
		if (bgm != null) {
			bgm.Stop(AudioStopOptions.Immediate);
			bgm = null;
		}
	}

	/// <summary>
	/// BGMを一時停止する
	/// </summary>
	public static void PauseBGM()
	{
		if (bgm != null)
			bgm.Pause();
	}

	/// <summary>
	/// BGMの再生を再開する
	/// </summary>
	public static void ResumeBGM()
	{
		if (bgm != null)
			bgm.Resume();
	}

	/// <summary>
	/// SEを演奏する
	/// </summary>
	/// <param name="name">サウンド名</param>
	public static Cue PlaySE(string name)
	{
		Cue cue;
		cue = soundBank.GetCue(name);
		cue.Play();
		return cue;
	}
}
