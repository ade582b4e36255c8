// Stands in for the Facebook SDK's Open Graph action types of an app request.
namespace Facebook
{
	public sealed class OGActionType
	{
		public static readonly OGActionType AskFor = new OGActionType();

		private OGActionType()
		{
		}
	}
}
