using UnityEngine;

/// <summary>
/// The camp's warning that the mana is short for a power-up: "yes" in the returned data sends
/// the player to the mana shop.
/// </summary>
public class PopupEnhanceRequireMana : UIWindow
{
    public void OnClick_Yes()
    {
        AddToReturnData("yes", true);
        Hide();
    }

    public void OnClick_No()
    {
        Hide();
    }
}
