/*
 * Holds one evolution material row: material id, material code, name, description, attribute,
 * tribe and rank, all read-only outside the class. Three makeInstance overloads build it from a
 * JSONObject, a string-keyed Dictionary or a MaterialTable row. In the JSON overloads,
 * isFromServer changes only the id and code keys ("materialId" and "materialCode" versus
 * "material_id" and "material_code"); the other five keys are the same. The table overload sets
 * MaterialCode to 0, and evolutionMasterData's table overload stores material ids in its code
 * fields. For table data, those code fields are therefore comparable to MaterialId, not
 * MaterialCode.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 獣神化素材マスターデータ
/// </summary>
public class evolutionMaterialMasterData
{
    private string name;
    private string description;

    /// <summary>
    /// Keeps construction inside the factories, which fill the auto-properties through their
    /// private setters.
    /// </summary>
    private evolutionMaterialMasterData() { }

	/// <summary>
    /// 素材一意ID
    /// </summary>
    public int MaterialId { get; private set; }
    
    /// <summary>
    /// 素材コード
    /// </summary>
    public int MaterialCode { get; private set; }

    /// <summary>
    /// 名前
    /// </summary>
    public string Name
    {
        get { return name; }
    }

    /// <summary>
    /// 説明
    /// </summary>
    public string Description
    {
        get { return description; }
    }

    /// <summary>
    /// 属性種別
    /// </summary>
    public int Attribute { get; private set; }

    /// <summary>
    /// 素材種類
    /// </summary>
    public int Tribe { get; private set; }

    /// <summary>
    /// レアリティ
    /// </summary>
    public int Rank { get; private set; }

	/// <summary>
	/// インスタンス作成
	/// </summary>
	public static evolutionMaterialMasterData makeInstance(JSONObject json,bool isFromServer,int i)
	{
		// Reads every key through JSONObject.GetInt and GetString; what a missing key yields
		// depends on JSONObject.
		evolutionMaterialMasterData instance = new evolutionMaterialMasterData();
		if(isFromServer ){
			instance.MaterialId = json.GetInt("materialId");
			instance.MaterialCode = json.GetInt("materialCode");
			instance.name = json.GetString("name");
			instance.description = json.GetString("description");
			instance.Attribute = json.GetInt("attribute");
			instance.Rank = json.GetInt("rank");
			instance.Tribe = json.GetInt("tribe");
		}else{
			instance.MaterialId = json.GetInt("material_id");
			instance.MaterialCode = json.GetInt("material_code");
			instance.name = json.GetString("name");
			instance.description = json.GetString("description");
			instance.Attribute = json.GetInt("attribute");
			instance.Rank = json.GetInt("rank");
			instance.Tribe = json.GetInt("tribe");
		}
		
		return instance;
	}

    /// <summary>
    /// Each field is set only when its key exists, so missing ints stay 0 and missing strings stay
    /// null. A present but null string value becomes an empty string through Convert.ToString.
    /// </summary>
    public static evolutionMaterialMasterData makeInstance(Dictionary<string, object> json, bool isFromServer, int i)
    {
        evolutionMaterialMasterData instance = new evolutionMaterialMasterData();
        if (isFromServer)
        {
            object obj;
            // Convert.ToInt32 accepts boxed numbers or numeric strings and throws FormatException
            // on other text.
            if (json.TryGetValue("materialId", out obj)) { instance.MaterialId = Convert.ToInt32(obj); }
            if (json.TryGetValue("materialCode", out obj)) { instance.MaterialCode = Convert.ToInt32(obj); }
            if (json.TryGetValue("name", out obj)) { instance.name = Convert.ToString(obj); }
            if (json.TryGetValue("description", out obj)) { instance.description = Convert.ToString(obj); }
            if (json.TryGetValue("attribute", out obj)) { instance.Attribute = Convert.ToInt32(obj); }
            if (json.TryGetValue("rank", out obj)) { instance.Rank = Convert.ToInt32(obj); }
            if (json.TryGetValue("tribe", out obj)) { instance.Tribe = Convert.ToInt32(obj); }
        }
        else
        {
            object obj;
            // Local rows differ from server rows only in how the id and code keys are spelled.
            if (json.TryGetValue("material_id", out obj)) { instance.MaterialId = Convert.ToInt32(obj); }
            if (json.TryGetValue("material_code", out obj)) { instance.MaterialCode = Convert.ToInt32(obj); }
            if (json.TryGetValue("name", out obj)) { instance.name = Convert.ToString(obj); }
            if (json.TryGetValue("description", out obj)) { instance.description = Convert.ToString(obj); }
            if (json.TryGetValue("attribute", out obj)) { instance.Attribute = Convert.ToInt32(obj); }
            if (json.TryGetValue("rank", out obj)) { instance.Rank = Convert.ToInt32(obj); }
            if (json.TryGetValue("tribe", out obj)) { instance.Tribe = Convert.ToInt32(obj); }
        }
        return instance;
    }

    /// <summary>
    /// インスタンス作成
    /// </summary>
    public static evolutionMaterialMasterData makeInstance(MaterialTable.MaterialData data)
    {
        evolutionMaterialMasterData instance = new evolutionMaterialMasterData();
        instance.MaterialId = data.MaterialId;
        // Set to 0 for every table row, so only MaterialId identifies a material built this way.
        instance.MaterialCode = 0;
        instance.name = data.Name;
        instance.description = data.Description;
        instance.Attribute = data.Attribute;
        instance.Rank = data.Rank;
        instance.Tribe = data.Tribe;
        return (instance);
    }

	/// <summary>
	/// ログに出力します
	/// </summary>
	public void DumpLog(int i)
	{
	}
}
