/*
 * Drives the rebirth top screen, which shows the next evolution of a passed-in user monster, a
 * boss challenge button that is active or greyed by rebirth state, and a looping, paged strip of
 * requirement parts with a mirrored background strip. Initialize prepares the window, sounds and
 * camera, then BuildUI runs either at once or after a schedule API access. BuildUI reads the data
 * dictionary, runs the setup methods and initializes both wrap contents. LateUpdate then runs
 * every frame: it keeps the background in step with the main scroll, plays a page-flip sound, and
 * snaps the main scroll to whole items after a drag or after a tap sent to OnClick_PaperTouch.
 * OnFinal undoes the camera and sound changes made in Initialize.
 */
using UnityEngine;
using System.Collections.Generic;

// Rebirth top screen
public class ScreenRebirthTop : UIScreen {

    [SerializeField] private UITexture m_mainMonsterTexture;
    [SerializeField] private Transform m_mainMonsterIconLocator; // wrapper for monster icon widget
    [SerializeField] private UILabel m_mainMonsterName;
    [SerializeField] private UILabel m_mainMonsterCompletionRate;
    [SerializeField] private UILabel m_mainMonsterSkillName;
    [SerializeField] private GameObject m_mainMonsterSkillBonusSign;
    [SerializeField] private UILabel m_mainMonsterSkillDesc;
    [SerializeField] private UILabel m_mainMonsterAbilityName;
    [SerializeField] private UILabel m_mainMonsterAbilityDesc;
    [SerializeField] private GameObject m_bossChallengeButton;
    [SerializeField] private GameObject m_bossChallengeButtonChains;
    [SerializeField] private UILabel[] m_bossChallengeButtonLabels;
    [SerializeField] private UIWrapContent m_wrapContents;
    [SerializeField] private UIWrapContent m_wrapContentsBack;
    [SerializeField] private GameObject m_listPartPrefab;
    [SerializeField] private GameObject m_listPartBackgroundPrefab;
    [SerializeField] private GameObject m_arrowHolder;
    [SerializeField] private Transform m_mainScrollTransform;
    [SerializeField] private UIScrollView m_mainScrollView;
    [SerializeField] private UIScrollView m_backgroundScrollView;
    [SerializeField] private GameObject[] m_rocks;
    /// <summary>
    /// Momentum threshold on x: below it LateUpdate starts snapping, and it creeps toward the
    /// target at 0.99 times this value so the momentum stays under the threshold on the next frame.
    /// </summary>
    [SerializeField] private float m_minimumSpeed = 0.005f;
    /// <summary>
    /// Elapsed Time.time is divided by this, so it is a duration in seconds: with 3.5 the eased
    /// shift reaches its target 3.5 s after the tap.
    /// </summary>
    [SerializeField] private float m_touchShiftSpeed = 3.5f; // how long it takes for a touch shift to complete
    [SerializeField] private UITexture[] m_background;

    // Private variables
    private ListPartRebirthTop[] m_listParts = null;
    private userMonsterData m_userMonster = null;
    private monsterMasterData m_masterMonster = null;
    private monsterMasterData m_masterEvolvedMonster = null;
    private UserMonster.REBIRTH_STATE m_rebirthState = UserMonster.REBIRTH_STATE.NOT_STARTED;
    private List<MonsterRebirthRelationTable.MonsterRebirthRelationData> m_requirementList = null;
    private float m_moveDirection = 1f;
    private bool m_positionAdjustmentNeeded = false;
    private bool m_needTargetPosition = false;
    private bool m_lerpPosition = false;
    /// <summary>
    /// Snap destination as a scroll-local x; while it is being computed it briefly holds a signed
    /// item index, which is then multiplied by the item size.
    /// </summary>
    private float m_targetPosition = 0f;
    private int m_lastIndex = 0;
    private int m_lastSide = 0;
    private int m_numberOfParts = 5;
    private Vector3 m_workingVelocity = Vector3.zero;
    private Color32[] m_textColors;
    private bool m_firstUpdate = true;
    /// <summary>
    /// Placeholder until the first LateUpdate overwrites it; after that it changes only when the
    /// page-flip sound plays.
    /// </summary>
    private int m_lastSEIndex = -99;
    private bool m_playAnimationAfterHowTo = false;
    /// <summary>
    /// Start x and start time of a tap shift, recorded by OnClick_PaperTouch and read by the lerp
    /// branch of LateUpdate.
    /// </summary>
    private float m_shiftLastPosition = -1f;
    private float m_shiftTimeStamp = -1f;

