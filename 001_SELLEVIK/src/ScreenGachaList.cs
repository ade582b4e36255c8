/*
 * Opens the gacha monster list for one level. It shows a spinner and fetches the list through
 * APIAgent only if gachaData does not already hold it for that level. It then waits for the
 * window's animation before adding the list view. Success ends in cb_ListOK and failure in
 * cb_ListFAIL, and every path closes the spinner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenGachaList : UIWindow
{
    [SerializeField]
    private GameObject goListViewObject;

    private int selectLevel = 1;

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        if (m_data != null)
        {
            // Without data the level stays 1; with data, the key selectLevel must hold an int.
            selectLevel = (int)m_data["selectLevel"];
        }

        //ローディング
        UIManager.ShowOverlay("Spinner");

        //一度だけ送信する
        if (masterDataManager.Instance.gachaData.gachaMonsterList.ContainsKey(selectLevel))
        {
            Wait();
        }
        else
        {
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
            // Wait and cb_ListFAIL are passed by name as the success and failure callbacks.
            APIAgent.Instance.Access(APIAccessId.ID.GACHA_GET_MONSTER_LIST, this, "Wait", "cb_ListFAIL", null, false);
        }


    }

    public override void OnFinal()
    {
        //召喚モンスターの解放
        MonsterManager.Instance.ReleaseMonsterIconCache();
        MonsterManager.Instance.ReleaseAbilityIconCache();
        MonsterManager.Instance.ReleaseSkillIconCache();

        base.OnFinal();
    }

    /// <summary>
    /// Called directly or after the API reply; if the list for the level is still missing, it only
    /// closes the spinner.
    /// </summary>
    private void Wait()
    {
        if (masterDataManager.Instance.gachaData.gachaMonsterList.ContainsKey(selectLevel) == true)
        {
            StartCoroutine( WaitForAnimation() );
        }
        else
        {
            UIManager.CloseOverlay("Spinner");
        }
    }

    private IEnumerator WaitForAnimation()
    {
        //オブジェクトの初期化だけ待つ
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Waits until IsAnimationPlaying turns false before building the list.
        while ( IsAnimationPlaying() == true )
        {
            yield return new WaitForEndOfFrame();
        }

        cb_ListOK();
    }

    private void cb_ListOK()
    {
        GameObject listObj = NGUITools.AddChild(gameObject, goListViewObject);
        DrumRollViewGachaList drlist = listObj.GetComponent<DrumRollViewGachaList>();
        // The list view reads its level from drlist.level, which must be set before it builds.
        drlist.level = selectLevel;

        // UIパネルのDepth制御
        SetPanelDepthByParent(drlist.Panel, 1); // スクロールビューを親に持つため+1

        UIManager.CloseOverlay("Spinner");
    }
    private void cb_ListFAIL()
    {
        UIManager.CloseOverlay("Spinner");

        Hide();
    }

    public override void Hide()
    {
        //ローディング終了
        UIManager.CloseOverlay("Spinner");

        base.Hide();
    }


}
