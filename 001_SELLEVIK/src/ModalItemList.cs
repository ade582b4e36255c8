/*
 * Shows a modal with four tabbed lists of monster items: material, chunk, seed and stone. Each
 * list is a drum-roll view that is built the first time its tab is shown, behind a spinner
 * overlay. Initialize clears the setup flags of all four views. Once the open animation ends, it
 * reopens the tab held in the serialized tab field, so the window comes back on the last tab used.
 * Awake installs shared touch and press handlers on MonsterManager that open an evolve-info popup
 * for an icon. isLock blocks a second popup until that popup's callback calls UnLock.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ModalItemList : UIWindow {
  /// <summary>
  /// Panels whose depth Initialize sets relative to the parent, each with an offset of 1.
  /// </summary>
  [SerializeField]
  private List<UIPanel> panel;
  [SerializeField]
  private GameObject btnMaterial;
  [SerializeField]
  private GameObject btnChunk;
  [SerializeField]
  private GameObject btnMaterialStones;
  [SerializeField]
  private GameObject btnSoulSeeds;
  /// <summary>
  /// Last selected tab. Only the On...List methods change it, so it keeps its value between
  /// openings and decides which list _WaitToFillIcons opens.
  /// </summary>
  [SerializeField]
  private Tab tab;
  [SerializeField]
  private GameObject materialList;
  [SerializeField]
  private GameObject chunkList;
  [SerializeField]
  private GameObject seedList;
  [SerializeField]
  private GameObject stoneList;
  [SerializeField]
  private DrumRollViewMaterialList DRVMaterial;
  [SerializeField]
  private DrumRollViewChunkList DRVChunk;
  [SerializeField]
  private DrumRollViewSeedList DRVSeed;
  [SerializeField]
  private DrumRollViewStoneList DRVStone;
  /// <summary>
  /// True while an evolve-info popup opened from an icon is showing, and both icon handlers ignore
  /// input while it is set. Initialize clears it, and Lock and UnLock set it from outside.
  /// </summary>
  public bool isLock { get; private set; }

  public enum Tab {
    Material,
    Chunk,
    Seed,
    Stone,
  }

  void Awake() {
    // Assigning replaces the shared handler, so only the window awakened most recently receives
    // icon touches. Icons with a material id of 0 or less are ignored, and so are touches while
    // locked. An id with no material master data returns before the lock is taken.
    MonsterManager.monsterIconOnTouch = delegate(UIMonsterData uimd) {
      if (uimd.monsterMaterialId > 0 && !isLock) {
        monsterMasterData mmd = masterDataManager.Instance.getMaterialMonsterMasterData(uimd.monsterMaterialId);
        if (mmd == null) {
          return;
        }
        int monsterId = mmd.MonsterId;
        isLock = true;
        Dictionary<string, object> data = new Dictionary<string, object>();
        // For a monster that can evolve, the popup gets the id of the user's owned copy; otherwise
        // it gets the material id. In both branches the popup's close callback releases the lock.
        if (MonsterManager.IsMonsterCanEvolve(monsterId)) {
          UIMonsterData holdData = MonsterManager.GetMonsterDataByMonsterID(monsterId,false);
          data.Add("userMonsterId", holdData.data.UserMonsterId);
          UIBase popup = UIManager.ShowModal("PopupEvolveInfo", data, delegate(Dictionary<string, object> dict) {
            UnLock();
          }, false);
          // The explicit cast throws unless the PopupEvolveInfo modal is a ModalEvolveInfo; Parent
          // links it back to this window.
          ModalEvolveInfo popupScript = (ModalEvolveInfo)popup;
          popupScript.Parent = this;
        }
        else {
          data.Add("materialId", uimd.monsterMaterialId);
          UIBase popup = UIManager.ShowModal("PopupEvolveInfo", data, delegate(Dictionary<string, object> dict) {
            UnLock();
          }, false);
          ModalEvolveInfo popupScript = (ModalEvolveInfo)popup;
          popupScript.Parent = this;
        }
      }
    };

    // The press handler follows exactly the same rules and lock as the touch handler.
    MonsterManager.monsterIconOnPress = delegate(UIMonsterData uimd) {
      if (uimd.monsterMaterialId > 0 && !isLock) {
        monsterMasterData mmd = masterDataManager.Instance.getMaterialMonsterMasterData(uimd.monsterMaterialId);
        if(mmd == null){
          return;
        }
        int monsterId = mmd.MonsterId;
        isLock = true;
        Dictionary<string, object> data = new Dictionary<string, object>();
        if (MonsterManager.IsMonsterCanEvolve(monsterId)) {
          UIMonsterData holdData = MonsterManager.GetMonsterDataByMonsterID(monsterId,false);
          data.Add("userMonsterId", holdData.data.UserMonsterId);
          UIBase popup = UIManager.ShowModal("PopupEvolveInfo", data, delegate(Dictionary<string, object> dict) {
            UnLock();
          }, false);
          ModalEvolveInfo popupScript = (ModalEvolveInfo)popup;
          popupScript.Parent = this;
        }
        else {
          data.Add("materialId", uimd.monsterMaterialId);
          UIBase popup = UIManager.ShowModal("PopupEvolveInfo", data, delegate(Dictionary<string, object> dict) {
            UnLock();
          }, false);
          ModalEvolveInfo popupScript = (ModalEvolveInfo)popup;
          popupScript.Parent = this;
        }
      }
    };
  }

  /// <summary>
  /// Also closes the spinner that Initialize or a tab switch may still have open, so it does not
  /// outlive the window.
  /// </summary>
  public override void Hide() {
    UIManager.CloseOverlay("Spinner");
    base.Hide();
  }

  public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
    base.Initialize(data, cb);
    foreach (var p in panel) {
      SetPanelDepthByParent(p, 1);
    }
    // Marks all views as not set up, so each list is rebuilt by Setup the first time its tab is
    // shown after this opening.
    isLock = false;
    DRVMaterial.isSetup = false;
    DRVChunk.isSetup = false;
    DRVSeed.isSetup = false;
    DRVStone.isSetup = false;
    // This spinner stays up until the setup coroutine of the tab reopened below closes it.
    UIManager.ShowOverlay("Spinner", null, null);
    StartCoroutine(_WaitToFillIcons());
  }


  /// <summary>
  /// Returns to the neutral state, with every tab button visible and every list hidden. Each
  /// On...List calls this first, then hides its own button and shows its own list, so the hidden
  /// button marks the active tab.
  /// </summary>
  void Reset() {
    btnMaterial.SetActive(true);
    btnChunk.SetActive(true);
    btnSoulSeeds.SetActive(true);
    btnMaterialStones.SetActive(true);

    materialList.SetActive(false);
    chunkList.SetActive(false);
    seedList.SetActive(false);
    stoneList.SetActive(false);
  }

  /// <summary>
  /// Waits two end-of-frame points and then until the window's animation stops, so the remembered
  /// tab's list is not built while the window is still animating in.
  /// </summary>
  IEnumerator _WaitToFillIcons() {
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    while (IsAnimationPlaying()) {
      yield return new WaitForEndOfFrame();
    }
    if (tab == Tab.Material) {
      OnMaterialList();
    }
    else if (tab == Tab.Chunk) {
      OnChunkList();
    }
    else if (tab == Tab.Seed) {
      OnSeedList();
    }
    else if (tab == Tab.Stone) {
      OnStoneList();
    }
  }

  /// <summary>
  /// Selects the material tab. If the view is already set up, as on a second visit in the same
  /// opening, the list is only shown again, with no spinner or rebuild.
  /// </summary>
  public void OnMaterialList() {
    tab = Tab.Material;
    Reset();
    btnMaterial.SetActive(false);
    materialList.SetActive(true);
    if (!DRVMaterial.isSetup) {
      UIManager.ShowOverlay("Spinner", null, null);
      StartCoroutine(_WaitToMaterialSetup());
    }
  }

  /// <summary>
  /// The list activated in OnMaterialList goes through two frames before Setup fills it, and the
  /// spinner is closed after that.
  /// </summary>
  IEnumerator _WaitToMaterialSetup() {
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    DRVMaterial.Setup();
    UIManager.CloseOverlay("Spinner");
  }

  /// <summary>
  /// Same pattern as OnMaterialList, applied to the chunk button, list and view.
  /// </summary>
  public void OnChunkList() {
    tab = Tab.Chunk;
    Reset();
    btnChunk.SetActive(false);
    chunkList.SetActive(true);
    if (!DRVChunk.isSetup) {
      UIManager.ShowOverlay("Spinner", null, null);
      StartCoroutine(_WaitToChunkSetup());
    }
  }

  IEnumerator _WaitToChunkSetup() {
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    DRVChunk.Setup();
    UIManager.CloseOverlay("Spinner");
  }

  /// <summary>
  /// Same pattern as OnMaterialList, applied to the seed button, list and view.
  /// </summary>
  public void OnSeedList() {
    tab = Tab.Seed;
    Reset();
    btnSoulSeeds.SetActive(false);
    seedList.SetActive(true);
    if (!DRVSeed.isSetup) {
      UIManager.ShowOverlay("Spinner", null, null);
      StartCoroutine(_WaitToSeedSetup());
    }
  }

  IEnumerator _WaitToSeedSetup() {
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    DRVSeed.Setup();
    UIManager.CloseOverlay("Spinner");
  }

  /// <summary>
  /// Same pattern as OnMaterialList, applied to the stone button, list and view.
  /// </summary>
  public void OnStoneList() {
    tab = Tab.Stone;
    Reset();
    btnMaterialStones.SetActive(false);
    stoneList.SetActive(true);
    if (!DRVStone.isSetup) {
      UIManager.ShowOverlay("Spinner", null, null);
      StartCoroutine(_WaitToStoneSetup());
    }
  }

  IEnumerator _WaitToStoneSetup() {
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    DRVStone.Setup();
    UIManager.CloseOverlay("Spinner");
  }

  /// <summary>
  /// Sets the flag the icon handlers check, so outside callers can suppress icon popups until
  /// UnLock is called.
  /// </summary>
  public void Lock() {
    isLock = true;
  }

  /// <summary>
  /// Also serves as the close callback of every evolve-info popup opened by the icon handlers.
  /// </summary>
  public void UnLock() {
    isLock = false;
  }
}
