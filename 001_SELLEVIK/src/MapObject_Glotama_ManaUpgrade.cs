/*
 * Runs the map's mana upgrade point, a required action whose particle effects follow path
 * progress. Below the unlock value it plays the locked effect; a refresh replays it while locked.
 * Reaching the exact unlock value from a locked state swaps to the appear effect and advances the
 * path; higher values only stop the locked effect. The movement and effects callbacks play the hit
 * sound and advance the path.
 */
using UnityEngine;

/// <summary>
/// マナ解放演出
/// </summary>
public class MapObject_Glotama_ManaUpgrade : MapObjectRequiredAction
{
    private SpriteRenderer m_sprite;
    private GameObject m_appearObject;
    private GameObject m_lockedObject;
    private TutorialOverlayManager TOM;
    private GameObject Cursor;
    private WorldMap m_map;
    private Vector3 goToPos;
    /// <summary>
    /// Starts false, so an object first seen at the unlock value plays no appear effect and doesn't
    /// advance the path.
    /// </summary>
    private bool m_isLocked = false;

    private WindowIndicator Indicator;

    private enum TutorialMTStates
    {
        NONE = 0,
        WAITING_FLASH_ANIMATION,
        FINISHED
    }


    public MapObject_Glotama_ManaUpgrade(string[] data, WorldMap world)
        : base(data, world)
    {
        m_Type = MapObject.MapObjectType.REQUIRED_ACTION;
    }

    /// <summary>
    /// ゲームオブジェクトを生成する
    /// </summary>
    public override GameObject CreateGameObject()
    {
        GameObject mapObjectAction = base.CreateGameObject();

        m_appearObject = mapObjectAction.transform.FindChild("AppearEffect").gameObject;
        m_lockedObject = mapObjectAction.transform.FindChild("LockedEffect").gameObject;
        m_world.AddObjectToRefreshList(this);

        return mapObjectAction;
    }

    /// <summary>
    /// イベント状態を更新する
    /// </summary>
    public override void Refresh()
    {
        if (m_isLocked)
        {
            m_lockedObject.GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// 移動が終了した
    /// </summary>
    public void OnMovementFinished()
    {
        GameSoundManager.Instance.stopAllSE();
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MAP_MANA_HIT);
    }

    /// <summary>
    /// エフェクトが終了した
    /// </summary>
    public void OnEffectsFinished()
    {
        // Turns off map object control before advancing the path.
        m_world.SetMapObjectControl(false);

        if (APIAgent.Instance != null)
        {
            bool Progress = DataAgent.Instance.SubTutorialFlag[DataAgent.SubStep.Fountain];
        }

        m_world.AdvancePathProgress(GetPath(), false, true);
    }

    /// <summary>
    /// 進捗変化
    /// </summary>
    public override bool OnProgressionChange(int progress)
    {
        if (m_world == null)
        {
            return false;
        }

        // 親クラスの処理を実行
        bool processAdvance = base.OnProgressionChange(progress);

        if (progress < GetUnlockProgress())
        {
            m_isLocked = true;
            m_lockedObject.GetComponent<ParticleSystem>().Play();
        }
        else if (progress == GetUnlockProgress())
        {
            // Only a move from locked to unlocked plays the appear effect and advances the path; a
            // repeat call at the same value does neither.
            if (m_isLocked)
            {
                m_lockedObject.GetComponent<ParticleSystem>().Stop();
                m_appearObject.GetComponent<ParticleSystem>().Play();
                m_world.AdvancePathProgress(GetPath(), false, true);
            }

            m_isLocked = false;
        }
        else if (progress > GetUnlockProgress())
        {
            m_lockedObject.GetComponent<ParticleSystem>().Stop();
            m_isLocked = false;
        }

        return processAdvance;
    }

    /// <summary>
    /// オブジェクトを更新する
    /// </summary>
    public override void UpdateObject()
    {
        base.UpdateObject();
    }
}
