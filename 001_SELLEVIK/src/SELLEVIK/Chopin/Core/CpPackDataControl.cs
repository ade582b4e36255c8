/*
 * Serialization record pairing a type with its field list, plus custom pack modes.
 */
namespace SELLEVIK.Chopin.Core
{
	internal struct CpSerializeInfo
	{
		public System.Type DataType;

		public System.Collections.Generic.List<CpFieldInfo> FieldList;
	}

	public enum CpCustomDataPackMode
	{
		Raw,
		Array,
		Map
	}
}
