/*
 * Shows a monster piece reward. Initialize reads the required ChunkId, and SetMonsterData fills a
 * piece widget, the prize name, and the monster's image, stats, rarity and skill from master data.
 * A missing image is fetched through APIAgent, which is given Success and Fail by name. Success
 * then sets the texture for the monster id stored in loadimageMonsterId.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mission details use only for monster piece widget
/// </summary>
public class WidgetMissionDetailMonsterPiece : UICommonWidget
{
    [SerializeField]
    private GameObject pieceWidgetObj;

    [SerializeField]
    private UILabel prizeNameLabel;

    [SerializeField]
    private UITexture monsterImage;

    [SerializeField]
    private UILabel monsterName;

    [SerializeField]
    private UILabel monsterHp;

    [SerializeField]
    private UILabel monsterAtk;

    [SerializeField]
    private UISprite skillIcon;

    [SerializeField]
    private UILabel skillIconText;

    [SerializeField]
    private UILabel skillName;

    [SerializeField]
    private UILabel skillDesc;

    [SerializeField]
    private GameObject[] rarityStars;

    /// <summary>
    /// Set just before the request, so Success knows which monster's texture to apply.
    /// </summary>
    private int loadimageMonsterId;

    /// <summary>
    /// Data : ChunkId
    /// </summary>
    /// <param name="data"></param>
    /// <param name="cb"></param>
    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        UIUtil.LocalizeObject(gameObject);

        // ChunkId is required; a missing key throws from the indexer.
        int chunkId = (int)data["ChunkId"];

        // Set data
        SetMonsterData(chunkId);

    }

    private void SetMonsterData(int chunkId)
    {
        MonsterChunkTable.MonsterChunkData chunkData = MasterDataAssets.GetMonsterChunkRecord(chunkId);
        // An unknown chunk id leaves every label and image untouched.
        if (chunkData != null)
        {
            WidgetMonsterPiece pieceWidget = pieceWidgetObj.GetComponent<WidgetMonsterPiece>();

            Dictionary<string, object> arg = new Dictionary<string, object>();
            // Any chunk count other than 6, such as 4, maps to type 1.
            arg.Add("Type", (WidgetMonsterPiece.PIECETYPE)(MasterDataAssets.getMonsterChunkCount(chunkData.MonsterId) == 6 ? 0 : 1));  // 0が通常の計6個、1が進化用の計4個
            arg.Add("Unique", true);
            arg.Add("UniqueID", chunkData.SortId);
            arg.Add("MonsterID", chunkData.MonsterId);
            // The argument dictionary is built even when the object has no WidgetMonsterPiece
            // component; in that case the piece widget is simply not updated.
            if (pieceWidget != null)
            {
                pieceWidget.UpdateData(arg, null);
            }
            prizeNameLabel.text = chunkData.Name;

            // Get monster
            monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData(chunkData.MonsterId);
            // The image, name and stats are set only when the chunk's monster has master data,
            // while the prize name above is set regardless.
            if (monsterData != null)
            {
                // Load and set monster image.
                LoadMonsterImage(monsterData.MonsterId);

                monsterName.text = monsterData.MonsterName;

                monsterHp.text = MonsterManager.GetMonsterMaxHp(monsterData.MonsterId).ToString();
                monsterAtk.text = MonsterManager.GetMonsterMaxAtk(monsterData.MonsterId).ToString();


                // Set star rarity.
                for (int i = 0; i < rarityStars.Length; i++)
                {
                    // Stars with an index below Rare are shown; for example, Rare 4 turns on
                    // indices 0 to 3.
                    rarityStars[i].SetActive(i < monsterData.Rare);
                }

                // Get action skill
                actionSkillMasterData actionSkillData = masterDataManager.Instance.getActionSkillMasterData(monsterData.ActionSkillId);
                MonsterManager.SetSkillIconTexture(actionSkillData.SkillID, this.skillIcon, this.skillIconText);
                // set skill
                this.skillName.text = actionSkillData.SkillName;
                this.skillDesc.text = actionSkillData.SkillDescription;
            }
        }
    }

    /// <summary>
    /// Load monster downloable texture to specified texture.
    /// </summary>
    /// <param name="monsterId"></param>
    private void LoadMonsterImage(int monsterId)
    {
        // Id 25 checks Images/QuestMonster/monster_0025. If that image is present, the texture is
        // set at once and no request is made.
        string downloadableKey = "Images/QuestMonster/monster_" + monsterId.ToString("D4");
        if (AssetManager.IsImageExists(downloadableKey))
        {
            MonsterManager.SetMonsterTexture(monsterId, monsterImage);
        }
        else
        {
            // To serial call with 2 difference path.
            this.loadimageMonsterId = monsterId;
            // On a miss, a request for this single id is built. Success and Fail are named only by
            // string, so the compiler does not link them to this call.
            List<int> naMonterIds = new List<int>();
            naMonterIds.Add(monsterId);
            APIAccessParameter accessParameter = new APIAccessParameter();
            accessParameter.m_naMonsterIdsForConsume = naMonterIds.ToArray();    // Convert all skill related to this monster.

            // To access assetbundle API.
            APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "Success", "Fail", accessParameter);
        }
    }

    private void Success()
    {
        // Uses the id stored before the request rather than a parameter.
        MonsterManager.SetMonsterTexture(loadimageMonsterId, monsterImage);
    }

    /// <summary>
    /// A failed request leaves monsterImage as it was.
    /// </summary>
    private void Fail()
    {

    }
}