    // Overrides
    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb) {
        base.Initialize(data, cb);

        WindowIndicator windowIndicator = UIManager.ShowCommonWindow("WindowIndicator") as WindowIndicator;
        windowIndicator.footer.SwitchFooterTab(false);
        windowIndicator.footer.SwitchBackButton(true);
        windowIndicator.header.SwitchMembers(false);

        foreach(UITexture tex in m_background) {
            AssetManager.SetGeneralTexture("Single_Rebirth_Bg", tex);
        }

        LoadColors();

        GameSoundManager.Instance.loadAllSEofType(false, GameSoundManager._SOUND_SE_TYPE._SE_REBIRTH_TOP);

        // Perspective is switched on here and OnFinal switches back to orthographic; OnFinal also
        // unloads the sound effects loaded just above.
        UIManager.Camera.orthographic = false;
        GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_REBIRTH_TOP);

        // Stays LOADING until BuildUI sets READY.
        m_state = UIState.LOADING;

        // When the elapsed value from the schedule data exceeds 600, the schedule info is fetched
        // and the name BuildUI is passed in both string arguments instead of being called here;
        // otherwise the UI is built at once.
        if (masterDataManager.Instance.worldQuestData.GetPastTimeFromSchedueGet() > 600) {
            APIAgent.Instance.Access(APIAccessId.ID.WORLD_GET_SUCHEDULE_EVENT_INFO, this, "BuildUI", "BuildUI");
        } else {
            BuildUI();
        }
    }

    /// <summary>
    /// Hands out the array itself, not a copy; it is null if parsing failed before the array was
    /// created.
    /// </summary>
    public Color32[] GetColors() {
        return m_textColors;
    }

    /// <summary>
    /// The localized text holds colour groups separated by semicolons, each with four
    /// comma-separated byte values taken in Color32's r, g, b, a order.
    /// </summary>
    private void LoadColors() {
        try {
            string str = UIManager.LocalizeKey("REBIRTH_PAPERTEXT_COLORS", "175,0,0,165;35,115,175,175;80,131,0,230;146,100,0,255;145,0,145,150").Trim();
            string[] parts = str.Split(';');
            m_textColors = new Color32[parts.Length];
            for (int i = 0; i < parts.Length; i++) {
                string[] r = parts[i].Split(',');
                // byte.Parse throws on text outside 0–255 or non-numeric text, and a group with
                // fewer than four values throws on indexing; either ends the loop, leaving the
                // later entries as zeroed Color32 values.
                m_textColors[i] = new Color32(byte.Parse(r[0]), byte.Parse(r[1]), byte.Parse(r[2]), byte.Parse(r[3]));
            }
        } catch (System.Exception e) {
            Debug.LogError("Could not parse color data! " + e.Message);
        }
    }

    private void LateUpdate() {
        // Background wrapping is managed manually here
        if (m_mainScrollTransform != null && m_backgroundScrollView != null) {
            Vector3 newPos = m_mainScrollTransform.localPosition;
            // The background x is the negated main x scaled by the item-size ratio: main x -200
            // with back item 400 and main item 200 gives background x 400.
            newPos.x = -(newPos.x * ((float)m_wrapContentsBack.itemSize / (float)m_wrapContents.itemSize));
            m_backgroundScrollView.MoveToPosition(newPos);
        }

        // With no requirement parts there is nothing to page, so only the background sync above
        // runs.
        if (m_listParts == null) {
            return;
        }

        // With item size 200 and x -450, pos is 2.25, index 2 and side +1; negative x gives side
        // +1, and x 0 gives -1 because Mathf.Sign(0) is 1.
        float pos = Mathf.Abs(m_mainScrollTransform.localPosition.x) / m_wrapContents.itemSize;
        int newIndex = (int)pos;
        int newSide = (int)-Mathf.Sign(m_mainScrollTransform.localPosition.x);
        float posOffset = Mathf.Abs(pos - m_lastSEIndex);

        // Make sure SE is only played when the index changes AND the scrolling has gone over half of an item
        // Except the first time
        if (m_firstUpdate) {
            m_lastSEIndex = newIndex;
        }
        // An index reached by moving up is already at least one item away, but moving down needs
        // more than half an item: with last index 3, pos 2.9 is silent, while pos 2.4 plays and
        // stores 2.
        if (!m_firstUpdate && posOffset > 0.5f) {
            if (newIndex != m_lastSEIndex || newSide != m_lastSide) {
                m_lastSEIndex = newIndex;
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_REBIRTH_PAGE_FLIP, false, true, 3);
            }
        }
        m_firstUpdate = false;

        // Index and side are kept every frame for OnClick_PaperTouch, whether or not the sound
        // played.
        m_lastIndex = newIndex;
        m_lastSide = newSide;

        if (!m_mainScrollView.isDragging) {
            if (m_positionAdjustmentNeeded) {
                float speed = m_mainScrollView.currentMomentum.x;
                // A tap shift ignores momentum and eases with SmoothStep from the recorded start
                // to the target; with 3.5 s, x is halfway 1.75 s after the tap.
                if (m_lerpPosition) {
                    float timePassed = Mathf.Clamp((Time.time - m_shiftTimeStamp) / m_touchShiftSpeed, 0f, 1f);
                    float posX = Mathf.SmoothStep(m_shiftLastPosition, m_targetPosition, timePassed);
                    m_workingVelocity.Set(posX, m_mainScrollTransform.localPosition.y, m_mainScrollTransform.localPosition.z);
                    m_mainScrollView.MoveToPosition(m_workingVelocity);

                    // timePassed is clamped at 1, so the shift ends on the first frame at or past
                    // the full duration.
                    if (timePassed > 0.999999f) {
                        m_lerpPosition = false;
                        m_positionAdjustmentNeeded = false;
                    }
                }
                else if (Mathf.Abs(speed) < m_minimumSpeed) {
                    // The target is computed once per release. dirOffset is the fraction of |x|
                    // past the last whole item, or one minus that fraction when momentum is
                    // positive, and below 0.15 the direction is reversed. Example with item 200, x
                    // -410 and negative momentum: remainder 10, dirOffset 0.05, and the direction
                    // becomes +1.
                    if (m_needTargetPosition == true) {
                        m_moveDirection = Mathf.Sign(speed);
                        int remainder = (int)Mathf.Abs(m_mainScrollTransform.localPosition.x) % m_wrapContents.itemSize;
                        float dirOffset = (float)remainder / (float)m_wrapContents.itemSize;
                        if (m_moveDirection > 0f) {
                            dirOffset = 1f - dirOffset;
                        }
                        if (dirOffset < .15f) {
                            m_moveDirection = -m_moveDirection;
                        }
                        // The cast truncates toward zero, and the branches below step one item
                        // further when the direction points away from the origin, with side
                        // settling index 0. At x -450, moving negative gives -3 (so -600) and
                        // moving positive keeps -2 (so -400); at x 50, moving negative keeps 0.
                        m_targetPosition = (int)(m_mainScrollTransform.localPosition.x / m_wrapContents.itemSize);

                        if (m_moveDirection < 0f && m_targetPosition < 0.001f) {
                            if (newSide < 0 && m_targetPosition > -0.001f) {
                                // Do nothing
                            } else {
                                m_targetPosition--;
                            }
                        } else if (m_moveDirection > 0f && m_targetPosition > -0.001f) {
                            if (newSide > 0 && m_targetPosition < 0.001f) {
                                // Do nothing
                            } else {
                                m_targetPosition++;
                            }
                        }
                        m_targetPosition = m_targetPosition * m_wrapContents.itemSize;
                        m_needTargetPosition = false;
                        m_lerpPosition = false;
                    }

                    // Until x reaches the target in the chosen direction, momentum is set just
                    // under the threshold so this branch runs again next frame. On arrival x is
                    // placed exactly on the target and momentum is zeroed, which ends the
                    // adjustment.
                    if (m_moveDirection > 0f) {
                        if (m_mainScrollTransform.localPosition.x >= m_targetPosition) {
                            m_workingVelocity.Set(m_targetPosition, m_mainScrollTransform.localPosition.y, m_mainScrollTransform.localPosition.z);
                            m_mainScrollView.MoveToPosition(m_workingVelocity);

                            m_workingVelocity.Set(0f, 0f, 0f);
                            m_positionAdjustmentNeeded = false;
                        } else {
                            m_workingVelocity.Set(m_minimumSpeed * 0.99f * m_moveDirection, 0f, 0f);
                        }
                    } else if (m_moveDirection < 0f) {
                        if (m_mainScrollTransform.localPosition.x <= m_targetPosition) {
                            m_workingVelocity.Set(m_targetPosition, m_mainScrollTransform.localPosition.y, m_mainScrollTransform.localPosition.z);
                            m_mainScrollView.MoveToPosition(m_workingVelocity);

                            m_workingVelocity.Set(0f, 0f, 0f);
                            m_positionAdjustmentNeeded = false;
                        } else {
                            m_workingVelocity.Set(m_minimumSpeed * 0.99f * m_moveDirection, 0f, 0f);
                        }
                    }

                    // Written on every frame of this branch, replacing whatever momentum the
                    // scroll view had.
                    m_mainScrollView.currentMomentum = m_workingVelocity;
                }
            }
        } else {
            // A drag cancels any running tap shift and asks for a fresh snap target once it is
            // released.
            m_positionAdjustmentNeeded = true;
            m_needTargetPosition = true;
            m_lerpPosition = false;
        }

        return;
    }

    /// <summary>
    /// Runs only when no snap is active and scrolling is enabled, which SetupRequirementParts turns
    /// off for three or fewer requirements. The signed item is index times -1 on side +1. xPos
    /// above 0.1 moves one item toward negative x, below -0.1 one item toward positive x, and
    /// values in between are ignored. Example: item 200 and x -400 give signed -2, and xPos 0.5
    /// then targets x -600.
    /// </summary>
    public void OnClick_PaperTouch(GameObject gobj, float xPos) {
        if (m_positionAdjustmentNeeded == false && m_mainScrollView.enabled) {
            int mul = m_lastSide > 0 ? -1 : 1;
            if (xPos > 0.1f) {
                m_targetPosition = m_lastIndex * mul - 1;
                m_moveDirection = -1f;
            } else if (xPos < -0.1f) {
                m_targetPosition = m_lastIndex * mul + 1;
                m_moveDirection = 1f;
            } else {
                return;
            }

            m_targetPosition = m_targetPosition * m_wrapContents.itemSize;
            m_workingVelocity.Set(0f, 0f, 0f);
            m_mainScrollView.currentMomentum = m_workingVelocity;
            m_positionAdjustmentNeeded = true;
            m_lerpPosition = true;
            m_shiftLastPosition = m_mainScrollTransform.localPosition.x;
            m_shiftTimeStamp = Time.time;
        }
    }

    /// <summary>
    /// Only a data entry named userMonster triggers the master-data lookups and the three setups;
    /// both wrap contents are initialized in every case, after any parts have been parented under
    /// them.
    /// </summary>
    private void BuildUI() {
        m_state = UIState.READY;

        if (m_data != null) {
            if (m_data.ContainsKey("userMonster")) {
                m_userMonster = m_data["userMonster"] as userMonsterData;
                m_masterMonster = masterDataManager.Instance.getMonsterMasterData(m_userMonster.MonsterId);
                m_masterEvolvedMonster = m_masterMonster.NextEvolveMonster;
                m_rebirthState = m_userMonster.RebirthState;

                m_requirementList = MasterDataAssets.GetMonsterRebirthDataList(m_masterMonster.MonsterCategoryId);
                // Sorted in place by ascending Idx, the order in which SetupRequirementParts
                // cycles the records.
                m_requirementList.Sort(delegate (MonsterRebirthRelationTable.MonsterRebirthRelationData a, MonsterRebirthRelationTable.MonsterRebirthRelationData b) {
                    return a.Idx - b.Idx;
                });

                SetupMainMonster();
                SetupChallengeButton();
                SetupRequirementParts();
            }
        }

        m_wrapContents.InitialSetup();
        m_wrapContentsBack.InitialSetup();

        // Auto-open needs CAN_BATTLE. It saves a per-monster flag that makes later
        // OnClick_ChallengeBoss calls for this monster show the confirmation popup as well, and it
        // skips the opening animation.
        if (m_data != null && m_data.ContainsKey("AutoOpenChallenge") && m_rebirthState == UserMonster.REBIRTH_STATE.CAN_BATTLE) {
            PlayerPrefs.SetInt("REBIRTH_OPENING_" + m_masterMonster.MonsterId, 1);
            PlayerPrefs.Save();

            OnClick_ChallengeBoss();
        } else {
            // PlayerPrefs.GetInt returns 0 for a missing key. The flag is saved before the how-to
            // opens, and the animation is deferred to that modal's close callback.
            if (PlayerPrefs.GetInt("REBIRTH_HOWTO_VIEWED") == 0) {
                PlayerPrefs.SetInt("REBIRTH_HOWTO_VIEWED", 1);
                PlayerPrefs.Save();

                m_playAnimationAfterHowTo = true;
                OnClick_ShowHowTo();
            } else {
                if (animation != null) {
                    animation.Play();
                }
            }
        }
    }

    public override void OnBack() {
        // The user monster goes back under the key userMonsterData, together with the parameters
        // and transition held by the base screen.
        AddToReturnData("userMonsterData", m_userMonster);
        UIManager.ChangeScreen("ScreenMonsterManage", m_ScreenPassingParameters, m_TransitionName);
    }

    public override void OnFinal() {
        UIManager.Camera.orthographic = true;

        GameSoundManager.Instance.unloadAllSEofType(GameSoundManager._SOUND_SE_TYPE._SE_REBIRTH_TOP);

        base.OnFinal();
    }

    // Private methods
    private void SetupRequirementParts() {
        // An empty list returns with m_listParts still null, so LateUpdate skips paging and the
        // completion label keeps its old text.
        m_numberOfParts = m_requirementList.Count;
        if (m_requirementList.Count == 0) {
            return;
        }

        // The count is added repeatedly until at least five parts exist: 1 gives 5, 2 gives 6, 3
        // gives 6, 4 gives 8, and five or more stay as they are.
        while (m_numberOfParts < 5) {
            m_numberOfParts += m_requirementList.Count;
        }

        m_listParts = new ListPartRebirthTop[m_numberOfParts];

        List<int> collectedPieces = new List<int>();
        int counter = 0;
        for (int i = 0; i < m_listParts.Length; i++) {
            GameObject obj = Instantiate(m_listPartPrefab);
            UIUtil.SetParent(obj.transform, m_wrapContents.transform);
            UIUtil.LocalizeObject(obj);

            float pos = m_wrapContents.itemSize * i;
            obj.transform.localPosition = new Vector3(pos, obj.transform.localPosition.y, 0f);

            m_listParts[i] = obj.GetComponent<ListPartRebirthTop>();

            // Records repeat in sorted order; two requirements over six parts give r0, r1, r0, r1,
            // r0, r1.
            MonsterRebirthRelationTable.MonsterRebirthRelationData record = m_requirementList[counter % m_requirementList.Count];
            counter++;

            m_listParts[i].Setup(this, m_mainScrollTransform, m_wrapContents.itemSize);

            // Repeats of the same record are counted once by relation id, so the label shows
            // distinct collected pieces over the requirement count, for example 1/2.
            if (m_listParts[i].SetRequirement(record)) {
                if (collectedPieces.Contains(record.MonsterRebirthRelationId) == false) {
                    collectedPieces.Add(record.MonsterRebirthRelationId);
                }
            }
        }

        m_mainMonsterCompletionRate.text = collectedPieces.Count.ToString() + "/" + m_requirementList.Count.ToString();

        // One, two or three parts only get one background image: this one
        if (m_requirementList.Count <= 3) {
            m_mainScrollView.enabled = false;
            m_backgroundScrollView.gameObject.SetActive(false);
            m_arrowHolder.SetActive(false);
        }

        // If there are exactly four, the background component need to change size and be centered.
        if (m_requirementList.Count == 4) {
            m_wrapContentsBack.transform.localPosition = Vector3.zero;
            // Doubling happens before the background parts are placed, and it also doubles
            // LateUpdate's size ratio, so the background moves twice as far per main item.
            m_wrapContentsBack.itemSize *= 2;
        }

        for (int i = 0; i < m_listParts.Length; i++) {
            // Background parts run along negative x and their records start half the ring ahead:
            // six parts over two requirements map i 0 to index 3 and so to record 1.
            int newIndex = ((m_listParts.Length / 2) + i) % m_listParts.Length;
            GameObject obj = Instantiate(m_listPartBackgroundPrefab);
            UIUtil.SetParent(obj.transform, m_wrapContentsBack.transform);

            float pos = m_wrapContentsBack.itemSize * -i;
            obj.transform.localPosition = new Vector3(pos, obj.transform.localPosition.y, 0f);

            ListPartRebirthTop listpart = obj.GetComponent<ListPartRebirthTop>();
            listpart.Setup(this, m_backgroundScrollView.transform, m_wrapContentsBack.itemSize);

            MonsterRebirthRelationTable.MonsterRebirthRelationData record = m_requirementList[newIndex % m_requirementList.Count];
            listpart.SetRequirement(record);
        }
    }

    private void SetupMainMonster() {
        // Everything shown is the next evolution, and nothing is set when there is none.
        if (m_masterEvolvedMonster != null) {
            m_mainMonsterName.text = m_masterEvolvedMonster.MonsterName;
            MonsterManager.SetMonsterTexture(m_masterEvolvedMonster.MonsterId, m_mainMonsterTexture);

            MonsterIconLight icon = UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, m_mainMonsterIconLocator, true) as MonsterIconLight;
            icon.SetMonster(m_masterEvolvedMonster.MonsterId, true, false, false);

            actionSkillMasterData actionSkill = masterDataManager.Instance.getActionSkillMasterData(m_masterEvolvedMonster.ActionSkillId3);
            if (actionSkill != null) {
                m_mainMonsterSkillName.text = actionSkill.SkillName;
                m_mainMonsterSkillDesc.text = actionSkill.SkillDescription;
            }

            AbilityTable.AbilityData record = MasterDataAssets.GetAbilityRecord(m_masterEvolvedMonster.RebirthAbilityId);
            if (record != null) {
                m_mainMonsterAbilityName.text = record.Name;
                m_mainMonsterAbilityDesc.text = record.Description;
            }

            // The bonus sign shows only when evolution changes the third action skill id.
            if (m_masterMonster.ActionSkillId3 == m_masterEvolvedMonster.ActionSkillId3) {
                m_mainMonsterSkillBonusSign.SetActive(false);
            } else {
                m_mainMonsterSkillBonusSign.SetActive(true);
            }

            // If the slot at the rarity index is null, the index moves on so the next slot is
            // tried, and if no rock was activated the last one is shown. Rare 2 with rocks a, b,
            // null, d shows d, and a rarity past the array also falls back to the last rock.
            int index = m_masterEvolvedMonster.Rare;
            bool setRock = false;
            for (int i = 0; i < m_rocks.Length; i++) {
                if (i == index) {
                    if (m_rocks[i] == null) {
                        index++;
                    } else {
                        setRock = true;
                        m_rocks[i].SetActive(true);
                    }
                }
                else {
                    if (m_rocks[i] != null) {
                        m_rocks[i].SetActive(false);
                    }
                }
            }
            if (!setRock) {
                if (m_rocks[m_rocks.Length - 1] != null) {
                    m_rocks[m_rocks.Length - 1].SetActive(true);
                }
            }
        }
    }

    private void SetupChallengeButton() {
        // Only CAN_BATTLE leaves the button clickable; every other state disables the collider,
        // shows the chains and halves the label alpha.
        switch (m_rebirthState){
            case UserMonster.REBIRTH_STATE.CAN_BATTLE:
                m_bossChallengeButton.GetComponent<UISprite>().color = Color.white;
                m_bossChallengeButton.collider.enabled = true;
                m_bossChallengeButtonChains.SetActive(false);
                foreach (UILabel lbl in m_bossChallengeButtonLabels) {
                    lbl.color = new Color(1f, 1f, 1f, 1f);
                }
                break;
            default:
                m_bossChallengeButton.GetComponent<UISprite>().color = Color.grey;
                m_bossChallengeButton.collider.enabled = false;
                m_bossChallengeButtonChains.SetActive(true);
                foreach (UILabel lbl in m_bossChallengeButtonLabels) {
                    lbl.color = new Color(1f, 1f, 1f, 0.5f);
                }
                    break;
        }
    }

    // Event handlers
    public void OnClick_ShowMonsterInformation() {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("MonsterId", m_masterEvolvedMonster.MonsterId);
        args.Add("GachaTop", true);
        args.Add("IsRebirthTab", true);
        UIManager.ShowModal("ModalMonsterInformation", args);
    }

    /// <summary>
    /// The close callback plays the animation only when BuildUI deferred it on the first view; when
    /// the modal is opened later from the button, closing it does nothing more.
    /// </summary>
    public void OnClick_ShowHowTo() {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("url", APIAgent.Instance.GetUrl(APIAgent.URL.URL_REBIRTH_INFO));
        args.Add("title", UIManager.LocalizeKey("HOW_TO_REBIRTH"));
        UIManager.ShowModal("ModalWebWindow", args, delegate(Dictionary<string, object> retData) {
            if (m_playAnimationAfterHowTo) {
                if (animation != null) {
                    animation.Play();
                }
                m_playAnimationAfterHowTo = false;
            }
        });
    }

    public void OnClick_ChallengeBoss() {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("MonsterMaster", m_masterEvolvedMonster);
        args.Add("prevMonsterMaster", m_masterMonster);
        if (m_userMonster != null) {
            args.Add("userMonster", m_userMonster);
        }

        // Confirmation is forced for auto-open or when the per-monster flag saved by BuildUI is 1.
        // The popup then opens over this screen; otherwise the OK sound plays and the screen
        // changes directly, with the same arguments.
        bool forceConfirmation = false;
        if (m_data != null && m_data.ContainsKey("AutoOpenChallenge")) {
            forceConfirmation = true;
        } else if (PlayerPrefs.GetInt("REBIRTH_OPENING_" + m_masterMonster.MonsterId) == 1) {
            forceConfirmation = true;
        }

        if (forceConfirmation) {
            if (!args.ContainsKey("MonsterMaster")) {
                args.Add("MonsterMaster", m_masterEvolvedMonster);
            }

            UIManager.ShowModal("PopupRebirthQuestConfirm", args);
        } else {
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
            UIManager.ChangeScreen("ScreenRebirthQuestOpen", args);
        }
    }

    /// <summary>
    /// Leaves exactly as the back button does.
    /// </summary>
    public void OnClick_LevelUp() {
        OnBack();
    }

    /// <summary>
    /// Each of these two only plays its sound effect and changes no screen state.
    /// </summary>
    public void OnSound_BookDrop() {
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_REBIRTH_BOOK_DROP);
    }

    public void OnSound_LightFlash() {
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_REBIRTH_HERO_FLASH);
    }
}
