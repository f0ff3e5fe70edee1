/*
 * Central audio switchboard that stays alive across scene loads. Start reads the music and
 * sound-effect switches from PlayerPrefs, defaulting both to on. The playback methods are gated on
 * these switches: sound effects on isOpenSound, and the ingame and outgame tracks on isOpenMusic.
 * SetMusic and SetPlaySound save a switch and enable or disable the matching AudioSources, so
 * while a switch is off the guarded methods return early and the sources stay silent. onEnterScene
 * picks which music track plays for a scene, and carRunning, given the current revs, crossfades
 * three engine loops.
 */
using UnityEngine;

public class AudioManager : SingletonObject<AudioManager>
{
    #region 声音选项
    /// <summary>
    /// 音乐
    /// </summary>
    public bool isOpenMusic;

    /// <summary>
    /// 音效
    /// </summary>
    public bool isOpenSound;
    #endregion

    /// <summary>
    /// 对手赛车音效
    /// </summary>
    [SerializeField]
    private AudioSource myCarWait, otherCarWait;

    [SerializeField]
    private AudioSource FX_race_startlight1, FX_race_startlight2;

    /// <summary>
    /// Low, middle and high rev engine loops; carRunning plays and crossfades them, and
    /// StopRaceEngineMusic, StopCarSound and StopRaceSoundsForConclusion silence all three.
    /// </summary>
    [SerializeField]
    private AudioSource FX_race_engine1, FX_race_engine2, FX_race_engine3;

    [SerializeField]
    private AudioSource changeG;

    /// <summary>
    /// Nitro sounds; no2_2 can be stopped through Stop_no2_2_Sound, while no2_1 is only ever
    /// started here.
    /// </summary>
    [SerializeField]
    private AudioSource no2_1, no2_2;
    [SerializeField]
    private AudioSource exhaust;

    /// <summary>
    /// In-race music track, chosen by onEnterScene for CityScene and DesertScene.
    /// </summary>
    [SerializeField]
    private AudioSource ingame;

    /// <summary>
    /// Music for every other scene; onEnterScene stops one track before it starts the other.
    /// </summary>
    [SerializeField]
    private AudioSource outgame;


    [SerializeField]
    private AudioSource FX_race_Crossline;

    [SerializeField]
    private AudioSource FX_UI_Conclusion;
    /// <summary>
    /// 升级界面唱起的音乐
    /// </summary>
    [SerializeField]
    private AudioSource FX_UI_Upgrade;
    /// <summary>
    /// 比赛开始界面唱起的音乐
    /// </summary>
    [SerializeField]
    private AudioSource FX_UI_startrace;
    [SerializeField]
    private AudioSource FX_UI_CarUsed;

    [SerializeField]
    private AudioSource FX_UI_button;
    [SerializeField]
    private AudioSource FX_UI_buy;

    [SerializeField]
    private AudioSource FX_UI_modeselect;

	void Start()
	{
        // A missing key is written as 1, so on first launch both music and sound start on.
        if (!PlayerPrefs.HasKey("IsOpenMusic"))
        {
            PlayerPrefs.SetInt("IsOpenMusic", 1);
        }
        if (!PlayerPrefs.HasKey("IsOpenSound"))
        {
            PlayerPrefs.SetInt("IsOpenSound", 1);
        }

        // Any stored value other than 1 reads as off.
        isOpenMusic = PlayerPrefs.GetInt("IsOpenMusic") == 1;
        isOpenSound = PlayerPrefs.GetInt("IsOpenSound") == 1;

        // Keeps this object, and with it the loaded switches, alive across scene loads.
        DontDestroyOnLoad(gameObject);
	}

    /// <summary>
    /// 结算界面
    /// </summary>
    public void PlayFX_UI_Conclusion()
    {
        // PlayOneShot with the source's own clip layers a new copy over any copy still playing,
        // and this method checks neither switch.
        FX_UI_Conclusion.PlayOneShot(FX_UI_Conclusion.clip);
    }

    /// <summary>
    /// 防止绿灯亮了，音效没反应过来 android系统太差时
    /// </summary>
    public void PlayFX_race_startlight1()
    {
        // The start lights are heard only when GameManager reports AndroidSysLevel.High; every
        // other level returns silently, whatever isOpenSound says.
        if (GameManager.Instance.androidSyelevel != AndroidSysLevel.High)
        {
            return;
        }
        if (!isOpenSound)
        {
            return;
        }
        // Play restarts the clip from the beginning if it is already playing.
        FX_race_startlight1.Play();
    }

