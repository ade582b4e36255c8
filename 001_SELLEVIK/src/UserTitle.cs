/*
 * Fills a title display from TitleTable data: a label with the full or short name, a crown sprite
 * chosen from the title's type and value, and a sub texture showing either a monster icon or a
 * tinted attribute icon. Each of the three widgets may be absent and is then skipped, and a
 * missing title hides every widget supplied.
 */
using UnityEngine;

public class UserTitle
{
    /// <summary>
    /// Values are cast from TitleData.Type: NONE is -1, MONSTER 0, ELEMENTAL 1, NATIONAL 2,
    /// PARTICULAR_COPPER 3, PARTICULAR_SILVER 4.
    /// </summary>
    public enum TitleType
    {
        NONE = -1,
        MONSTER,
        ELEMENTAL,
        NATIONAL,
        PARTICULAR_COPPER, // 指定銅
        PARTICULAR_SILVER, // 指定銀
    }

    /// <summary>
    /// Tint for copper attribute icons; the three-argument constructor leaves alpha at 1.
    /// </summary>
    private static Color CopperColor = new Color(1.0f,0.27f, 0.125f);

    public static string GetTitleSpriteName(TitleType type, int value)
    {
        switch (type)
        {
            case TitleType.NATIONAL:
                return "PVP_Crown_007";
            case TitleType.ELEMENTAL:
                // Elemental titles shift the value by one, so value 2 gives "PVP_Crown_003".
                int chartid = 1;
                chartid += value;
                return "PVP_Crown_" + chartid.ToString("D3");
            case TitleType.PARTICULAR_SILVER:
                return "PVP_Crown_000";
            case TitleType.PARTICULAR_COPPER:
            case TitleType.MONSTER:
                return "PVP_Crown_001";
        }
        // NONE and unlisted types give an empty string, which SetupTitle still assigns as the
        // sprite name.
        return string.Empty;
    }

    /// <summary>
    /// Looks the title up by ID and delegates; a null result hides the widgets.
    /// </summary>
    public static void SetupTitle(UILabel text, UISprite main, UITexture sub, int titleId, bool isSimpleName = false)
    {
        TitleTable.TitleData data = MasterDataAssets.GetTitleById(titleId);
        SetupTitle(text, main, sub, data, isSimpleName);
    }

    public static void SetupTitle(UILabel text, UISprite main, UITexture sub, TitleTable.TitleData data, bool isSimpleName = false)
    {
        if (data == null)
        {
            // Unity object truthiness is used, so destroyed widgets are skipped as well as null
            // ones.
            if (text)
            {
                text.gameObject.SetActive(false);
            }
            if (main)
            {
                main.gameObject.SetActive(false);
            }
            if (sub)
            {
                sub .gameObject.SetActive(false);
            }
            return;
        }
        if (text)
        {
            if (isSimpleName)
            {
                text.text = data.SimpleName;
            }
            else
            {
                text.text = data.Name;
            }
            text.gameObject.SetActive(true);
        }
        if (main)
        {
            // The main sprite is set for every title type, including ones the sub texture hides.
            main.spriteName = GetTitleSpriteName((TitleType)data.Type, data.Value);
            main.gameObject.SetActive(true);
        }
        if (sub) 
        {
            TitleType type = (TitleType)data.Type;
            switch(type)
            {
                case TitleType.MONSTER: // モンスター
                    sub.gameObject.SetActive(true);
                    // Here the title's Value is used as the monster ID for the icon.
                    MonsterManager.SetMonsterIconTexture(data.Value, sub);
                    sub.color = Color.white;
                    break;
                case TitleType.PARTICULAR_COPPER: // 指定銅
                case TitleType.PARTICULAR_SILVER: // 指定銀
                    sub.gameObject.SetActive(true);
                    sub.subTexture = null;
                    // Value selects the attribute icon, padded to three digits: 4 gives
                    // "icon_Attribute_004"; silver keeps it white and copper tints it.
                    AssetManager.SetGeneralIcon("icon_Attribute_" + data.Value.ToString("D3"), sub);
                    if (type == TitleType.PARTICULAR_SILVER)
                    {
                        sub.color = Color.white;
                    }
                    else
                    {
                        sub.color = CopperColor;
                    }
                    break;
                // National, elemental and unknown types show no sub icon.
                default:
                    sub.gameObject.SetActive(false);
                    break;
            }
        }
    }
}
