namespace Drarivan.Common
{
	internal class WorkerName
	{
		/// <summary>
		/// File names of the native imaging engine for 32-bit and 64-bit processes, the names the
		/// worker imports refer to.
		/// </summary>
		internal const string workerDLL = "Drarivan.ImagXpress10.Common.10.0.21.0.ssm";
		internal const string worker64DLL = "Drarivan.ImagXpress10.Common64.10.0.21.0.ssm";

		private WorkerName()
		{
		}
	}
}
