namespace Drarivan.ThumbnailXpressSdk
{
	/// <summary>
	/// Version of the native engine this assembly is built against; it is part of the engine's
	/// file and resource names (see Drarivan.Common.WorkerName).
	/// </summary>
	internal static class AssemblyInfo
	{
		internal const string WorkerVersion = "3.0.20.0";
	}
}
