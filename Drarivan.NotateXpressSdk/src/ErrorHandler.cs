using System.Globalization;
using System.Runtime.InteropServices;

namespace Drarivan.NotateXpressSdk
{
	/// <summary>
	/// Throws for an error number of the annotation engine (3100: no session); the number is the
	/// exception's ErrorCode.
	/// </summary>
	internal static class ErrorHandler
	{
		internal static void HandleNotateError(int code)
		{
			throw new ExternalException(string.Format(CultureInfo.InvariantCulture, "The annotation engine failed with error {0}.", code), code);
		}
	}

	/// <summary>
	/// The engine's booleans are numbers, nonzero for true.
	/// </summary>
	internal static class HelperNX
	{
		internal static long Bool2Int64(bool value) { return value ? 1 : 0; }
		internal static bool Int642Bool(long value) { return value != 0; }
		internal static int Bool2Int32(bool value) { return value ? 1 : 0; }
		internal static bool Int322Bool(int value) { return value != 0; }
	}
}
