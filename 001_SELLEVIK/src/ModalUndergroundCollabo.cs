/*
 * Supplies the collabo variant of the underground additional-world modal. It hands the shared base
 * class the collabo gate, layer and stage tables from WorldData, plus localized titles, a help
 * URL, a white normal fade, attribute colours and the order of opening steps. After the base
 * setup, AddInit fills the logo, trade-coin and list-button textures. SetupBg loads the collabo
 * background assets. OnTapCoinExchange opens the trade popup for the current gate's exchange type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModalUndergroundCollabo : ModalAdditionalWorldBase<CollaboGateInfo, CollaboLayerInfo, CollaboStageInfo>
{
    //---------------------------------
    #region private member

    [SerializeField, Header("For Collabo")]
    protected UITexture LogoTexture;
    [SerializeField]
    protected UITexture BgTexture;

    [SerializeField]
    protected UITexture TradeTexture;

    [SerializeField]
    protected UITexture ListTexture;

    #endregion

    /// <summary>
    /// Tells the base class which event kind this modal drives. The three dictionaries below are
    /// taken from the collabo tables of WorldData to match it.
    /// </summary>
    protected override AdditionalWorldUtil.EventType EventType { get { return AdditionalWorldUtil.EventType.Collabo; } }
    /// <summary>
    /// Keyed by int; returns null instead of throwing when WorldData has not been set yet.
    /// </summary>
    protected override Dictionary<int, CollaboGateInfo> GateDic
    {
        get { return WorldData == null ? null : WorldData.CollaboGateDic; }
    }

    /// <summary>
    /// Two levels of int keys lead to one layer info each; null while WorldData is unset.
    /// </summary>
    protected override Dictionary<int, Dictionary<int, CollaboLayerInfo>> LayerDic
    {
        get { return WorldData == null ? null : WorldData.CollaboLayerDic; }
    }

    /// <summary>
    /// Two levels of int keys lead to a list of stage infos; null while WorldData is unset.
    /// </summary>
    protected override Dictionary<int, Dictionary<int, List<CollaboStageInfo>>> StageDic
    {
        get { return WorldData == null ? null : WorldData.CollaboStageDic; }
    }

    protected override string LayerListTitle
    {
        get { return UIManager.LocalizeKey("COLLABO_LAYER_LIST"); }
    }

    protected override string HelpUrl
    {
        get { return APIAgent.Instance.GetUrl(APIAgent.URL.URL_UNDERGROUND_COLLABO_HELP); }
    }

    protected override string HelpTitle
    {
        get { return UIManager.LocalizeKey("COLLABO_QUEST_TEXT"); }
    }

    protected override OverlayUndergroundfade.FADETYPE FadeType
    {
        get { return OverlayUndergroundfade.FADETYPE.NORMAL_FADE; }
    }

    protected override Color FadeColor
    {
        get { return Color.white; }
    }

    protected override Dictionary<string, Color> AttributeColor
    {
        get
        {

            // Built on the first read and kept in _AttributeColor, so later reads return that same
            // dictionary instead of allocating a new one.
            if (_AttributeColor == null)
            {
                _AttributeColor = new Dictionary<string, Color>
                {
                    { "_MainColor", new Color(0.0f, 0.0f, 0.5f, 1.0f) },
                    { "_Sub1Color", new Color(0.0f, 0.5f, 0.0f, 1.0f) },
                    { "_Sub2Color", new Color(0.5f, 0.0f, 0.0f, 1.0f) },
                    { "_SpecColor", Color.black },
                    { "_FogColor", Color.black }
                };
            }

            return _AttributeColor;
        }
    }

    protected override List<OpeningStatus> StatusList
    {
        get
        {
            // A fresh list is built on every read. The opening runs through these steps in this
            // order, with the two collabo sub-tutorials placed around the collabo help step.
            return new List<OpeningStatus>
            {
                OpeningStatus.Wait,
                OpeningStatus.CollaboFirstSubTuto,
                OpeningStatus.CollaboHelp,
                OpeningStatus.CollaboSecondSubTuto,
                OpeningStatus.Scroll,
                OpeningStatus.Release,
                OpeningStatus.Finish,
            };
        }
    }

    /// <summary>
    /// SetupTrade reads GateInfo, so the gate info has to be available by the time this runs.
    /// </summary>
    protected override void AddInit()
    {
        SetupLogo();
        SetupTrade();
        SetupListButton();
    }

    protected override void SetupBg()
    {
        // The confirm background is fetched before the BgTexture check, so it is still set when no
        // background widget is assigned.
        m_confirmBackground = AssetManager.Underground.GetTexture("Underground_QuestConfirm_Bg_Collabo");
        if (BgTexture == null)
        {
            return;
        }
        AssetManager.Underground.SetTexture(BgTexture, "Underground_bg_Collabo");
    }

    private void SetupLogo()
    {
        AssetManager.Underground.SetTexture(LogoTexture, "underground_collabo_logo_1");
    }

    private void SetupTrade()
    {
        // Shows the texture of the item whose id is CoinItemId on the current gate.
        AssetManager.SetItemTexture(GateInfo.CoinItemId, TradeTexture);
    }

    private void SetupListButton()
    {
        AssetManager.Underground.SetTexture(ListTexture, "underground_icon_collabo1");
    }

    public void OnTapCoinExchange()
    {
        // Public so a UI event can call it; the gate's ExchangeType is passed to PopupTrade under
        // the key "Type".
        var args = new Dictionary<string, object>();
        args.Add("Type", GateInfo.ExchangeType);
        UIManager.ShowModal("PopupTrade", args);
    }
}
