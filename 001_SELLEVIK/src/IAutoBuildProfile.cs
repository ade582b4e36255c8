/// <summary>
/// Getters only: a display name, read and output paths, an output name, and compression, split, zip
/// and batch-number options.
/// </summary>
public interface IAutoBuildProfile
{
	string DisplayName
	{
		get;
	}

	string ReadPath
	{
		get;
	}

	string OutputPath
	{
		get;
	}

	string OutputName
	{
		get;
	}

	bool IsUncompressed
	{
		get;
	}

	int Split
	{
		get;
	}

	bool IsRemoveExtension
	{
		get;
	}

	bool UseZip
	{
		get;
	}

	int ZipSplit
	{
		get;
	}

	bool UseBatchNumbers
	{
		get;
	}
}
