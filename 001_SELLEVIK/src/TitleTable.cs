/*
 * Serialized table asset of title rows, read through GetAllData, which hands out the stored array
 * itself. Each row keeps its values in public fields the serializer fills and exposes them through
 * read-only properties.
 */
using UnityEngine;
using SELLEVIK.Chopin.Script;

/// <summary>
/// Table asset of the player titles: each with its type, value, full and short name, description
/// and band.
/// </summary>
public class TitleTable : ScriptableObject
{
	[SerializeField]
	protected TitleData[] data_list = new TitleData[0];

	public TitleData[] GetAllData { get { return this.data_list; } }

	[CpLuaClass("TitleData")]

	[System.Serializable]
	public class TitleData
	{
		public int title_id_;
		public int type_;
		public int value_;
		public string name_ = string.Empty;
		public string simple_name_ = string.Empty;
		public string description_ = string.Empty;
		public int band_id_;
		public int version_;

		public int TitleId { get { return this.title_id_; } }
		public int Type { get { return this.type_; } }
		public int Value { get { return this.value_; } }
		public string Name { get { return this.name_; } }
		public string SimpleName { get { return this.simple_name_; } }
		public string Description { get { return this.description_; } }
		public int BandId { get { return this.band_id_; } }
		public int Version { get { return this.version_; } }
	}

}