    public void PlayFX_race_startlight2()
    {
        if (GameManager.Instance.androidSyelevel != AndroidSysLevel.High)
        {
            return;
        }
        if (!isOpenSound)
        {
            return;
        }
        FX_race_startlight2.Play();
    }

    /// <summary>
    /// 开始准备界面播放
    /// </summary>
    public void PlayFX_UI_startrace()
    {
        if (!isOpenSound)
        {
            return;
        }
        FX_UI_startrace.Play();
    }

    /// <summary>
    /// 升级界面
    /// </summary>
    public void PlayFX_UI_Upgrade()
    {
        if (!isOpenSound)
        {
            return;
        }
        FX_UI_Upgrade.Play();
    }

    public void PlayFX_UI_CarUsed()
    {
        if (!isOpenSound)
        {
            return;
        }
     
        FX_UI_CarUsed.Play();
    }

    public void PlayFX_UI_button()
    {
        if (!isOpenSound)
        {
            return;
        }
      
        FX_UI_button.Play();
    }

    /// <summary>
    /// 模式选择界面
    /// </summary>
    public void PlayFX_UI_modeselect()
    {
        if (!isOpenSound)
        {
            return;
        }
      
        FX_UI_modeselect.Play();
    }

    /// <summary>
    /// 停止购买界面声音
    /// </summary>
    public void StopFX_UI_buy()
    {
        if (!isOpenSound)
        {
            return;
        }
        
        // With sound off, this returns before stopping; SetPlaySound has disabled FX_UI_buy then.
        if (FX_UI_buy.isPlaying)
        {
            FX_UI_buy.Stop();
        }
    }

    public void PlayFX_UI_buy()
    {
        if (!isOpenSound)
        {
            return;
        }
        // Pairs with StopFX_UI_buy, which can cut this clip short.
        FX_UI_buy.Play();
    }


    /// <summary>
    /// 换挡声音
    /// </summary>
    public void PlayChangeGear()
    {
        if (!isOpenSound)
        {
            return;
        }
        changeG.Play();
    }

    /// <summary>
    /// 启动氮气音效1
    /// </summary>
    public void Play_no2_1_Sound()
    {
        if (!isOpenSound)
        {
            return;
        }
        no2_1.Play();
    }

    /// <summary>
    /// 启动氮气音效2
    /// </summary>
    public void Play_no2_2_Sound()
    {
        if (!isOpenSound)
        {
            return;
        }
        no2_2.Play();
    }

    /// <summary>
    /// 停止氮气音效
    /// </summary>
    public void Stop_no2_2_Sound()
    {
        if (!isOpenSound)
        {
            return;
        }
        // Stops only the second nitro sound; no2_1 is left to finish.
        no2_2.Stop();
    }

    /// <summary>
    /// 游戏内音效
    /// </summary>
    public void PlayIngameSound()
    {
        if (!isOpenMusic)
        {
            return;
        }
        // The isPlaying check lets callers invoke this repeatedly without restarting the track;
        // ReplayInGameBackMusic restarts it instead.
        if (!ingame.isPlaying)
        {
            ingame.Play();
        }
    }

    /// <summary>
    /// 停止比赛开始时的发动机声音
    /// </summary>
    public void StopRaceEngineMusic()
    {
        if (!isOpenSound)
        {
            return;
        }
        // Each engine is stopped only if it is playing; carRunning restarts whichever ones the rev
        // band needs on its next call.
        if (FX_race_engine1.isPlaying)
        {
            FX_race_engine1.Stop();
        }
        if (FX_race_engine2.isPlaying)
        {
            FX_race_engine2.Stop();
        }
        if (FX_race_engine3.isPlaying)
        {
            FX_race_engine3.Stop();
        }
    }
    /// <summary>
    /// 播放斑马线音效
    /// </summary>
    public void PlayCrossLineSound()
    {
        if (!isOpenSound)
        {
            return;
        }
        // Triggers that arrive while the clip is still sounding are ignored instead of restarting
        // it.
        if (!FX_race_Crossline.isPlaying)
        {
            FX_race_Crossline.Play();
        }
    }
    /// <summary>
    /// 从主界面进入结果界面再退出
    /// </summary>
    public void ReplayInGameBackMusic()
    {
        if (!isOpenMusic)
        {
            return;
        }
        // Play here restarts ingame from the start even when it is already playing.
        ingame.Play();
    }
    /// <summary>
    /// 增加主题背景音乐
    /// </summary>
    public void onEnterScene(GameScene scene)
    {
        // With music off this returns without stopping anything; SetMusic(false) has already
        // disabled both tracks, which silences them.
        if (!isOpenMusic)
        {
            return;
        }
        // CityScene and DesertScene take the ingame track and every other scene takes outgame; the
        // other track is stopped first so that only one plays. Both tracks are null-checked here,
        // unlike in the other methods.
        if (scene == GameScene.CityScene || scene == GameScene.DesertScene)
        {
            if (outgame != null)
            {
                outgame.Stop();
            }
            if (ingame != null && !ingame.isPlaying)
            {
                ingame.Play();
            }
        }
        else
        {
            if (ingame != null)
            {
                ingame.Stop();
            }

            if (outgame != null && !outgame.isPlaying)
            {
                outgame.Play();
            }
        }
    }

