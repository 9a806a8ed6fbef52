using System;
using System.Globalization;

namespace Drarivan.ImagXpressSdk
{
	/// <summary>
	/// Throws for a Result the engine returned: the exception given, or an ImagXpressException.
	/// </summary>
	internal static class ErrorHandler
	{
		internal static void HandleError(object sender, Result result)
		{
			HandleError(sender, result, string.Format(CultureInfo.InvariantCulture, "The imaging engine failed: {0}.", result), null);
		}

		internal static void HandleError(object sender, Result result, string message, Exception exception)
		{
			throw exception ?? new ImagXpressException(message);
		}
	}
}
