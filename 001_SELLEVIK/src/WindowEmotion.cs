/*
 * Shows a palette of chat emotion buttons and returns the emotion id the user taps. Initialize
 * fills each button texture from ChatManager, using the caller's "customIndices" as a slot-to-id
 * map when one is given, and applies an optional panel depth and layer. OnClickEmotion maps the
 * 1-based button index the same way, stores the result as "IconIndex" in the return data and
 * closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindowEmotion : UIWindow
{
    #region UI Variables

    [SerializeField]
    private UIPanel m_panel;

    [SerializeField]
    private UITexture[] m_buttonTextures;

    #endregion

    /// <summary>
    /// Optional map from button slot to emotion id. When it is null, slot i shows id i+1.
    /// </summary>
    private int[] m_customIndices;


    #region MonoBehaviour Methods

    #endregion

    #region Public Properties

    #endregion

    #region Public Methods
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        //モーダル起動されたWindowCommonMenuと同じパネルを参照して深度を設定するための情報を取得
        int panelDepth = UIUtil.GetData(data, "panelDepth", -1);

        // Applied only when the depth is positive, so the -1 default keeps the prefab's depth.
        if (panelDepth > 0) if (m_panel != null) m_panel.depth = panelDepth;

        int panelLayer = UIUtil.GetData(data, "panelLayer", -1);
        // Layer 0 is accepted here, unlike a depth of 0.
        if (panelLayer >= 0 && m_panel != null) m_panel.gameObject.layer = panelLayer;

        
        m_customIndices = UIUtil.GetData<int[]>(data, "customIndices", null);

        // ボタン表示更新
        for (int i = 0; i < m_buttonTextures.Length; i++)
        {
            // For example, customIndices {5, 2} with four buttons gives ids 5, 2, 3 and 4.
            int emotionId = m_customIndices != null && i < m_customIndices.Length ?
                m_customIndices[i] : i + 1;
            setEmotion(m_buttonTextures[i], emotionId);
        }
        
    }

    private void setEmotion(UITexture t, int id)
    {
        if (t == null)
            return;

        t.mainTexture = ChatManager.Instance.GetEmotionTexture(id);
    }

    /// <summary>
    /// Reapplies only the depth, not the layer.
    /// </summary>
    protected override void OnUpdateData(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.OnUpdateData(data, cb);

        //モーダル起動されたWindowCommonMenuと同じパネルを参照して、深度を調整しなおす
        int panelDepth = UIUtil.GetData(data, "panelDepth", -1);

        if (panelDepth > 0) if (m_panel != null) m_panel.depth = panelDepth;
    }

    public void OnClickEmotion(int IconIndex)
    {
        // IconIndex is 1-based. With {5, 2}, button 1 returns 5 and button 3 returns 3.
        int realIndex = m_customIndices != null &&
            (IconIndex - 1) >= 0 &&
            (IconIndex - 1) < m_customIndices.Length ?
            m_customIndices[IconIndex - 1] : IconIndex;

        // The return data is stored before Hide so it is already in place when the window closes.
        AddToReturnData("IconIndex", realIndex);
        Hide();
    }

    public override void Hide()
    {
        //キャンセル音
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_CANCEL, false, false, 3);
        
        base.Hide();
    }


    #endregion
}
