/// <summary>
/// Wraps a draw's result items in an array that starts empty; the setter accepts any array,
/// including null.
/// </summary>
public class GachaResultData
{
	private GachaResultItem[] gachaResultItems;

	public GachaResultData() {
		gachaResultItems = new GachaResultItem[0];
	}

	public GachaResultItem[] GachaResultItems {
		get { return gachaResultItems; }
		set { gachaResultItems = value; }
	}

	public void DumpLog( int id )
	{
	}
}
