namespace SELLEVIK.Chopin.Core
{
	/// <summary>
	/// One field of a type that CpSerializeInfo lists for packing.
	/// </summary>
	internal struct CpFieldInfo
	{
	}
}
