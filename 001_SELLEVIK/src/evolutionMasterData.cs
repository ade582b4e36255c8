/*
 * Holds one evolution recipe: the evolution id, the monster it applies to, five material codes
 * each paired by number with a count, and the gold needed. Three makeInstance overloads fill it
 * from a JSONObject, a string-keyed Dictionary or a MonsterEvolutionTable row. The first two use
 * camelCase keys when isFromServer is true and snake_case keys otherwise. The Dictionary overload
 * sets a missing count to 1 and the JSONObject overload passes 1 to GetInt for counts, while the
 * table overload copies counts unchanged. The gold value is read from the orb keys or NeedOrb.
 */
using System.Collections.Generic;

/// <summary>
/// 獣神化データ
/// </summary>
public class evolutionMasterData
{
	private int evolutionID;				// 獣神化ID
	private int monsterID;					// モンスターID
	/// <summary>
	/// Each code pairs with the count field of the same number below, so Material3Code goes with
	/// Material3Num.
	/// </summary>
	private int material1Code;				// 獣神化素材1
	private int material2Code;				// 獣神化素材2
	private int material3Code;				// 獣神化素材3
	private int material4Code;				// 獣神化素材4
	private int material5Code;				// 獣神化素材5

	// 獣神化素材の所持NUMを管理する
	private int material1Num;
	private int material2Num;
	private int material3Num;
	private int material4Num;
	private int material5Num;

    // 獣神化に必要なゴールド
    private int needMoney;              // 獣神化所持ゴールド
    private int needMoney_LvMax;        // Lv.MAX時の獣神化所持ゴールド
    
    /// <summary>
    /// コンストラクタ
    /// </summary>
    private evolutionMasterData(){}
    
    /// <summary>
    /// 獣神化ID
    /// </summary>
    public int EvolutionID
    {
        get { return evolutionID; }
    }
    
    /// <summary>
    /// モンスターID
    /// </summary>
    public int MonsterID
    {
        get { return monsterID; }
    }
    
    /// <summary>
    /// 獣神化素材1コード
    /// </summary>
    public int Material1Code
    {
        get { return material1Code; }
    }
    
    /// <summary>
    /// 獣神化素材2コード
    /// </summary>
    public int Material2Code
    {
        get { return material2Code; }
    }
    
    /// <summary>
    /// 獣神化素材3コード
    /// </summary>
    public int Material3Code
    {
        get { return material3Code; }
    }
    
    /// <summary>
    /// 獣神化素材4コード
    /// </summary>
    public int Material4Code
    {
        get{return material4Code;}
    }
    
    /// <summary>
    /// 獣神化素材5コード
    /// </summary>
    public int Material5Code
    {
        get{return material5Code;}
    }
    
    /// <summary>
    /// 獣神化素材1所持数
    /// </summary>
    public int Material1Num
    {
        get { return material1Num; }
    }
    
    /// <summary>
    /// 獣神化素材2所持数
    /// </summary>
    public int Material2Num
    {
        get { return material2Num; }
    }
    
    /// <summary>
    /// 獣神化素材3所持数
    /// </summary>
    public int Material3Num
    {
        get { return material3Num; }
    }
    
    /// <summary>
    /// 獣神化素材4所持数
    /// </summary>
    public int Material4Num
    {
        get{return material4Num;}
    }
    
    /// <summary>
    /// 獣神化素材5所持数
    /// </summary>
    public int Material5Num
    {
        get{return material5Num;}
    }

    /// <summary>
    /// 獣神化に必要なゴールド
    /// </summary>
    public int NeedMoney
    {
        // Returns the value read from "needOrb", "need_orb" or the table's NeedOrb.
        get{return needMoney;}
    }

    /// <summary>
    /// Lv.MAX時の獣神化に必要なゴールド
    /// </summary>
    public int NeedMoney_LvMax
    {
        get { return needMoney_LvMax; }
    }

