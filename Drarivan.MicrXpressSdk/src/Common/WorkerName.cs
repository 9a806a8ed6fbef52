namespace Drarivan.Common
{
	internal class WorkerName
	{
		/// <summary>
		/// File names of the native worker libraries for 32-bit and 64-bit processes, the names the
		/// worker imports refer to.
		/// </summary>
		internal const string workerDLL = "Drarivan.MICRXpress1.Common.1.0.19.0.ssm";
		internal const string worker64DLL = "Drarivan.MICRXpress1.Common64.1.0.19.0.ssm";

		private WorkerName()
		{
		}
	} // end class WorkerName

} // end namespace Drarivan.Common
