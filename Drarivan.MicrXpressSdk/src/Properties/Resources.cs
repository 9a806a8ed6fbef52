namespace Drarivan.MicrXpressSdk.Properties
{
	/// <summary>
	/// The messages of the part's exceptions.
	/// </summary>
	internal static class Resources
	{
		internal const string InvalidBitmap = "The bitmap must be 24 bpp RGB, 8 bpp indexed or 1 bpp indexed.";
		internal const string InvalidIndex = "The index is outside the range of the collection.";
		internal const string TextLineNotParsed = "The text line has not been parsed.";
	}
}
