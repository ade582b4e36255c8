public enum AssetType
{
	/// <summary>
	/// Values count up from 0 in the order listed, so reordering shifts the stored numbers.
	/// </summary>
	TEXTURE = 0, //画像
	AUDIOCLIP,   //Audio
	MOVIE,       //Movie
	GAMEOBJECT,  //prefab
}
