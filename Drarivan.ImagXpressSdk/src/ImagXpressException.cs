/*
 * Thrown for a failed engine Result when no other exception is given.
 */
using System;

namespace Drarivan.ImagXpressSdk
{
	[Serializable]
	public class ImagXpressException : Exception
	{
		public ImagXpressException(string message) : base(message)
		{
		}
	}
}
