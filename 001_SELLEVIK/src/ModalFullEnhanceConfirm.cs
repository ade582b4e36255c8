/*
 * Shows a confirmation modal for a full enhance, filling the level and mana labels from the string
 * values passed in at open. Accept adds "Accept" = true to the return data before closing; Cancel
 * closes without it, so the caller reads a missing key as a cancel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModalFullEnhanceConfirm : UIWindow
{
    [SerializeField]
    private UILabel m_levelLabel;

    [SerializeField]
    private UILabel m_manaLabel;

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        if (m_data != null)
        {
            if (m_data.ContainsKey("Level"))
            {
                // The value must be a string; the direct cast throws for any other type stored
                // under this key.
                m_levelLabel.text = (string)m_data["Level"];
            }

            if (m_data.ContainsKey("Mana"))
            {
                m_manaLabel.text = (string)m_data["Mana"];
            }
        }
    }

    public void OnClick_Accept()
    {
        AddToReturnData("Accept", true);
        Hide();
    }

    public void OnClick_Cancel()
    {
        Hide();
    }
}
