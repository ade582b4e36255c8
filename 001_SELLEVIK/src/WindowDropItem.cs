/*
 * Pops up a detail balloon for a quest drop or for a monster's pieces. It shows a monster panel
 * with stars, attributes, tribe, name and skill, plus either a plate panel or a piece widget.
 * Initialize reads the caller's data, places the window and its pointer triangle, sets panel
 * depths and starts _BuildUI. _BuildUI waits a frame, asks LoadIconIfNecessary to download any
 * missing monster images, then calls BuildUI. Monster texture changes wait on IsLoadable, so
 * BuildUI may run twice: once right away and again from the download's success callback. A static
 * flag lets only one download run at a time across instances.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class WindowDropItem : UIWindow
{
    #region Static Fields

    /// <summary>
    /// Values for the "Triangle" entry: 1 puts the pointer above the window and 2 below. Any other
    /// value adds no pointer and leaves the window where it is.
    /// </summary>
    public const int TopTriangle = 1;
    public const int DownTriangle = 2;

    /// <summary>
    /// World X range that TrianglePos is clamped to.
    /// </summary>
    public const float MaxXWorldPosition = 0.43f;
    public const float MinXWorldPosition = -0.43f;
    #endregion

    #region Prefab Fields
    [SerializeField]
    private GameObject PiecePanel;

    [SerializeField]
    private GameObject MonsterPanel;
    [SerializeField]
    private UITexture MonsterIcon;
    [SerializeField]
    private UILabel Description;
    [SerializeField]
    private UILabel MonsterName;
    [SerializeField]
    private UISprite Attribute;
    [SerializeField]
    private UISprite SubAttribute;
    [SerializeField]
    private UITexture m_Tribe;
    [SerializeField]
    private List<GameObject> Stars;
    [SerializeField]
    private UILabel SkillName;
    [SerializeField]
    private UILabel SkillDescription;

    [SerializeField]
    private GameObject OtherPanel;

    [SerializeField]
    private UITexture PlateIcon;
    [SerializeField]
    private UITexture PlateMonsterIcon;
    [SerializeField]
    private UILabel PlateDescription;

    [SerializeField]
    private GameObject TreasureLabelObject;

    [SerializeField]
    private GameObject UTriangle;
    [SerializeField]
    private GameObject DTriangle;
    [SerializeField]
    private GameObject UTSpawnPoint;
    [SerializeField]
    private GameObject DTSpawnPoint;
    [SerializeField]
    private UISprite BoundSprite;
    #endregion
    #region NonPrefab Fields
    private DropItem Item;
    /// <summary>
    /// Static, so it is shared by every instance. While one download is pending, another window
    /// skips its own request.
    /// </summary>
    private static bool IsInLoading = false;
    /// <summary>
    /// Gate for setting monster textures. It is set when no download is needed or after one
    /// succeeds, and stays false if the download fails.
    /// </summary>
    private bool IsLoadable;

    /// <summary>
    /// WMP and WMPR are kept so that a second BuildUI updates the existing widget instead of adding
    /// another one.
    /// </summary>
    private WidgetMonsterPiece WMP;
    private int monsterId;
    private WidgetMonsterPieceR WMPR;

    private int Triangle;
    private float TrianglePos;
    private float WindowPos;
    #endregion

    #region MonoBehaviourMethods

    public void OnMonsterInfo()
    {
        // Does nothing without a monster id (0 or less). Otherwise it opens the information modal
        // with the WindowDropItem flag set.
        if (monsterId <= 0) return;
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("MonsterId", monsterId);
        data.Add("WindowDropItem", true);

		UIManager.ShowModal("ModalMonsterInformation", data);
    }

    #endregion

    #region PublicMethods
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        // Both panels start active, and BuildUI later hides the one the content does not use.
        OtherPanel.SetActive(true);
        MonsterPanel.SetActive(true);

        // どんな表示にするべきか
        if (data != null)
        {
            // A "monsterId" entry puts the window in piece mode (BuildUI checks the same key).
            // That monster's image download starts here, before the frame wait.
            if (data.ContainsKey("monsterId"))
            {
                monsterId = (int)data["monsterId"];
                LoadIconIfNecessary(monsterId);
            }
            else
            {
                monsterId = 0;
            }
            Item = data.ContainsKey("DropItem") ? (DropItem)data["DropItem"] : null;

            // WindowPos is read only along with the triangle keys, so it must be present whenever
            // they are. Without those keys, Triangle stays 0.
            if (data.ContainsKey("Triangle") && data.ContainsKey("TrianglePos"))
            {
                Triangle = (int)data["Triangle"];
                TrianglePos = (float)data["TrianglePos"];
                // For example, 0.6 becomes 0.43 and -0.9 becomes -0.43.
                TrianglePos = Mathf.Clamp(TrianglePos, MinXWorldPosition, MaxXWorldPosition);
                WindowPos = (float)data["WindowPos"];
            }
        }

        if (Triangle == TopTriangle)
        {
            GameObject go = NGUITools.AddChild(this.gameObject, UTriangle);
            // The triangle's X follows the clamped position, and its Y comes from the spawn point.
            Vector3 gop = new Vector3(TrianglePos, UTSpawnPoint.transform.position.y, 0);
            go.transform.position = gop;

            // Moves the window below WindowPos by a third of BoundSprite's height in world units.
            // A height of 300 with a Y scale of 0.002 gives 100 × 0.002 = 0.2.
            transform.position = new Vector3(0, WindowPos - BoundSprite.height / 3 * transform.lossyScale.y, 0);
        }
        else if (Triangle == DownTriangle)
        {
            GameObject go2 = NGUITools.AddChild(this.gameObject, DTriangle);
            Vector3 go2p = new Vector3(TrianglePos, DTSpawnPoint.transform.position.y, 0);
            go2.transform.position = go2p;


            // Mirrors the top case: the window sits above WindowPos by the same amount.
            transform.position = new Vector3(0, WindowPos + BoundSprite.height / 3 * transform.lossyScale.y, 0);
        }

        // Passes increasing offsets 1, 2 and 3 to the monster, plate and piece panels.
        SetPanelDepthByParent(MonsterPanel.GetComponent<UIPanel>(), 1);
        SetPanelDepthByParent(OtherPanel.GetComponent<UIPanel>(), 2);
        SetPanelDepthByParent(PiecePanel.GetComponent<UIPanel>(), 3);

        StartCoroutine(_BuildUI());
    }
    #endregion

    #region PrivateMethods

    private IEnumerator _BuildUI()
    {
        // Loading and building start only after the current frame has finished rendering.
        yield return new WaitForEndOfFrame();
        // ロード管理

        if (Item != null)
        {
            switch (Item.Type)
            {
                case DropItem.DROPTYPE.MONSTER:
                    // A dropped monster needs two images: its final evolution for the monster
                    // panel and itself for the plate.
                    LoadIconIfNecessary(GetEvolutionMonsterID(Item.IconID), Item.IconID);
                    break;
                case DropItem.DROPTYPE.MATERIAL:
                    // A material needs the image of the monster its linked monster evolves into.
                    LoadIconIfNecessary(GetEvolutionMonsterIDByMaterialID(Item.IconID));
                    break;
                case DropItem.DROPTYPE.CHUNK:
                    LoadIconIfNecessary(Item.ChunkData.MonsterId);
                    break;
                case DropItem.DROPTYPE.TREASURE:
                    // monsterId is replaced by the first treasure event entry's monster when that
                    // list exists. Otherwise it keeps the value from Initialize, or 0.
                    if (masterDataManager.Instance.worldQuestData != null && masterDataManager.Instance.worldQuestData.treasureEventInfo != null)
                    {
                        monsterId = masterDataManager.Instance.worldQuestData.treasureEventInfo[0].monsterId;
                    }

                    LoadIconIfNecessary(monsterId);
                    break;
            }
        }
        BuildUI();
    }

    private void LoadIconIfNecessary(params int[] MonsterIDs)
    {
        List<int> needLoadIds = new List<int>();

        foreach (int id in MonsterIDs)
        {
            // D4 zero-pads the id, so id 12 gives "Images/QuestMonster/monster_0012".
            string texPath = "Images/QuestMonster/monster_" + id.ToString("D4");
            if (!AssetManager.IsImageExists(texPath))
                needLoadIds.Add(id);
        }

        // A request is sent only if an image is missing and no download is in flight. Any other
        // case marks icons as loadable straight away.
        if (needLoadIds.Count > 0 && !IsInLoading)
        {
            IsInLoading = true;
            // Replaces the callbacks on the shared DataAgent CBAgent. On success, the UI is
            // rebuilt with textures now allowed.
            DataAgent.Instance.CBAgent.SuccessCB = () =>
            {
                IsInLoading = false;
                IsLoadable = true;
                BuildUI();
            };
            DataAgent.Instance.CBAgent.FailCB = () =>
            {
                // On failure, IsLoadable stays false, so later builds skip monster textures.
                IsInLoading = false;
            };
			APIAccessParameter apiParam = new APIAccessParameter();
            apiParam.m_naMonsterIdsForConsume = needLoadIds.ToArray();
            APIAgent.Instance.Access(
                APIAccessId.ID.MONSTER_ASSETBUNDLE,
                DataAgent.Instance.CBAgent,
                "Success",
                "Fail",
                apiParam);
        }
        else
        {
            IsLoadable = true;
        }
    }

    private void BuildUI()
    {
        // This can run from the download callback after the window is destroyed. Unity's
        // overloaded == makes a destroyed object equal null, so the method stops there.
        if (this == null) return;
        // Piece mode applies whenever "monsterId" was passed. The return at the end skips the Item
        // branch.
        if (m_data.ContainsKey("monsterId"))
        {
            OtherPanel.SetActive(false);
            BuildMonsterPanelByID(monsterId);
            ChangeMonsterPanelMonsterIcon(monsterId);

            string d = UIManager.LocalizeKey("DROPITEM_SUBDESCRIPTION_PIECE", "欠片獲得報酬");
            Description.text = d;
            //ピースのUI
            int piececount = MasterDataAssets.getMonsterChunkCount(monsterId);
            var data = new Dictionary<string, object>();
            data.Add("monsterId", monsterId);
            var sortIdList = new List<int>();
            // Collects sort ids of pieces the user holds at least one of.
            if (masterDataManager.Instance.userMonster.monsterChunkDataList.ContainsKey(monsterId))
            {
                foreach (var chunk in masterDataManager.Instance.userMonster.monsterChunkDataList[monsterId])
                {
                    if (chunk.num > 0)
                    {
                        sortIdList.Add(chunk.sortId);
                    }
                }
            }
            data.Add("sortIdList", sortIdList);


            // On a rebuild the existing widget is updated. On the first build the prefab is named
            // by piece count (6 gives "WidgetMonsterPieceR6"), and with zero pieces no widget is
            // added.
            if (WMPR != null)
            {
                WMPR.UpdateData(data);
            }
            else if (piececount > 0)
            {
                GameObject wmp = UIManager.LoadCommonWidget("WidgetMonsterPieceR" + piececount, data).gameObject;
                NGUITools.AddChildWithoutInstantiate(PiecePanel, wmp);
                UIUtil.RecursiveLayerChange(wmp.transform, UIManager.LayerNoBlur);

                WMPR = wmp.GetComponent<WidgetMonsterPieceR>();
            }
            return;
        }
        if (Item != null)
        {
            switch (Item.Type)
            {
                case DropItem.DROPTYPE.MONSTER:
                    PiecePanel.SetActive(false);
                    // The panel's stats show the dropped monster itself. Only the icon switches to
                    // the final evolution, and only when that differs.
                    BuildMonsterPanelByID(Item.IconID);
                    int newid = GetEvolutionMonsterID(Item.IconID);
                    string d = UIManager.LocalizeKey("DROPITEM_SUBDESCRIPTION_MONSTER", "最終進化後モンスター");

                    // For an already-final monster the icon is not changed, and the description
                    // switches to the no-evolution text.
                    if (Item.IconID != newid)
                    {
                        ChangeMonsterPanelMonsterIcon(GetEvolutionMonsterID(Item.IconID));
					}
                    else
                    {
						d = UIManager.LocalizeKey("DROPITEM_FINAL_MONSTER", "最終進化なし");
					}
					Description.text = d;
					// The plate shows the dropped monster itself.
					ChangePlateIconByMonster(Item.IconID);
                    break;
                case DropItem.DROPTYPE.MATERIAL:
                    PiecePanel.SetActive(false);
                    // Stats and icon show the one-step evolution target from
                    // GetEvolutionMonsterIDByMaterialID.
                    BuildMonsterPanelByID(GetEvolutionMonsterIDByMaterialID(Item.IconID));
                    ChangeMonsterPanelMonsterIcon(GetEvolutionMonsterIDByMaterialID(Item.IconID));

                    string g = UIManager.LocalizeKey("DROPITEM_SUBDESCRIPTION_PLATE", "進化後モンスター");
                    Description.text = g;

                    ChangePlateIconByMaterial(Item.IconID);
                    DropItem.ToogleMaterialRarity(OtherPanel, Item.GetMaterialRarity(), Item.State);
                    break;
                case DropItem.DROPTYPE.CHUNK:
                    OtherPanel.SetActive(false);
                    BuildMonsterPanelByID(Item.ChunkData.MonsterId);
                    ChangeMonsterPanelMonsterIcon(Item.ChunkData.MonsterId);
                    string h = UIManager.LocalizeKey("DROPITEM_SUBDESCRIPTION_PIECE", "欠片獲得報酬");
                    Description.text = h;
                    var data = new Dictionary<string, object>();
                    // Monsters split into six pieces use the Evolution piece type, and all others
                    // use Trans.
                    data.Add("Type", MasterDataAssets.getMonsterChunkCount(Item.ChunkData.MonsterId) == 6 ? WidgetMonsterPiece.PIECETYPE.Evolution : WidgetMonsterPiece.PIECETYPE.Trans);
                    data.Add("Unique", true);
                    // The chunk's SortId picks out which single piece the widget highlights as
                    // unique.
                    data.Add("UniqueID", Item.ChunkData.SortId);
                    data.Add("MonsterID", Item.ChunkData.MonsterId);


                    if (WMP != null)
                    {
                        WMP.UpdateData(data);
                    }
                    else
                    {
                        GameObject wmp = UIManager.LoadCommonWidget("WidgetMonsterPiece", data).gameObject;
                        WMP = wmp.GetComponent<WidgetMonsterPiece>();
                        NGUITools.AddChildWithoutInstantiate(PiecePanel, wmp);
                    }
                    break;
                case DropItem.DROPTYPE.TREASURE:
                    //宝箱報酬
                    PiecePanel.SetActive(false);
                    // monsterId here is the value _BuildUI took from treasure master data.
                    BuildMonsterPanelByID(monsterId);//宝箱を開封した時に出てくるNPCのモンスターID
                    ChangeMonsterPanelMonsterIcon(monsterId);//宝箱を開封した時に出てくるNPCのモンスターのアイコンを取得して貼り付ける

                    string e = UIManager.LocalizeKey("DROPITEM_SUBDESCRIPTION_TREASURE", "アイテム集めると獲得報酬");
                    Description.text = e;
                    TreasureEventInfo.SetEventItemTexture(Item.IconID, PlateIcon);
                    break;
            }
        }
    }

    private void BuildMonsterPanelByID(int MonsterID)
    {
        // Expects master data to exist for the id, since its fields are read without a check.
        monsterMasterData d = masterDataManager.Instance.getMonsterMasterData(MonsterID);
        int rar = d.Rare;
        int att = d.Attribute;
        int attSub = d.AttributeSub;
        int tribe = d.Tribe;
        string name = d.MonsterName;

        MonsterManager.SetAttributeSprite(att, Attribute,
            attSub, SubAttribute);
        // Activates the first Rare stars: Rare 3 with five star objects turns on stars 0 to 2 and
        // turns off 3 and 4.
        for (int i = 0; i < Stars.Count; ++i)
        {
            Stars[i].SetActive(i < rar);
        }
        MonsterManager.SetTribeTexture(tribe, m_Tribe);

        MonsterName.text = name;

        actionSkillMasterData skilld = masterDataManager.Instance.getActionSkillMasterData(d.ActionSkillId);
        SkillName.text = skilld.SkillName;
        SkillDescription.text = skilld.SkillDescription;
    }

    private void ChangeMonsterPanelMonsterIcon(int MonsterID)
    {
        // Skipped until IsLoadable is set, and the success-callback rebuild applies it later.
        if (IsLoadable)
            MonsterManager.SetMonsterTexture(MonsterID, this.MonsterIcon);
    }

    private void ChangePlateIconByMonster(int MonsterID)
    {
        if (IsLoadable)
            MonsterManager.SetMonsterTexture(MonsterID, this.PlateMonsterIcon);
    }

    private void ChangePlateIconByMaterial(int MaterialID)
    {
        // Not gated by IsLoadable, unlike the monster textures.
        MonsterManager.SetEvolutionMaterialIconTexture(MaterialID, PlateIcon);
    }

    /// <summary>
    /// Follows EvolutionAfterID to the end of the chain. For 10 → 11 → 12, where 12 has
    /// EvolutionAfterID 0, it returns 12. A monster that never evolves returns itself. The loop
    /// relies on every chain ending in 0.
    /// </summary>
    private int GetEvolutionMonsterID(int MonsterID)
    {
        int id = 0;
        monsterMasterData monsterdata = masterDataManager.Instance.getMonsterMasterData(MonsterID);
        while (monsterdata.EvolutionAfterID != 0)
        {
            id = monsterdata.EvolutionAfterID;
            monsterdata = masterDataManager.Instance.getMonsterMasterData(id);
        }

        if (id == 0)
        {
            id = MonsterID;
        }

        return id;
    }

    /// <summary>
    /// Takes one step only: it returns the EvolutionAfterID of the monster linked to the material,
    /// or 0 when there is no such monster.
    /// </summary>
    public int GetEvolutionMonsterIDByMaterialID(int MaterialID)
    {
        int id = 0;
        monsterMasterData monsterdata = masterDataManager.Instance.getMaterialMonsterMasterData(MaterialID);
        if (monsterdata != null)
        {
            id = monsterdata.EvolutionAfterID;
        }

        return id;
    }

    #endregion
}