    public void GameWaitStart()
    {
        if (!isOpenSound)
        {
            return;
        }
        // Starts both waiting sounds together; GameWaitStop and ContestReadyToGo stop them the
        // same way.
        myCarWait.Play();
        otherCarWait.Play();
    }

    public void GameWaitStop()
    {
        if (!isOpenSound)
        {
            return;
        }
        myCarWait.Stop();
        otherCarWait.Stop();
    }

    /// <summary>
    /// 游戏等待时长到4秒时停止音效
    /// </summary>
    public void ContestReadyToGo()
    {
        if(!isOpenSound){
            return;
        }
        myCarWait.Stop();
        otherCarWait.Stop();
    }


    /// <summary>
    /// 赛车行驶
    /// </summary>
    /// <param name="m_R">当前转速</param>
    /// <param name="m_R1">第二档最小转速</param>
    /// <param name="m_R2">第二档最大转速</param>
    public void carRunning(float m_R,float m_R1,float m_R2)
    {
        // Revs fall into five bands split at m_R1 ± 250 and m_R2 ± 250. Below m_R1-250 engine1
        // plays alone; up to m_R1+250 engine1 fades into engine2; up to m_R2-250 engine2 plays
        // alone; up to m_R2+250 engine2 fades into engine3; above that engine3 plays alone.
        // Because of the else-if order, the first matching band wins if m_R1 and m_R2 are less
        // than 500 apart.
        if (!isOpenSound)
        {
            return;
        }
        // Local aliases of the three engine sources, used only to shorten the band code.
        AudioSource no1 = FX_race_engine1;
        AudioSource no2 = FX_race_engine2;
        AudioSource no3 = FX_race_engine3;
        if (m_R < m_R1 - 250)
        {
            if (!no1.isPlaying)
            {
                no1.Play();
            }
            if (no2.isPlaying)
            {
                no2.Stop();
            }
            if (no3.isPlaying)
            {
                no3.Stop();
            }
            // Pitch rises from 0.7 at zero revs to 1.6 at m_R1+250; with m_R1 = 3000 and m_R =
            // 1625 it is 0.7 + 0.9 * 1625 / 3250 = 1.15.
            no1.pitch = 0.7f + 0.9f * m_R / (m_R1 + 250);
            no1.volume = 1;
        }
        else if (m_R < m_R1 + 250)
        {
            if (!no1.isPlaying)
            {
                no1.Play();
            }
            if (!no2.isPlaying)
            {
                no2.Play();
            }
            if (no3.isPlaying)
            {
                no3.Stop();
            }
            no1.pitch = 0.7f + 0.9f * m_R / (m_R1 + 250);
            // In a crossfade band the two volumes change linearly and always sum to 1; with m_R1 =
            // 3000 and m_R = 3000, engine1 gets (3250 - 3000) / 500 = 0.5 and engine2 gets (3000 -
            // 2750) / 500 = 0.5.
            no1.volume = (m_R1 + 250 - m_R) / 500;
            // engine2 pitch climbs from 0.71 at m_R1-250 to 1.6 at m_R2+250; with m_R1 = 3000,
            // m_R2 = 6000 and m_R = 3000 it is 0.71 + 0.89 * 250 / 3500 ≈ 0.774. All three bands
            // where engine2 plays use this same formula, so its pitch does not jump at band edges.
            no2.pitch = 0.71f + 0.89f * (m_R - (m_R1 - 250)) / (m_R2 + 250 - (m_R1 - 250));
            no2.volume = (m_R - (m_R1 - 250)) / 500;
        }
        else if (m_R < m_R2 - 250)
        {
            if (no1.isPlaying)
            {
                no1.Stop();
            }
            if (!no2.isPlaying)
            {
                no2.Play();
            }
            if (no3.isPlaying)
            {
                no3.Stop();
            }
            no2.pitch = 0.71f + 0.89f * (m_R - (m_R1 - 250)) / (m_R2 + 250 - (m_R1 - 250));
            // Full volume, since no crossfade partner plays in this band.
            no2.volume = 1;
        }
        else if (m_R < m_R2 + 250)
        {
            if (no1.isPlaying)
            {
                no1.Stop();
            }
            if (!no2.isPlaying)
            {
                no2.Play();
            }
            if (!no3.isPlaying)
            {
                no3.Play();
            }
            no2.pitch = 0.71f + 0.89f * (m_R - (m_R1 - 250)) / (m_R2 + 250 - (m_R1 - 250));
            no2.volume = (m_R2 + 250 - m_R) / 500;
            // engine3 pitch starts at 0.82 at m_R2-250 and gains 0.48 per (m_R2 - m_R1 + 250)
            // revs; with m_R1 = 3000 and m_R2 = 6000, m_R = 6250 gives 0.82 + 0.48 * 500 / 3250 ≈
            // 0.894.
            no3.pitch = 0.82f + 0.48f * (m_R - (m_R2 - 250)) / (m_R2 - m_R1 + 250);
            no3.volume = (m_R - (m_R2 - 250)) / 500;
        }
        else
        {
            if (no1.isPlaying)
            {
                no1.Stop();
            }
            if (no2.isPlaying)
            {
                no2.Stop();
            }
            if (!no3.isPlaying)
            {
                no3.Play();
            }
            no3.pitch = 0.82f + 0.48f * (m_R - (m_R2 - 250)) / (m_R2 - m_R1 + 250);
            no3.volume = 1;
        }
    }

