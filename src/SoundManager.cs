/*
 * Plays music and sound effects through two AudioSources: audioBGM for music, and audioSE for
 * one-shot effects, looped effect clips and effect fades. The fade coroutines are run by the
 * caller with StartCoroutine; FadeSE steps with scaled time, while FadeBGM, FadeVolume and
 * FadeInBGM use unscaled time and keep running when Time.timeScale is 0. FadeSE, FadeOutChangeBGM
 * and FadeInBGM all end with volume at 1, so a later clip starts at full volume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    //BGM
    public AudioSource audioBGM;
    public AudioClip BGM_title;
    public AudioClip BGM_bubble;

    //SE
    public AudioSource audioSE;

    //UI
    public AudioClip[] SE_Choice;
    public AudioClip SE_Get;
    public AudioClip SE_SearchOn;
    public AudioClip SE_SearchOff;
    public AudioClip SE_Touch;

    //Action
    public AudioClip SE_Switch; //天井のスイッチ	
    public AudioClip SE_Light;  //蛍光灯 
    public AudioClip SE_OpenCapsule; //黒板消し //カプセル
    public AudioClip SE_OpenKey; //机引き出し
    public AudioClip SE_Push; // 照明
    public AudioClip SE_Schoolbell; //チャイム
    public AudioClip SE_Dial; //金庫ダイヤル
    public AudioClip SE_DialBtn; //金庫ボタン
    public AudioClip SE_DialOpen; //開閉音
    public AudioClip SE_GachaCoin; //コイン投入
    public AudioClip SE_GachaRotate; //ガチャ回転 長
    public AudioClip SE_GachaRotateShort; //ガチャ回転 短
    public AudioClip SE_GachaDrop; //カプセル 出る瞬間
    public AudioClip SE_Locker; //非常口
    public AudioClip SE_Screw; //ビス外し
    public AudioClip SE_Chork; //チョーク拾う
    public AudioClip SE_Paper; //紙
    public AudioClip SE_Key; //机引き出し
    public AudioClip SE_Suisou; //箒取る
    public AudioClip SE_Chair; //椅子
    public AudioClip SE_Kyotaku; //距離がある場所
    public AudioClip SE_Figure; //フィギュアを拾う
    public AudioClip SE_Ballpen; //金庫開錠
    public AudioClip SE_Projector; //プロジェクターON
    public AudioClip SE_Clockdown; //時計OPEN
    public AudioClip SE_Click; //クリック音
    public AudioClip SE_Cardkey; //カードキー
    public AudioClip SE_OpenLocker; //スポット落下する音
    //Flick
    public AudioClip SE_1Water; //水中への突入
    public AudioClip SE_Water; //水中のダイバー
    public AudioClip SE_Dive; //水中攻略
    public AudioClip SE_Pi; //天井のスイッチ
    public AudioClip SE_Stone; //石
    public AudioClip SE_Goal; //穴に入る
    public AudioClip SE_Sea; //海

    //DeskZone
    public AudioClip SE_Flip;

    #region シーンBGM出力 [PlayBGM(AudioClip _clip)]
    /// <summary>
    /// Assigning the clip and calling Play restarts the music from the beginning, even when the
    /// same clip is already playing.
    /// </summary>
    public void PlayBGM(AudioClip _clip)
    {
        audioBGM.clip = _clip;
        audioBGM.Play();
    }
    #endregion

    #region シーンSE出力 [PlaySE(AudioClip _clip)]
    public void PlaySE(AudioClip _clip)
    {
        // Every effect played while the Main scene is active sets TouchManager.noTouchSE,
        // including effects not started by a touch.
        if (SceneManager.GetActiveScene().name == "Main")
        {
            //Do処理時、TouchManagerのnoTouchSE変数があるためここに記述することは出来ない
            SingletonMonoBehaviour<TouchManager>.Instance.noTouchSE = true;
        }
        // PlayOneShot leaves audioSE.clip untouched, so a clip set by PlayStopSE keeps its place
        // while one-shots overlap it.
        audioSE.PlayOneShot(_clip);
    }
    //ループメソッドなど
    public void PlayStopSE(AudioClip _clip, bool _play)
    {
        // Looped and one-shot effects share audioSE; passing true replaces whatever clip an
        // earlier call assigned, and false stops audioSE and clears its clip.
        if (_play)
        {
            audioSE.clip = _clip;
            audioSE.Play();
        }
        else
        {
            audioSE.Stop();
            audioSE.clip = null;
        }
    }
    #endregion

    #region フェードアウト音
    public IEnumerator FadeSE(float _fadeTime)
    {
        // Volume falls linearly from 1 to 0 whatever it was before, so a 2 s fade gives 0.5 after
        // 1 s; scaled deltaTime halts the fade while timeScale is 0.
        float timer = _fadeTime;
        while (timer >= 0f)
        {
            timer -= Time.deltaTime;
            audioSE.volume = timer / _fadeTime;

            if (timer < 0f)
            {
                audioSE.Stop();
                // Volume goes back to 1 after the stop so the next effect is not silent.
                audioSE.volume = 1;
                yield break;
            }
            yield return null;
        }
    }
    #endregion

    #region BGMStop
    public void StopBGM()
    {
        if (audioBGM.isPlaying)
        {
            audioBGM.Stop();
        }
    }
    #endregion

    #region BGMPause
    public void PauseBGM(bool _isPause)
    {
        if (_isPause)
        {
            audioBGM.Pause();
        }
        else
        {
            audioBGM.Play();
        }
    }
    #endregion

    /// <summary>
    /// Lowers the volume by 0.3 per second, so a fade from 1 takes about 3.3 s; the next clip then
    /// starts at full volume, at once when the volume is already 0.
    /// </summary>
    public IEnumerator FadeOutChangeBGM(AudioClip nextClip)
    {
        while (audioBGM.volume >= 0f)
        {
            audioBGM.volume -= Time.deltaTime * 0.3f;
            if (audioBGM.volume <= 0f)
            {
                audioBGM.Stop();
                audioBGM.volume = 1f;
                PlayBGM(nextClip);
                yield break;
            }
            yield return null;
        }
    }

    public IEnumerator FadeBGM(AudioSource _audioSource,float _fromVol,float _toVol ,float _time)
    {
        var time = 0f;
        while (time <= _time)
        {
            // time/_time runs from 0 toward 1 in unscaled seconds; fading from 1 to 0.2 over 2 s
            // gives a volume of 0.6 after 1 s.
            _audioSource.volume = Mathf.Lerp(_fromVol, _toVol, time/_time);
            time += Time.unscaledDeltaTime;
            yield return null;
        }
        _audioSource.volume = _toVol;
    }

    /// <summary>
    /// Like FadeBGM, the last line snaps to the exact target the loop may stop short of.
    /// </summary>
    public IEnumerator FadeVolume(float _time ,float _to)
    {
        // Starting from the current volume lets this take over from a fade that was left partway
        // through.
        var startVol = audioBGM.volume;
        var time = 0f;
        while (time <= _time)
        {
            audioBGM.volume = Mathf.Lerp(startVol, _to, time / _time);
            time += Time.unscaledDeltaTime;
            yield return null;
        }
        audioBGM.volume = _to;
    }

    public IEnumerator FadeInBGM(AudioClip nextClip, float _time)
    {
        // Volume is zeroed before Play so the new clip never starts out at the previous volume.
        audioBGM.volume = 0f;
        audioBGM.clip = nextClip;
        audioBGM.Play();
        var time = 0f;
        while (time <= _time)
        {
            audioBGM.volume = Mathf.Lerp(0f, 1f, time / _time);
            time += Time.unscaledDeltaTime;
            yield return null;
        }
        audioBGM.volume = 1f;
    }


}
