/*
 * Plays background music and sound effects from one persistent object. Init takes the slot counts,
 * by default from the SoundID enums, and creates a fresh AppSoundVolume and one AudioSource per SE
 * slot; LoadSE, PlaySE and the SE loops use those arrays. Each BGM gets its own looping
 * AudioSource in a static dictionary keyed by index. PlayBGM stops all of them before it starts
 * one and records its index, and Update moves fading BGM volumes each frame. SE clips sit in a
 * static array by slot, and PlaySE puts a clip on the first idle source.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager:SingletonMonoBehaviour<SoundManager>
{
    
    public AppSoundVolume volume;

    /// <summary>
    /// Holds one source per SE slot, filled by Init; PlaySE takes any idle one, so a source's index
    /// need not match the clip's slot.
    /// </summary>
    private AudioSource[] SEsources;
    /// <summary>
    /// This is static so that the static LoadSE can fill it; it is indexed by SoundID.SE_ID.
    /// </summary>
    private static AudioClip[] SE;
    /// <summary>
    /// PlaySE resets both of these per-source entries for the source it starts.
    /// </summary>
    private int[] SeFadeFlag;
    private float[] SEFadeVol;

    /// <summary>
    /// -1 means no BGM is marked as playing.
    /// </summary>
    public int BGMIndexInPlaying = -1;

    private static int SE_MAX = (int)SoundID.SE_ID.MAX;
    /// <summary>
    /// Only LoadBGM's warning compares against this; Init overwrites it.
    /// </summary>
    private static int BGM_MAX = 4;

    public static bool s_bInit = false;

    /// <summary>
    /// Volume step per frame in Update; at 0.02, a fade from 1.0 to 0 takes 50 frames.
    /// </summary>
    private float fadeInTime = 0.02f;
    private float fadeOutTime = 0.02f;

    //シーンを跨いで削除されないオブジェクトにアタッチする
    public void Awake()
    {

        // 自分のインスタンスが存在しているかをチェック
        //（存在している場合null以外が返ってくる）
        if(this != SingletonMonoBehaviour<SoundManager>.Instance) {
            // 自分を削除
            Destroy(gameObject);
            return;
        }

        // 場面が遷移してもオブジェクトを削除しない。
        DontDestroyOnLoad(gameObject);

    }

    public void Init()
    {
	    int SEMax = (int)SoundID.SE_ID.MAX;
	    int BGMMax = (int)SoundID.BGM_ID.MAX;

        // With the SoundID enums this gives 8 SE slots and a BGM limit of 2, since BGM_ID starts
        // at 1.
        Init(SEMax,BGMMax);
    }

    public void Init(int SEMax,int BGMMax)
    {
	    // A count of zero or less logs an error and leaves the previous arrays and volume as they
	    // were.
	    if (SEMax <= 0 || BGMMax <= 0) {
		    UnityEngine.Debug.LogError("SoundManager Init Error.");
		    return;
	    }

	    SE_MAX = SEMax;
	    BGM_MAX = BGMMax;

	    // Resets volume to its defaults: both levels 1.0, not muted, BGM and SE on.
	    volume = new AppSoundVolume();
	    SEsources = new AudioSource[SE_MAX];
	    SE = new AudioClip[SE_MAX];
	    SeFadeFlag = new int[SE_MAX];
	    SEFadeVol = new float[SE_MAX];
	    // Each call adds a new set of AudioSource components to this object.
	    for (int i = 0; i < SEsources.Length; i++) {
		    SEsources[i] = gameObject.AddComponent<AudioSource>() as AudioSource;
	    }

	    s_bInit = true;
    }

    void Update()
    {
	    // While Mute is set, every fade holds at its current volume.
	    if (volume.Mute) return;

	    foreach(KeyValuePair<int, BGMInfo> keyValuePair in BGMInfoDict)
	    {
		    BGMInfo info = keyValuePair.Value;
		    switch (info.BGMFadeFlag) {
		    case (int)BgmFade.Idol:
			    break;
		    case (int)BgmFade.Out:
			    // Out lowers the volume each frame until it reaches or passes the target, then
			    // clamps it there and goes idle.
			    info.BGMsource.volume -= fadeOutTime;
			    if (info.BGMsource.volume <= info.BGMFadeVol) {
				    info.BGMsource.volume = info.BGMFadeVol;
				    info.BGMFadeFlag = (int)BgmFade.Idol;
			    }
			    break;
		    case (int)BgmFade.In:
			    // In raises the volume the same way, clamping at the target.
			    info.BGMsource.volume += fadeInTime;
			    if (info.BGMsource.volume >= info.BGMFadeVol) {
				    info.BGMsource.volume = info.BGMFadeVol;
				    info.BGMFadeFlag = (int)BgmFade.Idol;
			    }
			    break;
		    }
	    }
    }


    public void SetMute(bool mute)
    {
	    // The callers pass the sound switch (true is ON), so true stores 1.0 and false stores 0.0,
	    // and SE sources that are playing get that value squared.
	    float vol = mute ? 1.0f : 0.0f;
	    volume.SE = vol;
	    volume.BGM = vol;

	    for ( int i = 0 ; i < SEsources.Length ; ++i ) {
		    // Sources that are missing or destroyed are skipped.
		    if( !SEsources[i] )		continue;
		    if (SEsources[i].isPlaying) {
			    SEsources[i].volume = volume.SE * vol * 1.0f;
		    }
	    }
    }


    // ゲーム内の効果音. Each value is the SoundID.SE_ID slot it plays.
    public enum SE_TYPES
    {
        /// <summary>
        /// For example, READY_START is 6, the GAME_START slot, so PlaySE((int)READY_START) plays
        /// "game_start".
        /// </summary>
        READY_START = (int)SoundID.SE_ID.GAME_START,		//スタート
        ITEM_GET = (int)SoundID.SE_ID.TREASURE_GET,		//宝物ゲット
        MISS_MATCH = (int)SoundID.SE_ID.DEAD,		//ダメージ
        TIME_UP = (int)SoundID.SE_ID.GAMEOVER		//ゲームオーバー
    }

    // ギミックとアイテムの効果音. Each value is the SoundID.SE_ID slot it plays.
    public class SESoundData
    {
        public enum SE
        {
            SE_Sound_37 = (int)SoundID.SE_ID.GIMMICK,		//ギミック
            SE_BossBGM_Loop = (int)SoundID.SE_ID.TIME_STOP		//タイムストップ
        }
    }


    /// <summary>
    /// Stored as an int in BGMInfo.BGMFadeFlag and compared with these values in Update.
    /// </summary>
    public enum BgmFade
    {
        Idol = 0,
        Out = 1,
        In = 2
    }

    /// <summary>
    /// The per-index BGM state: the clip, its own source, and the current fade mode and target
    /// volume.
    /// </summary>
    private class BGMInfo
    {
        public AudioSource BGMsource;		//再生するBGM
        public int BGMFadeFlag;		//フェードフラグ
        public float BGMFadeVol;		//設定するボリューム
        public AudioClip BGM;		//AudioClip

        public BGMInfo(AudioSource audioSource, int fadeFlag, float fadeVol, AudioClip bgm = null)
        {
            this.BGMsource = audioSource;
            this.BGMFadeFlag = fadeFlag;
            this.BGMFadeVol = fadeVol;
            this.BGM = bgm;
        }
    }

    //--- BGM ---

    private static Dictionary<int, BGMInfo> BGMInfoDict = new Dictionary<int, BGMInfo>();

    /// <summary>
    /// BGMを読み込み
    /// </summary>
    public static void LoadBGM(int index, string filename)
    {
        // A second load to an index already in use is ignored, so the first clip stays.
        if (BGMInfoDict.ContainsKey(index)) {
            return;
        }
        AudioClip bgm = Resources.Load(filename) as AudioClip;
        LoadBGM(index, bgm);
    }

    public static void LoadBGM(int index, AudioClip bgm)
    {
        if (BGMInfoDict.ContainsKey(index)) {
            return;
        }

        // Each BGM gets its own source on the manager's object, with looping on by default.
        AudioSource audioSource = SoundManager.instance.gameObject.AddComponent<AudioSource>();

        audioSource.loop = true;

        audioSource.clip = bgm;

        int fadeFlag = (int)SoundManager.BgmFade.Idol;
        float fadeVol = 1.0f;
        BGMInfoDict.Add(index, new BGMInfo(audioSource, fadeFlag, fadeVol, bgm));

        // A BGM_MAX of 0 turns the warning off; with a limit of 2, the third load warns.
        if (BGM_MAX > 0 && BGMInfoDict.Count > BGM_MAX) {
            Debug.LogWarning("SoundManager Loaded more than " + BGM_MAX + " BGMs(" + BGMInfoDict.Count + "). If it is fine for you, please SetBGMChannelMax() to a larger number or set to 0 which means unlimited, to disable this warning.");
        }
    }

    /// <summary>
    /// BGM再生してるかどうか
    /// </summary>
    public bool isPlayBGM(int index)
    {
		bool ret = false;

		if (!BGMInfoDict.ContainsKey(index)) {
			return ret;
		}

		// Returns true for the index PlayBGM last started, even if that source has since been
		// paused.
		if (BGMIndexInPlaying == index)
		{
			ret = true;
			return ret;
		}

	    BGMInfo info = BGMInfoDict[index];
		ret = info.BGMsource.isPlaying;

        return ret;
    }

    public void PlayBGM(int index, bool loop = true)
    {
	    // Asking for the BGM already marked as playing does nothing, even if it is paused.
	    if (BGMIndexInPlaying == index)
	    {
		    return;
	    }

	    // Every BGM is silenced and stopped, and the playing index is cleared, before the new one
	    // starts; an unknown index therefore leaves no BGM playing.
	    StopBGM();

	    if (BGMInfoDict.ContainsKey(index)) {
		    BGMInfo info = BGMInfoDict[index];

		    //ミュート状態か否か
		    if (volume.IsBGMOn) {
			    // With BGM switched off, the track still plays at volume 0, so turning BGM back on
			    // makes it heard.
			    info.BGMsource.volume = volume.BGM;
		    }
		    else {
			    info.BGMsource.volume = 0f;
		    }

		    info.BGMsource.loop = loop;
		    info.BGMsource.Play();

		    BGMIndexInPlaying = index;
	    }
	    else {
		    Debug.LogWarning("SoundManager.cs, PlayBGM(" + index + ", " + loop + ") failed. Index doesn't exist.");
	    }
    }

    public void PauseBGM(int index)
    {
	    // The playing index is kept, so a later PlayBGM for the same index returns early instead
	    // of resuming.
	    if (BGMInfoDict.ContainsKey(index)) {
		    BGMInfo info = BGMInfoDict[index];
		    info.BGMsource.Pause();
	    }

	    else {
		    Debug.LogWarning("SoundManager.cs, PauseBGM(" + index + ") failed. Index doesn't exist.");
	    }
    }

    //引数付

    public void FadeBGM(int index, BgmFade flag, float vol)
    {
        if (BGMInfoDict.ContainsKey(index))
        {
            BGMInfo info = BGMInfoDict[index];
            // This only sets the mode and target; Update moves the volume toward it frame by
            // frame.
            info.BGMFadeFlag = (int)flag;
            info.BGMFadeVol = vol;
        }
    }

    //引数無し
    public void FadeBGM(int index, BgmFade flag)
    {
        if (BGMInfoDict.ContainsKey(index))
        {
            BGMInfo info = BGMInfoDict[index];
            info.BGMFadeFlag = (int)flag;
            // Without a volume argument, Out fades to 0 and In fades to the stored BGM volume.
            info.BGMFadeVol = flag == BgmFade.Out ? 0f : volume.BGM;
        }
    }

    //止める短縮方法
    public void StopBGM(int index)
    {
	    // Cleared even when index is unknown or is not the one playing.
	    BGMIndexInPlaying = -1;

	    if (BGMInfoDict.ContainsKey(index)) {
		    BGMInfo info = BGMInfoDict[index];
		    info.BGMsource.volume = 0f;
		    info.BGMsource.Stop();
	    }
    }

    //止める短縮方法
    public void StopBGM()
    {
	    BGMIndexInPlaying = -1;

	    foreach (int index in BGMInfoDict.Keys) {
		    BGMInfo info = BGMInfoDict[index];
		    info.BGMsource.volume = 0f;	// iPhone だと stop() でも volume が変動するため
		    info.BGMsource.Stop();
	    }
    }

    //--- SE ---


    /// <summary>
    /// SEを読み込み
    /// </summary>
    public static void LoadSE(int index,string filename)
    {
	    // Init must run first, since it creates the SE array this writes into.
	    SE[index] = Resources.Load(filename) as AudioClip;
    }

    public static void LoadSE(int index,AudioClip file)
    {
	    SE[index] = file;
    }

    public bool isPlaySE(int index)
    {
		bool ret = false;

		// The index is a source index as returned by PlaySE, not a clip slot.
		if (index < 0 || SEsources.Length <= index) {
			return ret;
		}

		ret = SEsources[index].isPlaying;
        return ret;
    }

    public int PlaySE(int index)
    {
	    return PlaySE(index, volume.SE);
    }

    public int PlaySE(int index, float vol)
    {
	    // No SE plays in silent mode unless a headset or other audio device is reported.
	    if (Garvevik.MuteModeListener.CheckSilentMode() && Garvevik.MuteModeListener.CheckHeadsetMode() == Garvevik.MuteModeListener.AudioDevice.None) {
		    return -1;
	    }

	    // With SE switched off, nothing plays and -1 is returned.
	    if (!volume.IsSEOn) {
		    return -1;
	    }

	    for (int i = 0; i < SEsources.Length; i++) {
		    if( !SEsources[i] )		continue;
		    if (!SEsources[i].isPlaying) {
			    // The first idle source gets the clip, and its index is returned; -1 means every
			    // source is busy.
			    SEsources[i].clip = SE[index];
			    // vol is multiplied by volume.SE, so PlaySE(index) plays at volume.SE squared; for
			    // example, 0.5 gives 0.25.
			    SEsources[i].volume = volume.SE * vol * 1.0f;
			    SEsources[i].Play();
			    SeFadeFlag[i] = 0;
			    SEFadeVol[i] = 0.0f;
			    return i;
		    }
	    }

	    return -1;
    }

    // 再生中のSEをすべて停止
    public void StopSE()
    {
	    foreach (AudioSource source in SEsources) {
		    // The volume is set to 0 first, so a stopped source keeps volume 0 until PlaySE or an
		    // on/off toggle sets it again.
		    source.volume = 0;	// iPhone だと stop() でも volume が変動するため
		    source.Stop();
	    }
    }

    //--- 設定 ---

    //BGMのみオプション画面からフラグを切り替え
    public void TurnBGMOnOff()
    {
	    // Applies to every loaded BGM source, playing or not.
	    volume.IsBGMOn = !volume.IsBGMOn;
	    foreach(KeyValuePair<int, BGMInfo> keyValuePair in BGMInfoDict)
	    {
		    BGMInfo info = keyValuePair.Value;
		    if (volume.IsBGMOn) {
			    info.BGMsource.volume = volume.BGM;
		    }
		    else {
			    info.BGMsource.volume = 0f;
		    }
	    }
    }

    public void TurnSEOnOff()
    {
	    volume.IsSEOn = !volume.IsSEOn;
	    // Also applies to every SE source, so idle ones get the new volume too.
	    foreach (AudioSource source in SEsources) {
		    if (volume.IsSEOn) {
			    source.volume = volume.SE;
		    }
		    else {
			    source.volume = 0f;
		    }
	    }
    }
}
