/*
 * A modal window that lists the player's monsters in a drum-roll view and, when weapon equipping
 * is enabled, the player's weapons in a recycled list under a second tab. Initialize reads options
 * from the data dictionary to choose a view style (browse, pick a leader, pick a monster for a
 * weapon, pick a weapon for a monster) and a starting tab, then ChangeTab builds each tab's
 * content the first time it is shown. Monster icon taps reach OnTouch and OnPress through static
 * callbacks installed on MonsterManager, which find the open window through UIManager. m_apiLock
 * is held while the monster list fills and blocks tab switches, taps and Hide until the fill
 * coroutine ends. The sort and filter popups rebuild the drum-roll view by destroying it and
 * instantiating a fresh copy from a prefab.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;


public class ModalMonsterList : UIWindow {
  // UI References
  [SerializeField] private UIPanel panel;
  [SerializeField] private UILabel comSortBtnLabel;
  [SerializeField] protected DrumRollViewMonsterList DRVMonster;
  [SerializeField] protected UIWrapContent DRVWrap;
  [SerializeField] protected GameObject OrgDrumViewObject;
  [SerializeField] private UILabel AbilityTitle;
  [SerializeField] protected GameObject m_buttonSort;
  [SerializeField] protected GameObject m_buttonFilter;
  [SerializeField] protected GameObject m_buttonFilterNew;
  [SerializeField] protected GameObject m_buttonClose;
  [SerializeField] protected UILabel m_title;
  [SerializeField] protected UILabel m_noMonsterLabel;
  [SerializeField] private GameObject m_ViewSystemObj;

  [Header("ViewRoot")]
  [SerializeField] protected GameObject m_viewRootWeapon;

  [Header("Tab")]
  [SerializeField]
  protected GameObject m_tabRoot;

  [SerializeField]
  private GameObject[] m_tabsOn;

  [Header("Weapon")]
  [SerializeField] private UIPanel m_scrollPanelWeapon;
  [SerializeField] private UIPanel m_barPanelWeapon;
  [SerializeField] private UIWrapContent m_wrapWeapon;
  [SerializeField] private GameObject m_hintBtn;
  [SerializeField] private GameObject m_weaponTabNew;

  /// <summary>
  /// Tab values double as indices into m_tabsOn and as the int the tab buttons pass to OnTab;
  /// ChangeTab treats any value other than MONSTER, MAX included, as the weapon tab.
  /// </summary>
  private enum TAB {
    MONSTER,
    WEAPON,

    MAX
  };

  private Action<UIMonsterData> DebugAPIAction;
  private ViewStyle m_viewStyle;
  private List<UserWeaponData> m_userWeaponList;
  /// <summary>
  /// Set by InitialSetupMonster and cleared at the end of _WaitToFillIcons; while it is true,
  /// OnTab, OnTouch, OnPress and Hide return at once.
  /// </summary>
  private bool m_apiLock = false;
  /// <summary>
  /// True only when the tab bar is visible; when false, the title label is shown in its place.
  /// </summary>
  private bool m_isActiveTab;
  /// <summary>
  /// Weapon master id passed by the caller; a value above zero puts the window in
  /// SELECT_EQUIP_MONSTER mode.
  /// </summary>
  private int m_equipWeaponId;
  private userMonsterData m_equipUsrMonsterData;
  private TAB m_selectTab;
  private bool m_useCloseOnly;
  /// <summary>
  /// Text shown in m_noMonsterLabel when a list is empty; if it stays null or empty the label is
  /// hidden instead.
  /// </summary>
  private string m_noMonsterText;
  
  /// <summary>
  /// The view style decides what a monster tap does in OnTouch.
  /// </summary>
  private enum ViewStyle {
    VIEW_MONSTERS,
    SELECT_LEADER,
    SELECT_EQUIP_MONSTER,
    SELECT_EQUIP_WEAPON
  }

  public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
    base.Initialize(data, cb);
    m_apiLock = false;

    string key = UIManager.LocalizeKey( MonsterManager.GetSortStatusMsgKey(MonsterManager.CurrentBehaviour), string.Empty );
    comSortBtnLabel.text = key;

    m_useCloseOnly = UIUtil.GetData<bool>( data, "UseCloseOnly", false );
    string chTitle = UIUtil.GetData<string>( data, "ChangeTitle", null );
    if( chTitle != null )
    {
      m_title.text = chTitle;
    }

    // Tabs appear only when weapon equipping is enabled and the caller did not pass MonsterOnly =
    // true.
    m_isActiveTab = Singleton<WeaponManager>.Instance.IsEnableEquip(false) && !UIUtil.GetData<bool>(data, "MonsterOnly", false);
    m_selectTab = TAB.MONSTER;
    // With DefaultTabWpn the window opens on the weapon tab and the tab bar is hidden, so the user
    // cannot switch to monsters.
    if (m_isActiveTab && UIUtil.GetData<bool>( data, "DefaultTabWpn", false )) {
      m_selectTab = TAB.WEAPON;
      m_isActiveTab = false;
    }

    m_tabRoot.SetActive(m_isActiveTab);
    m_title.gameObject.SetActive(!m_isActiveTab);

    if (m_isActiveTab) {
      m_weaponTabNew.SetActive(Singleton<WeaponManager>.Instance.IsShowEquipNew());
    }

    m_viewStyle = ViewStyle.VIEW_MONSTERS;
    // The mere presence of the SelectLeader key selects leader mode; its value is not read, and
    // the equip keys are then ignored.
    if (data != null && data.ContainsKey("SelectLeader")) {
      m_viewStyle = ViewStyle.SELECT_LEADER;
    } else {
      m_equipWeaponId = UIUtil.GetData<int>(data, "EquipWeaponId", 0);
      m_equipUsrMonsterData = UIUtil.GetData<userMonsterData>(data, "EquipUsrMonsterData", null);
      // If both an equip weapon id and a monster are passed, the weapon id wins.
      if( m_equipWeaponId > 0 ) {
        m_viewStyle = ViewStyle.SELECT_EQUIP_MONSTER;
        m_noMonsterText = UIManager.LocalizeKey("NO_EQUIP_MONSTER");
        WeaponMasterCache wpnMasterCache = Singleton<WeaponManager>.Instance.GetWeaponMaster(m_equipWeaponId);
        UserWeaponData usrWpnData = Singleton<WeaponManager>.Instance.GetUserWeaponDataByMasterId(m_equipWeaponId);
        // Both lookups are used without checks, so the weapon id must resolve to master and user
        // data; the grep set here filters the monster list later built in _WaitToFillIcons.
        MonsterManager.SetEquipWeaponGrep(wpnMasterCache.Attribute, usrWpnData.SkillMaster);
      } else if( m_equipUsrMonsterData != null ) {
        m_viewStyle = ViewStyle.SELECT_EQUIP_WEAPON;
        m_noMonsterText = UIManager.LocalizeKey("NO_EQUIP_WEAPON");
      }
    }
    // Icon callbacks are installed only if the monster tab can ever be shown: when it is the start
    // tab or the tab bar is visible.
    if( m_selectTab == TAB.MONSTER || m_isActiveTab ) {
      SetCustomCallBack();
    }

    // A caller-supplied NoMonsterText replaces the localized text chosen above.
    string noMonsterText = UIUtil.GetData<string>( data, "NoMonsterText", null);
    if( !string.IsNullOrEmpty( noMonsterText ) )
    {
      m_noMonsterText = noMonsterText;
    }

    UIManager.ShowOverlay( "Spinner", null, null );
    AbilityTitle.text = UIManager.LocalizeKey("PARTY_EDIT_ABISORT");
    ChangeTab((int)m_selectTab);
  }

  public override void Hide() {
    // Hide is ignored while the list is filling, which also blocks the Hide calls in OnTouch.
    if( m_apiLock ) { return; } 

    UIManager.CloseOverlay( "Spinner" );
    base.Hide();
  }

  /// <summary>
  /// Clears the monster filter state and new-monster flags; weapons are marked read only if the
  /// weapon tab was built, since m_userWeaponList stays null until then.
  /// </summary>
  public override void OnFinal() {
    AssetManager.RemoveAllQueuedLoads();
    MonsterManager.setForceAbilityGrep(false);
    Singleton<MonsterManager>.Instance.RemoveAllMonstersFromNewList();
    MonsterManager.ClearGrepData();
    if (m_userWeaponList != null) {
      Singleton<WeaponManager>.Instance.SetUserWeaponsAlreadyRead();
    }
    base.OnFinal();
  }

  /// <summary>
  /// _centerClose shows the close button; _noFilter hides the sort and filter buttons and the
  /// filter badge, which shows only while the MONSTER_GREP_NEW pref is still 0.
  /// </summary>
  private void SetButtons(bool _centerClose, bool _noFilter )
  {
    m_buttonClose.SetActive(_centerClose);
    m_buttonFilter.SetActive(!_noFilter);
    m_buttonSort.SetActive(!_noFilter);
    m_buttonFilterNew.SetActive(ElestPrefs.GetInt("MONSTER_GREP_NEW") == 0 && !_noFilter);
  }

  public void OnTab(int _btnVal) {
    if (m_apiLock) {
      return;
    }
    int tabIndex = _btnVal;
    ChangeTab(tabIndex);
  }

  /// <summary>
  /// Both setup methods return early once built, so switching tabs back and forth keeps each list's
  /// state.
  /// </summary>
  private void ChangeTab(int _tabIdx) {
    TAB tab = (TAB)_tabIdx;

    switch (tab) {
      case TAB.MONSTER: {
          InitialSetupMonster();
          // In close-only mode the same flag both centers the close button and removes sort and
          // filter.
          SetButtons(m_useCloseOnly, m_useCloseOnly);
          m_hintBtn.SetActive(false);
          break;
        }
      case TAB.WEAPON:
      default: {
          // Seeing the badge on the weapon tab tells WeaponManager it has been shown.
          if (m_weaponTabNew.activeSelf) {
            Singleton<WeaponManager>.Instance.ShowedEquipNew();
          }
          InitialSetupWeapon();
          SetButtons(true, true);
          m_hintBtn.SetActive(true);
          break;
        }
    }
    DRVMonster.gameObject.SetActive(tab == TAB.MONSTER);
    m_viewRootWeapon.SetActive(tab != TAB.MONSTER);
    // Only the marker whose index equals the selected tab index is turned on.
    for (int i = 0; i < m_tabsOn.Length; ++i) {
      m_tabsOn[i].SetActive(i == _tabIdx);
    }
    // The spinner closes here even though the monster list may still be filling in
    // _WaitToFillIcons, which closes it again.
    UIManager.CloseOverlay( "Spinner" );
  }

  private void InitialSetupWeapon() {
    // A non-null list means the weapon tab has already been built.
    if (m_userWeaponList != null) { return; }

    SetPanelDepthByParent(m_scrollPanelWeapon, 1);
    SetPanelDepthByParent(m_barPanelWeapon, 1);

    m_userWeaponList = Singleton<WeaponManager>.Instance.GetUserWeaponDatas();
    // When picking a weapon for a monster, the list is filtered for that monster and sorted by
    // equipability; otherwise equipability data is reset and newest weapons come first.
    if (m_equipUsrMonsterData != null) {
      WeaponManager.GrepUserWeaponListForEquip(m_userWeaponList, m_equipUsrMonsterData);
      WeaponManager.SortUserWeaponList(m_userWeaponList, WeaponManager.WPN_SORT.EQUIPABLE, false);
    } else {
      Singleton<WeaponManager>.Instance.ResetEquipableData();
      WeaponManager.SortUserWeaponList(m_userWeaponList, WeaponManager.WPN_SORT.NEW, false);
    }
    CheckNoWeapon();

    // At most four row widgets are created and the wrap content reuses them through
    // onInitializeItem; rows stack downward, so with itemSize 100 they sit at y 0, -100, -200 and
    // -300.
    const int ITEM_MAX = 4;
    for (int i = 0; i < m_userWeaponList.Count && i < ITEM_MAX; ++i) {
      GameObject obj = UIManager.LoadCommonWidget("ListPartWeapon", null, m_wrapWeapon.transform, true).gameObject;

      float posY = m_wrapWeapon.itemSize * -i;
      obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, posY, 0);

      UpdateWeapon(obj, i, i);
    }

    m_wrapWeapon.ResetFirstTime();
    m_wrapWeapon.onInitializeItem = UpdateWeapon;
    // Rows run downward, so indices are negative: 10 weapons give minIndex -9, and UpdateWeapon
    // maps realIndex -9 to list entry 9.
    m_wrapWeapon.minIndex = -(m_userWeaponList.Count - 1);
    if (m_userWeaponList.Count >= ITEM_MAX) {
      m_wrapWeapon.forceShowScrollBar = true;
    }
    m_wrapWeapon.InitialSetup();

    // With two weapons or fewer the scroll bar is hidden and dragging is disabled.
    m_barPanelWeapon.gameObject.SetActive(m_userWeaponList.Count > 2);
    m_scrollPanelWeapon.GetComponent<UIScrollView>().enabled = m_userWeaponList.Count > 2;
  }

  public void UpdateWeapon(GameObject gobj, int index, int realIndex) {
    // Negates the negative indices the downward wrap produces; an index past the list end leaves
    // the widget untouched.
    realIndex = realIndex < 0 ? -realIndex : realIndex;
    if (m_userWeaponList.Count > realIndex) {
      InitListPartWeaponObject(gobj, m_userWeaponList[realIndex]);
    }
  }

  private void InitListPartWeaponObject(GameObject gameObject, UserWeaponData usrWpnData) {
    // WishEquipMonster may be null outside weapon-selection mode.
    Dictionary<string, object> dict = new Dictionary<string, object>() {
      { "userWeaponData", usrWpnData },
      { "WishEquipMonster", m_equipUsrMonsterData }
    };
    ListPartWeapon listParts = gameObject.GetComponent<ListPartWeapon>();
    listParts.UpdateData(dict, null);
  }

  private void InitialSetupMonster() {
    // HasBegan makes this run once per drum-roll instance; the lock set next is released only by
    // _WaitToFillIcons.
    if( DRVMonster.HasBegan ) { return; }

    m_apiLock = true;
    DRVMonster.Setup();
    StartCoroutine( _WaitToFillIcons() );
    SetPanelDepthByParent(panel, 1);
  }

  private IEnumerator _WaitToFillIcons()
  {
    // Waits two frames, then for any running animation to finish, then one more frame before
    // filling the icons.
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();

    while( IsAnimationPlaying() )
    {
      yield return new WaitForEndOfFrame();
    }
    yield return new WaitForEndOfFrame();

    UIManager.CloseOverlay( "Spinner" );

    // In monster-selection mode the list is rebuilt through UpdateMonsterDataList so the weapon
    // grep set in Initialize applies; that rebuild runs in a later coroutine, after the lock below
    // is released.
    if( m_viewStyle == ViewStyle.SELECT_EQUIP_MONSTER ) {
      UpdateMonsterDataList();
    } else {
      DRVMonster.Begin();
      DRVWrap.SortBasedOnScrollMovement();
      CheckNoMonster();
    }
    m_apiLock = false;
  }
  
  /// <summary>
  /// The label is hidden when the list has monsters.
  /// </summary>
  private void CheckNoMonster() {
    bool isNoMonster = DRVMonster.GetMaxDataCount() <= 0;
    if (isNoMonster) {
      if (!string.IsNullOrEmpty(m_noMonsterText)) {
        m_noMonsterLabel.text = UIUtil.ReplaceLine( m_noMonsterText );
        m_noMonsterLabel.gameObject.SetActive(true);
      } else {
        m_noMonsterLabel.gameObject.SetActive(false);
      }
    } else {
      m_noMonsterLabel.gameObject.SetActive(false);
    }

    // The scroll bar of the cloned drum-roll view is found by path and hidden when the list is
    // empty.
    Transform obj = this.gameObject.transform.FindChild("DrumRollViewMonsterList(Clone)/ScrollBarContainer");
    if (obj != null) {
      obj.gameObject.SetActive( !isNoMonster );
    }
  }

  private void CheckNoWeapon() {
    // Runs only on the first weapon build, and only ever turns the shared label on or leaves it as
    // it was.
    if (m_userWeaponList.Count <= 0) {
      if (!string.IsNullOrEmpty(m_noMonsterText)) {
        m_noMonsterLabel.text = UIUtil.ReplaceLine(m_noMonsterText);
        m_noMonsterLabel.gameObject.SetActive(true);
      } else {
        m_noMonsterLabel.gameObject.SetActive(false);
      }
    }
  }

  public void OpenSortPopup() {
    UIManager.ShowModal(
        "PopupSortSettings", null,
        (Dictionary<string, object> data) => {
          // The sort label refreshes however the popup closes; the list is rebuilt only when the
          // result contains GO, and the result is expected to be non-null.
          string key = UIManager.LocalizeKey( MonsterManager.GetSortStatusMsgKey(MonsterManager.CurrentBehaviour), string.Empty );
          comSortBtnLabel.text = key;

          if (data.ContainsKey("GO")) {
            // Reset DrumRollViewMonsterList
            UpdateMonsterDataList();
          }
        });
  }

  public void OpenAbilitySortPopup() {
    // While the data agent is blocked the popup does not open and no sound plays.
    if (DataAgent.Instance.TemporaryBlock) {
      return;
    }
    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
    Dictionary<string, object> args = new Dictionary<string, object>();
    // Opening the filter once sets the pref to 1, so SetButtons never shows the badge again.
    if (m_buttonFilterNew.activeSelf) {
      ElestPrefs.SetInt("MONSTER_GREP_NEW", 1);
      ElestPrefs.Save();
      m_buttonFilterNew.SetActive(false);
    }
    UIManager.ShowModal("PopupViewSettings", args, (Dictionary<string, object> dict) => {
      if (dict.ContainsKey("GO")) {
        UpdateMonsterDataList();
      }
    });
  }

  private void SetCustomCallBack() {
    // These callbacks are static on MonsterManager, so they route to whichever ModalMonsterList is
    // open, or open monster details directly if none is; AbilityGrepList reinstalls them after
    // each rebuild.
    MonsterManager.monsterIconOnTouch = (uimd) => {
      if (uimd != null && uimd.data != null) {
        UIBase window = UIManager.GetWindowLike("ModalMonsterList");
        if (window != null) {
          ModalMonsterList monsterList = (ModalMonsterList)window;
          monsterList.OnTouch(uimd.data);
        } else {
          var dict = new Dictionary<string, object>();
          dict.Add("monster:userMonsterData", uimd.data);
          dict.Add("MonsterPartySelect", true);
          UIManager.ShowModal("ModalMonsterInformation", dict);
        }
      }
    };
    MonsterManager.monsterIconOnPress = (uimd) => {
      if (uimd != null && uimd.data != null) {
        UIBase window = UIManager.GetWindowLike("ModalMonsterList");
        if (window != null) {
          ModalMonsterList monsterList = (ModalMonsterList)window;
          monsterList.OnPress(uimd.data);
        } else {
          var dict = new Dictionary<string, object>();
          dict.Add("monster:userMonsterData", uimd.data);
          dict.Add("MonsterPartySelect", true);
          UIManager.ShowModal("ModalMonsterInformation", dict);
        }
      }
    };
  }
  

  public void OnTouch(userMonsterData mdata) {
    if( m_apiLock || mdata == null ) { return; }

    if( m_viewStyle == ViewStyle.VIEW_MONSTERS || m_viewStyle == ViewStyle.SELECT_EQUIP_WEAPON ) {
      // モンスター詳細
      var dict = new Dictionary<string, object>();
      dict.Add("monster:userMonsterData", mdata);
      dict.Add("MonsterPartySelect", true);
      UIManager.ShowModal("ModalMonsterInformation", dict);
    } else if( m_viewStyle == ViewStyle.SELECT_LEADER ) {
      // リーダーモンスター選択
      AddToReturnData("leaderMonsterChanged", mdata.MonsterId);
      Hide();
    } else if( m_viewStyle == ViewStyle.SELECT_EQUIP_MONSTER ) {
      UserWeaponData usrWpnData = Singleton<WeaponManager>.Instance.GetUserWeaponDataByMasterId(m_equipWeaponId);
      // Tapping the monster that already holds this weapon shows a toast naming it and does
      // nothing else.
      if (usrWpnData != null && usrWpnData.UserMonsterId == mdata.UserMonsterId) {
        var monsterMaster = masterDataManager.Instance.getMonsterMasterData(mdata.MonsterId);
        if (monsterMaster != null) {
          WeaponManager.ShowToast(UIUtil.Format(UIManager.LocalizeKey("WEAPON_ALREADY_ATTACH_THIS_MONSTER"), monsterMaster.MonsterName));
        }
        return;
      }

      var dict = new Dictionary<string, object>();
      dict.Add("userMonsterData", mdata);
      dict.Add("EquipWeaponId", m_equipWeaponId);
      UIManager.ShowModal("ModalWeaponEquipConfirm", dict, (ret) => {
        // The window closes, reporting EqSuccess, only when the confirm modal returns EqSuccess =
        // true.
        if (UIUtil.GetData<bool>(ret, "EqSuccess", false)) {
          AddToReturnData("EqSuccess", true);
          Hide();
        }
      });
    }
  }

  public void OnPress(userMonsterData mdata) {
    if( m_apiLock || mdata == null) { return; }

    var dict = new Dictionary<string, object>();
    dict.Add("monster:userMonsterData", mdata);
    // In monster-selection mode the details modal gets EquipMonsterList and NoEquip instead of
    // MonsterPartySelect.
    if( m_viewStyle == ViewStyle.SELECT_EQUIP_MONSTER ) {
      dict.Add("EquipMonsterList", true);
      dict.Add("NoEquip", true);
    } else {
      dict.Add( "MonsterPartySelect", true );
    }
    UIManager.ShowModal("ModalMonsterInformation", dict);
  }

  public void OnHintBtn() {
    var dict = new Dictionary<string, object>();
    dict.Add("ParamList", WidgetTipsSlide.GetSlideHelpParam(WidgetTipsSlide.SLIDE_TYPE.WEAPON_SUB_TUTO));
    UIManager.ShowModal("PopupSlideHelp", dict, (x) => { });
  }

  // Update MonsterData List.
  public void UpdateMonsterDataList() {
    UIManager.ShowOverlay("Spinner");
    // With any filter active, the filtered list is reset and the view is rebuilt with ForceGrep
    // true; otherwise it is rebuilt without it.
    if( MonsterManager.IsAnyGrep ) {
      Singleton<MonsterManager>.Instance.ResetGrepdList();
      StartCoroutine( WaitAndSetup(true) );
    } else {
      StartCoroutine( WaitAndSetup(false) );
    }
  }

  private IEnumerator WaitAndSetup( bool ForceGrep )
  {
    // The rebuild runs at the end of the frame, after the spinner overlay has been requested.
    yield return new WaitForEndOfFrame();
    AbilityGrepList(ForceGrep);
  }

  //引数ForceGrep　trueの時だけ完全にソート順てきに作り直してくれます。
  private void AbilityGrepList(bool ForceGrep) {
    Debug.Log( "called AbilityGrepList. the ForceGrep flag ======= " + ForceGrep );
    MonsterManager.setForceAbilityGrep(ForceGrep);

    Vector3 orgPos = DRVMonster.transform.localPosition;
    // The old view is destroyed and a fresh copy of OrgDrumViewObject is placed at the same local
    // position, so DRVMonster and DRVWrap must both be re-fetched from the new instance.
    Destroy(DRVMonster.gameObject);
    DRVMonster = null;
    GameObject orgDrumView = NGUITools.AddChild(this.gameObject, OrgDrumViewObject);
    orgDrumView.transform.localPosition = orgPos;
    DRVMonster = orgDrumView.GetComponent<DrumRollViewMonsterList>();

    // Monster data is refreshed before Setup so the new view reads current data.
    MonsterManager.UpdateMonsterData();

    SetCustomCallBack();
    
    if( ForceGrep ) {
      // Only with ForceGrep is the view fed an explicit list built for the current sort behaviour;
      // it must be assigned before Setup.
      List<UIMonsterData> monsterMasterList = MonsterManager.GetMonsterDataList( MonsterManager.CurrentBehaviour );
      DRVMonster.ExternalDataSource = monsterMasterList;
    }
    DRVWrap = DRVMonster.WrapViewComponent;
    // The new wrap's row height is taken from MonsterIcon before Setup lays out the rows.
    DRVWrap.itemSize = MonsterIcon.GetHeight();
    DRVWrap.SortBasedOnScrollMovement();
    DRVMonster.Setup();

    DRVMonster.Begin();

    UIPanel basePanel = DRVMonster.ScrollViewComponent.gameObject.GetComponent<UIPanel>();
    // The new scroll panel's depth is set relative to this window, like the other panels.
    SetPanelDepthByParent(basePanel, 1);

    CheckNoMonster();
    UIManager.CloseOverlay("Spinner");

  }

  // debug msg
  [System.Diagnostics.Conditional("DEBUG_MONSTER_LIST")]
  private void _DebugLog( object message )
  {
    Debug.Log( "<color=lightblue>[MonsterList] " + message + "</color>" );
  }
}
