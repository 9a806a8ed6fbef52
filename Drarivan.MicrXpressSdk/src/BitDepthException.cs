using System;

namespace Drarivan.MicrXpressSdk
{
	/// <summary>
	/// The bitmap's pixel format is not one the reader accepts.
	/// </summary>
	[Serializable]
	public class BitDepthException : Exception
	{
		public BitDepthException(string message) : base(message)
		{
		}
	}
}
