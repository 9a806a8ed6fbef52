using System;

namespace Drarivan.ImagXpressSdk
{
	/// <summary>
	/// The licensing of a workspace. The engine keeps its state; no call reaches it yet.
	/// </summary>
	public class Licensing
	{
		internal Licensing(IntPtr worker)
		{
		}
	}
}
