/*
 * Shows one monster's album page and lets the player flick between neighbouring entries of the
 * user's album list. Initialize takes a UIMonsterData, records its id and the ids of the entries
 * before and after it. ShowUI then fills the name, number, attribute, species, rarity stars,
 * rarity background and a skill widget from master data. A flick slides two helper textures across
 * with iTween while cross-fading their alpha. When the slide finishes, the completion handler
 * moves monsterId to the neighbour, recomputes both neighbour ids and calls ShowUI again, so
 * monsterId and the two neighbour ids are the state every step shares.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModalMonsterAlbumInformation : UIWindow
{
    /// <summary>
    /// Only read in Initialize; after a swipe monsterId moves on while this still holds the monster
    /// the window was opened with.
    /// </summary>
    private UIMonsterData monster;
    private int monsterId;

    [SerializeField]
    private UILabel comMonsterName;

    [SerializeField]
    private UILabel comMonsterIndex;

    [SerializeField]
    private UISprite comAttribute;

    [SerializeField]
    private UISprite comSpecies;

    [SerializeField]
    private UISprite[] comRarityStars;

    [SerializeField]
    private Transform starsStack;

    [SerializeField]
    private UIGrid starsGrid;

    [SerializeField]
    private UITexture comMonsterTexture;

    [SerializeField]
    private GameObject[] goRarityBG;

    /// <summary>
    /// Album neighbours of monsterId as returned by getNextAlbumMonsterID; 0 means there is no
    /// neighbour in that direction and makes the matching swipe do nothing.
    /// </summary>
    private int nextLargerMonsterId;
    private int nextSmallerMonsterId;
    /// <summary>
    /// Left and right slide layers used only while a swipe animates; ShowUI hides them again once
    /// the new page is drawn.
    /// </summary>
    private GameObject swipeRightObj;
    private GameObject swipeLeftObj;
    private UITexture swipeRightTex;
    private UITexture swipeLeftTex;

    /// <summary>
    /// Resting y of the main texture, reused so the slide layers move only along x at the same
    /// height.
    /// </summary>
    private float animationYPos;
    WidgetSkillComponent comSkillWidget;

    void Awake()
    {
        animationYPos = comMonsterTexture.transform.localPosition.y;
        
        // The hierarchy paths are fixed; if a child is renamed, FindChild returns null and the
        // gameObject access throws.
        swipeRightObj = transform.FindChild("wrap/MonsterImage/RightMonster").gameObject;
        swipeLeftObj = transform.FindChild("wrap/MonsterImage/LeftMonster").gameObject;
        swipeRightTex = swipeRightObj.GetComponent<UITexture>();
        swipeLeftTex = swipeLeftObj.GetComponent<UITexture>();
        // Registers SwipeLeft and SwipeRight as the flick handlers for the collider under
        // wrap/TouchArea.
        GestureManager.Instance.SetFlickInfo(
             transform.FindChild("wrap/TouchArea").GetComponent<BoxCollider>(),
             new System.Action(SwipeLeft), new System.Action(SwipeRight), true
        );
    }

  

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        // Expects the key UIMonsterData to hold a UIMonsterData; the as cast yields null for any
        // other type, and the next line then throws.
        monster = data["UIMonsterData"] as UIMonsterData;
        this.monsterId = monster.data.MonsterId;
        // Neighbours are looked up before ShowUI, so a flick right after opening already knows
        // where it can go.
        this.nextLargerMonsterId = getNextAlbumMonsterID(true, monster.data.MonsterId);
        this.nextSmallerMonsterId = getNextAlbumMonsterID(false, monster.data.MonsterId);
        this.ShowUI();

        // The main texture is loaded here rather than in ShowUI because each swipe handler loads
        // it itself before its ShowUI call.
        MonsterManager.SetMonsterTexture(monsterId, comMonsterTexture);
    }

    /// <summary>
    /// Redraws every field from master data for monsterId; it runs on open and after each finished
    /// swipe, so it must undo whatever a swipe changed.
    /// </summary>
    void ShowUI()
    {
        monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(monsterId);
        // Slide layers left visible by a swipe animation are hidden here, and the main texture is
        // shown again further down.
        swipeLeftObj.SetActive(false);
        swipeRightObj.SetActive(false);

        comMonsterName.text = master.MonsterName;
        comMonsterIndex.text = "No." + master.MonsterId;
        comAttribute.spriteName = "MonsterAttribute_" + master.Attribute;
        comSpecies.spriteName = "MonsterSpecies_" + master.Tribe;

        // Follows the EvolutionAfterID chain to its last form, where 0 ends it; for a chain 10 to
        // 11 to 12 then 0, max_index ends as 12.
        int max_index = master.MonsterId;
        int next_evo_id = master.EvolutionAfterID;
        while(next_evo_id != 0)
        {
            monsterMasterData next_evo = masterDataManager.Instance.getMonsterMasterData(next_evo_id);
            max_index = next_evo_id;
            next_evo_id = next_evo.EvolutionAfterID;
        }

        //Set the amount of stars shown by the max possible evolution forms' rarity
        int max_rarity = masterDataManager.Instance.getMonsterMasterData(max_index).Rare;

        // Seven star slots: filled up to the current rarity, background stars up to the final
        // form's rarity, and the rest hidden. With Rare 3 and max_rarity 5, slots 0 to 2 are
        // filled, 3 and 4 are background and 5 and 6 are hidden; comRarityStars and goRarityBG
        // need at least seven entries.
        for (int i = 0; i < 7; i++)
        {
            if (i < master.Rare)
            {
                comRarityStars[i].transform.parent = starsGrid.transform;
                comRarityStars[i].gameObject.SetActive(true);
                comRarityStars[i].spriteName = "Enhance_MonstarStatus_star";
            }
            else if (i < max_rarity)
            {
                comRarityStars[i].transform.parent = starsGrid.transform;
                comRarityStars[i].gameObject.SetActive(true);
                comRarityStars[i].spriteName = "Enhance_MonstarStatus_star_bg";
            }
            else
            {
                // Hidden stars are reparented out of starsGrid, so the grid lays out only the
                // stars kept as its children.
                comRarityStars[i].transform.parent = starsStack;
                comRarityStars[i].gameObject.SetActive(false);
            }

            //set the rarity bg to current rarity-1

            if(i == master.Rare - 1)
            {
                goRarityBG[i].SetActive(true);
            }
            else
            {
                goRarityBG[i].SetActive(false);
            }

        }
        starsGrid.Reposition();

        for (int i = 0; i < 7; i++)
        {
            goRarityBG[i].SetActive(false);
        }
        // Rare must be between 1 and 7 here, or the index falls outside goRarityBG; Rare 1 lights
        // index 0.
        goRarityBG[master.Rare - 1].SetActive(true);

        
        comMonsterTexture.gameObject.SetActive(true);

        //Create new monster widget, or update the existing one
        Dictionary<string, object> dict = new Dictionary<string, object>();
        // The widget gets a userMonsterData built from the id alone, with UserMonsterId 0, plus
        // TurnOffAnimation.
        userMonsterData widgetUserMonster = new userMonsterData();
        widgetUserMonster.MonsterId = monsterId;
        widgetUserMonster.UserMonsterId = 0;
        dict.Add("monster:userMonsterData", widgetUserMonster);
        dict.Add("TurnOffAnimation", true);

        // The widget is created once and parented to this window; later pages reuse it through
        // UpdateData, so hiding NewAbility and the -100 offset happen only on creation.
        if (comSkillWidget == null)
        {
            comSkillWidget = (WidgetSkillComponent)UIManager.LoadCommonWidget("WidgetSkillComponent", dict, transform);
            transform.FindChild("WidgetSkillComponent/wrap/NewAbility").gameObject.SetActive(false);
            transform.FindChild("WidgetSkillComponent").gameObject.transform.localPosition = new Vector3(0, -100, 0);
        }
        else
        {
            comSkillWidget.UpdateData(dict);
        }
    }

    /// <summary>
    /// Steps to the previous album entry: the left layer shows that entry and slides from -200 to
    /// 0, while the right layer shows the current monster and slides from 0 to 100, both over 0.2
    /// s.
    /// </summary>
    void SwipeRight()
    {
        //Can't swipe right past the limit!
        if (nextSmallerMonsterId != 0)
        {
            MonsterManager.SetMonsterTexture(nextSmallerMonsterId, swipeLeftTex);
            MonsterManager.SetMonsterTexture(monsterId, swipeRightTex);
            // The main texture stays hidden during the slide but is already loaded with the
            // destination image, so ShowUI can show it as soon as the slide ends.
            comMonsterTexture.gameObject.SetActive(false);
            swipeLeftObj.SetActive(true);
            swipeRightObj.SetActive(true);
            swipeLeftObj.transform.localPosition = new Vector3(-200, animationYPos, 0);
            swipeRightObj.transform.localPosition = new Vector3(0, animationYPos, 0);
            MonsterManager.SetMonsterTexture(nextSmallerMonsterId, comMonsterTexture);

            // Only this tween carries the completion callback, so onSwipeRightComplete runs once
            // per swipe.
            iTween.MoveTo(swipeLeftObj, iTween.Hash("x", 0, "time", 0.2f, "onComplete", "onSwipeRightComplete", "onCompleteTarget", gameObject, "islocal", true));
            iTween.MoveTo(swipeRightObj, iTween.Hash("x", 100, "time", 0.2f, "islocal", true));
            // Drives OnUpdateITweenValue from 0 to 1, fading the incoming left layer in and the
            // outgoing right layer out.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.2f, "onupdate", "OnUpdateITweenValue", "onupdatetarget", gameObject));
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Mirror of SwipeRight towards the next album entry: the current monster on the left layer
    /// slides from 0 to -100 and the next one comes in from 200 to 0. The value tween runs from 1
    /// to 0, so the left layer fades out while the right fades in.
    /// </summary>
    void SwipeLeft()
    {
        //Can't swipe left past the limit!
        if (nextLargerMonsterId != 0)
        {
            MonsterManager.SetMonsterTexture(monsterId, swipeLeftTex);
            MonsterManager.SetMonsterTexture(nextLargerMonsterId, swipeRightTex);
            comMonsterTexture.gameObject.SetActive(false);
            swipeLeftObj.SetActive(true);
            swipeRightObj.SetActive(true);
            swipeLeftObj.transform.localPosition = new Vector3(0, animationYPos, 0);
            swipeRightObj.transform.localPosition = new Vector3(200, animationYPos, 0);
            MonsterManager.SetMonsterTexture(nextLargerMonsterId, comMonsterTexture);

            iTween.MoveTo(swipeLeftObj, iTween.Hash("x", -100, "time", 0.2f, "onComplete", "onSwipeLeftComplete", "onCompleteTarget", gameObject, "islocal", true));
            iTween.MoveTo(swipeRightObj, iTween.Hash("x", 0, "time", 0.2f, "islocal", true));
            iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.2f, "onupdate", "OnUpdateITweenValue", "onupdatetarget", gameObject));
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Finds currentMonsterID in the album list and returns the id of the entry after it when
    /// largerIndex is true, else the one before it; list order, not id value, decides which is
    /// larger. With ids [3, 5, 9], 5 gives 9 or 3, and 9 gives 0 on the larger side.
    /// </summary>
    int getNextAlbumMonsterID(bool largerIndex, int currentMonsterID)
    {
        List<monsterAlbumData> currentList = masterDataManager.Instance.userMonster.monsterAlbumDataList;
        for (int i = 0; i < currentList.Count; i++)
        {
            if (currentList[i].MonsterId == currentMonsterID)
            {
                if (largerIndex)
                {
                    if (i < currentList.Count - 1)
                    {
                        return (currentList[i + 1].MonsterId);
                    }
                }
                else if(!largerIndex)
                {
                    if (i > 0)
                    {
                        return (currentList[i - 1].MonsterId);
                    }
                }
            }
        }
        // Reached when the id is at that end of the list, is not in the list, or the list is
        // empty.
        return 0;
    }

    /// <summary>
    /// Runs from the tween's onComplete: adopts the smaller neighbour as the page, recomputes both
    /// neighbours from it and redraws.
    /// </summary>
    void onSwipeRightComplete()
    {
        this.monsterId = this.nextSmallerMonsterId;
        this.nextLargerMonsterId = getNextAlbumMonsterID(true, monsterId);
        this.nextSmallerMonsterId = getNextAlbumMonsterID(false, monsterId);
        this.ShowUI();
    }

    void onSwipeLeftComplete()
    {
        this.monsterId = this.nextLargerMonsterId;
        this.nextLargerMonsterId = getNextAlbumMonsterID(true, monsterId);
        this.nextSmallerMonsterId = getNextAlbumMonsterID(false, monsterId);
        this.ShowUI();
    }

    /// <summary>
    /// Receives the tweened value from 0 to 1 and sets complementary alphas, so at 0.25 the left
    /// layer has alpha 0.25 and the right 0.75.
    /// </summary>
    void OnUpdateITweenValue(float value)
    {
        Color obj = swipeLeftTex.color;
        obj.a = value;
        swipeLeftTex.color = obj;

        obj = swipeRightTex.color;
        obj.a = 1 - value;
        swipeRightTex.color = obj;
    }

}