	/// <summary>
	/// インスタンス作成
	/// </summary>
	public static evolutionMasterData makeInstance(JSONObject json,bool isFromServer,int i)
	{
		// Reads every key through JSONObject.GetInt; what a missing id, code or orb key yields
		// depends on JSONObject.
		evolutionMasterData instance = new evolutionMasterData();
		if(isFromServer ){
			// Server rows name the id "monsterEvolutionId" and use materialCode1 to materialCode5,
			// materialNum1 to materialNum5, and needOrb.
			instance.evolutionID = json.GetInt("monsterEvolutionId");
			instance.monsterID = json.GetInt("monsterId");
			instance.material1Code = json.GetInt("materialCode1");
			instance.material2Code = json.GetInt("materialCode2");
			instance.material3Code = json.GetInt("materialCode3");
			instance.material4Code = json.GetInt("materialCode4");
			instance.material5Code = json.GetInt("materialCode5");
			// Counts pass 1 as a second argument to GetInt, the same value the Dictionary overload
			// uses when a count key is missing.
			instance.material1Num = json.GetInt("materialNum1",1);
			instance.material2Num = json.GetInt("materialNum2",1);
			instance.material3Num = json.GetInt("materialNum3",1);
			instance.material4Num = json.GetInt("materialNum4",1);
			instance.material5Num = json.GetInt("materialNum5",1);
			// The gold cost comes from the "needOrb" key.
			instance.needMoney = json.GetInt("needOrb");
		}else{
			// Local rows use snake_case for every multi-word key, such as monster_evolution_id,
			// material_code1 and need_orb.
			instance.evolutionID = json.GetInt("monster_evolution_id");
			instance.monsterID = json.GetInt("monster_id");
			instance.material1Code = json.GetInt("material_code1");
			instance.material2Code = json.GetInt("material_code2");
			instance.material3Code = json.GetInt("material_code3");
			instance.material4Code = json.GetInt("material_code4");
			instance.material5Code = json.GetInt("material_code5");
			instance.material1Num = json.GetInt("material_num1",1);
			instance.material2Num = json.GetInt("material_num2",1);
			instance.material3Num = json.GetInt("material_num3",1);
			instance.material4Num = json.GetInt("material_num4",1);
			instance.material5Num = json.GetInt("material_num5",1);
			instance.needMoney = json.GetInt("need_orb");
		}
		
		return instance;
	}

