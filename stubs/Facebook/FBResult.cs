// Stands in for the Facebook SDK's FBResult: the text a call answers with.
public class FBResult
{
	public string Text { get; private set; }

	public FBResult(string text)
	{
		this.Text = text;
	}
}
