using System.IO;

/// <summary>
/// The trailers (the tutorial's picture stories shown while a screen fades, FadeTrailerObject):
/// which one a fade shows, and whether their pictures have been downloaded.
/// </summary>
public class TrailerManager
{
	public enum TRAILER_STATE
	{
		NONE,
		FIRST_TRAILER,
		SECOND_TRAILER,
		THIRD_TRAILER,
		FOURTH_TRAILER,
		FIFTH_TRAILER,
		SIXTH_TRAILER,
		SEVENTH_TRAILER,
		EIGHTH_TRAILER,
		NINTH_TRAILER,
		TENTH_TRAILER,
	}

	/// <summary>
	/// The folder the tutorial's pictures are downloaded to (AssetManager.Tutorial).
	/// </summary>
	private const string TRAILER_IMAGE_PATH = "Images/Tutorial";

	/// <summary>
	/// True when the trailers' pictures are on the device, so a fade can show one.
	/// </summary>
	public static bool IsTrailerAvailable
	{
		get
		{
			string path = AssetManager.SavPath() + "/" + TRAILER_IMAGE_PATH;
			return Directory.Exists(path) && Directory.GetFiles(path).Length > 0;
		}
	}
}
