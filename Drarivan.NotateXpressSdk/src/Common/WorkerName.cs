/*
 * Provides two constant worker file names; the class itself holds no state.
 */
namespace Drarivan.Common
{
	internal class WorkerName
	{
        public const string workerDLL = "Drarivan.NotateXpress10.Common.10.0.18.0.ssm";
        public const string worker64DLL = "Drarivan.NotateXpress10.Common64.10.0.18.0.ssm";

		public WorkerName()
		{
		}
	}
}
