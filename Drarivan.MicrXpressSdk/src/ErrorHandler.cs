using System.Globalization;
using System.Runtime.InteropServices;

namespace Drarivan.MicrXpressSdk
{
	/// <summary>
	/// Throws for an error number the MICR engine returned; the number is the exception's ErrorCode.
	/// </summary>
	internal static class ErrorHandler
	{
		internal static void HandleError(int number)
		{
			throw new ExternalException(string.Format(CultureInfo.InvariantCulture, "The MICR engine failed with error {0}.", number), number);
		}
	}
}
