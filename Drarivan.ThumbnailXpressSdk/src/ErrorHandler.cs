namespace Drarivan.ThumbnailXpressSdk
{
	/// <summary>
	/// Turns an engine failure into the exception its caller throws.
	/// </summary>
	internal static class ErrorHandler
	{
		internal static ThumbnailXpressException HandleLibraryError(ErrorInfo errorInfo)
		{
			return new ThumbnailXpressException(errorInfo);
		}

		internal static ThumbnailXpressException HandleLibraryError(string message)
		{
			return new ThumbnailXpressException(message);
		}

		internal static ThumbnailXpressException HandleLibraryError(int number, string message)
		{
			return new ThumbnailXpressException(message, number);
		}
	}
}