    /// <summary>
    /// 停止赛车音效
    /// </summary>
    public void StopCarSound()
    {
        if (!isOpenSound)
        {
            return;
        }
        // Stop is called without an isPlaying check; stopping a source that is already stopped has
        // no effect.
        FX_race_engine1.Stop();
        FX_race_engine2.Stop();
        FX_race_engine3.Stop();
    }

  

    /// <summary>
    /// 音乐开关
    /// </summary>
    public void SetMusic(bool value)
    {
        isOpenMusic = value;
        // Saved so that Start restores the choice on the next launch.
        PlayerPrefs.SetInt("IsOpenMusic", value ? 1 : 0);

        // Disabling both tracks is what silences the music when it is turned off, since
        // onEnterScene then returns early.
        ingame.enabled = value;
        outgame.enabled = value;
        // Reapplied after the switch changes, so turning music on starts the right track for the
        // current scene at once.
        onEnterScene(GameManager.Instance.m_currentScene);
    }

    /// <summary>
    /// 音效开关
    /// </summary>
    public void SetPlaySound(bool value)
    {
        // Disabling an AudioSource also stops it if it is playing. FX_UI_button, FX_UI_CarUsed,
        // FX_UI_modeselect and exhaust are not toggled here; they rely only on isOpenSound.
        isOpenSound = value;
        PlayerPrefs.SetInt("IsOpenSound", value ? 1 : 0);

        myCarWait.enabled = value;
        otherCarWait.enabled = value;
        FX_race_startlight1.enabled = value;
        FX_race_startlight2.enabled = value;
        FX_race_engine1.enabled = value;
        FX_race_engine2.enabled = value;
        FX_race_engine3.enabled = value;
        changeG.enabled = value;
        no2_1.enabled = value;
        no2_2.enabled = value;
        FX_race_Crossline.enabled = value;
        FX_UI_Conclusion.enabled = value;
        FX_UI_Upgrade.enabled = value;
        FX_UI_startrace.enabled = value;
        FX_UI_buy.enabled = value;
    }

    /// <summary>
    /// 升级界面进来的音效
    /// </summary>
    public void StopRaceSoundsForConclusion()
    {
        if (!isOpenSound)
        {
            return;
        }
        // Clears every race sound that may still be running, namely the crossline clip and all
        // three engines; FX_UI_Conclusion is not touched here.
        if (FX_race_Crossline.isPlaying)
        {
            FX_race_Crossline.Stop();
        }
        if (FX_race_engine1.isPlaying)
        {
            FX_race_engine1.Stop();
        }
        if (FX_race_engine2.isPlaying)
        {
            FX_race_engine2.Stop();
        }
        if (FX_race_engine3.isPlaying)
        {
            FX_race_engine3.Stop();
        }
    }

}