    /// <summary>
    /// Ids, codes and the cost are set only when their keys are present and otherwise stay 0, while
    /// each count falls back to 1. For example, {"monsterId": 10, "materialCode1": 301} gives
    /// monsterID 10, material1Code 301, material2Code to material5Code 0, all five counts 1, and
    /// needMoney 0.
    /// </summary>
    public static evolutionMasterData makeInstance(Dictionary<string, object> json, bool isFromServer, int i)
    {
        evolutionMasterData instance = new evolutionMasterData();
        if (isFromServer)
        {
            object obj;
            // Convert.ToInt32 takes boxed numbers or numeric strings. Non-numeric text throws
            // FormatException, an out-of-range value throws OverflowException, and a double rounds
            // to even (2.5 becomes 2).
            if (json.TryGetValue("monsterEvolutionId", out obj)) { instance.evolutionID = System.Convert.ToInt32(obj); }
            if (json.TryGetValue("monsterId", out obj)) { instance.monsterID = System.Convert.ToInt32(obj); }
            if (json.TryGetValue("materialCode1", out obj)) { instance.material1Code = System.Convert.ToInt32(obj); }
            if (json.TryGetValue("materialCode2", out obj)) { instance.material2Code = System.Convert.ToInt32(obj); }
            if (json.TryGetValue("materialCode3", out obj)) { instance.material3Code = System.Convert.ToInt32(obj); }
            if (json.TryGetValue("materialCode4", out obj)) { instance.material4Code = System.Convert.ToInt32(obj); }
            if (json.TryGetValue("materialCode5", out obj)) { instance.material5Code = System.Convert.ToInt32(obj); }
            // A missing count becomes 1 rather than 0, so every slot reports a count of 1 even if
            // its code key was also absent.
            if (json.TryGetValue("materialNum1", out obj))
            {
                instance.material1Num = System.Convert.ToInt32(obj);
            }
            else
            {
                instance.material1Num = 1;
            }
            if (json.TryGetValue("materialNum2", out obj))
            {
                instance.material2Num = System.Convert.ToInt32(obj);
            }
            else
            {
                instance.material2Num = 1;
            }

            if (json.TryGetValue("materialNum3", out obj))
            {
                instance.material3Num = System.Convert.ToInt32(obj);
            }
            else
            {
                instance.material3Num = 1;
            }

            if (json.TryGetValue("materialNum4", out obj))
            {
                instance.material4Num = System.Convert.ToInt32(obj);
            }
            else
            {
                instance.material4Num = 1;
            }

            if (json.TryGetValue("materialNum5", out obj))
            {
                instance.material5Num = System.Convert.ToInt32(obj);
            }
            else
            {
                instance.material5Num = 1;
            }

            // Unlike the counts, a missing "needOrb" leaves needMoney at 0.
            if (json.TryGetValue("needOrb", out obj)) { instance.needMoney = System.Convert.ToInt32(obj); }
        }
        else
        {
            // Same steps as the server branch with snake_case key names; counts again fall back to
            // 1.
            object obj;
            if (json.TryGetValue("monster_evolution_id", out obj)) { instance.evolutionID = System.Convert.ToInt32(obj); }
            if (json.TryGetValue("monster_id", out obj)) { instance.monsterID = System.Convert.ToInt32(obj); }
            if (json.TryGetValue("material_code1", out obj)) { instance.material1Code = System.Convert.ToInt32(obj); }
            if (json.TryGetValue("material_code2", out obj)) { instance.material2Code = System.Convert.ToInt32(obj); }
            if (json.TryGetValue("material_code3", out obj)) { instance.material3Code = System.Convert.ToInt32(obj); }
            if (json.TryGetValue("material_code4", out obj)) { instance.material4Code = System.Convert.ToInt32(obj); }
            if (json.TryGetValue("material_code5", out obj)) { instance.material5Code = System.Convert.ToInt32(obj); }
            // Same fallback to 1 as the server branch, keyed by material_num1 to material_num5.
            if (json.TryGetValue("material_num1", out obj))
            {
                instance.material1Num = System.Convert.ToInt32(obj);
            }
            else
            {
                instance.material1Num = 1;
            }
            if (json.TryGetValue("material_num2", out obj))
            {
                instance.material2Num = System.Convert.ToInt32(obj);
            }
            else
            {
                instance.material2Num = 1;
            }

            if (json.TryGetValue("material_num3", out obj))
            {
                instance.material3Num = System.Convert.ToInt32(obj);
            }
            else
            {
                instance.material3Num = 1;
            }

            if (json.TryGetValue("material_num4", out obj))
            {
                instance.material4Num = System.Convert.ToInt32(obj);
            }
            else
            {
                instance.material4Num = 1;
            }

            if (json.TryGetValue("material_num5", out obj))
            {
                instance.material5Num = System.Convert.ToInt32(obj);
            }
            else
            {
                instance.material5Num = 1;
            }
            // A missing "need_orb" leaves needMoney at 0.
            if (json.TryGetValue("need_orb", out obj)) { instance.needMoney = System.Convert.ToInt32(obj); }
        }

        return instance;
    }


    /// <summary>
    /// インスタンス作成
    /// </summary>
    public static evolutionMasterData makeInstance(MonsterEvolutionTable.MonsterEvolutionData data)
    {
        // The table row's MaterialId1 to MaterialId5 fill the material code fields, so codes built
        // here hold material ids. Counts are copied without the fallback to 1, so a 0 count in the
        // table stays 0.
        evolutionMasterData instance = new evolutionMasterData()
        {
            evolutionID = data.MonsterEvolutionId,
            monsterID = data.MonsterId,

            material1Code = data.MaterialId1,
            material2Code = data.MaterialId2,
            material3Code = data.MaterialId3,
            material4Code = data.MaterialId4,
            material5Code = data.MaterialId5,

            material1Num = data.MaterialNum1,
            material2Num = data.MaterialNum2,
            material3Num = data.MaterialNum3,
            material4Num = data.MaterialNum4,
            material5Num = data.MaterialNum5,

            needMoney = data.NeedOrb
        };

        return (instance);
    }


	/// <summary>
	/// ログに出力します
	/// </summary>
	public void DumpLog(int i)
	{
	}
}
