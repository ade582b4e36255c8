/*
 * Plays the championship title animation and clears its display afterwards. Initialize loads the
 * logo, and PlayAnim starts the Animator with a round type. EndAnim resets the trigger,
 * deactivates and strips the textures from both players' monster and crown slots and from the
 * collaboration texture, then hides the window. The SE_ methods play sound effects at adjusted
 * pitch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// チャンピオンシップタイトル
/// </summary>
public class ModalChampionshipTitle : UIWindow {
    /// <summary>
    /// An Animator driven by a ShowTitle trigger and a RoundType integer parameter.
    /// </summary>
    [SerializeField]
    private Animator anim;
    [SerializeField]
    public GameObject logo;

    [SerializeField]
    public GameObject leagueTermDescription;
    [SerializeField]
    public GameObject userInfoRankNum;
    [SerializeField]
    public GameObject userInfoTerm;
    [SerializeField]
    public GameObject userInfoTermTitle;

    [SerializeField]
    public GameObject collaboMonsterTexture;

    [SerializeField]
    public GameObject user1UserName;
    [SerializeField]
    public GameObject user1WinNumber;
    [SerializeField]
    public GameObject user1WeeklyPts;
    [SerializeField]
    public GameObject user1CrownSprite;
    [SerializeField]
    public GameObject user1CrownMonsterTexture;
    [SerializeField]
    public GameObject user1CrownLabel;
    [SerializeField]
    public UISprite user1FrameSprite;
    /// <summary>
    /// Four monster slots per player. EndAnim expects every entry to be assigned and to carry a
    /// UITexture.
    /// </summary>
    [SerializeField]
    public GameObject[] user1Monsters = new GameObject[4];

    [SerializeField]
    public GameObject user2UserName;
    [SerializeField]
    public GameObject user2WinNumber;
    [SerializeField]
    public GameObject user2WeeklyPts;
    [SerializeField]
    public GameObject user2CrownSprite;
    [SerializeField]
    public GameObject user2CrownMonsterTexture;
    [SerializeField]
    public GameObject user2CrownLabel;
    [SerializeField]
    public UISprite user2FrameSprite;
    [SerializeField]
    public GameObject[] user2Monsters = new GameObject[4];

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
        base.Initialize(data, cb);
        
        ChampionshipUtil.LoadLogo(logo);
    }

    public void PlayAnim(int _type) {
        // Both parameters are set together before the Animator next updates, so the round type is
        // in place when the trigger is evaluated.
        anim.SetTrigger("ShowTitle");
        anim.SetInteger("RoundType", _type);
    }

    public void EndAnim() {
        // Resetting the trigger stops a leftover ShowTitle from starting the animation again the
        // next time the title is shown.
        anim.ResetTrigger("ShowTitle");
        for (int i = 0; i < user1Monsters.Length; i++) {
            user1Monsters[i].SetActive(false);
            // Clearing the texture and material drops their references, so the next showing starts
            // with empty slots.
            user1Monsters[i].GetComponent<UITexture>().mainTexture = null;
            user1Monsters[i].GetComponent<UITexture>().material = null;
        }
        // The crown sprite loses its atlas, and the crown monster texture is cleared the same way
        // as the slots.
        user1CrownSprite.GetComponent<UISprite>().atlas = null;
        user1CrownMonsterTexture.GetComponent<UITexture>().mainTexture = null;
        user1CrownMonsterTexture.GetComponent<UITexture>().material = null;

        for (int i = 0; i < user2Monsters.Length; i++) {
            user2Monsters[i].SetActive(false);
            user2Monsters[i].GetComponent<UITexture>().mainTexture = null;
            user2Monsters[i].GetComponent<UITexture>().material = null;
        }
        user2CrownSprite.GetComponent<UISprite>().atlas = null;
        user2CrownMonsterTexture.GetComponent<UITexture>().mainTexture = null;
        user2CrownMonsterTexture.GetComponent<UITexture>().material = null;

        collaboMonsterTexture.SetActive(false);
        collaboMonsterTexture.GetComponent<UITexture>().mainTexture = null;
        collaboMonsterTexture.GetComponent<UITexture>().material = null;

        // Hide runs only after every slot has been cleared.
        Hide();
    }

    private void SE_PlayerClash() {
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ENCOUNT_BOSS);
    }

    private void SE_Sparks() {
        // Played with true as its second argument, and its channel is pitched down to 0.75.
        var channel = GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_AROUSAL_TREMBLE, true);
        GameSoundManager.Instance.SetChannelPitch(channel, 0.75f);
    }

    private void SE_MoveMonster() {
        // Loop sounds are stopped before this effect starts, and the new effect plays at pitch
        // 2.0.
        GameSoundManager.Instance.stopLoopSe();
        var channel = GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_SOUL_CHANGE, false, true);
        GameSoundManager.Instance.SetChannelPitch(channel, 2.0f);
    }
    
}
