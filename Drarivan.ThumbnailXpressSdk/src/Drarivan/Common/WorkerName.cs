/*
 * Declares two constant file-name strings, workerDLL and worker64DLL, in a single holder class.
 */
namespace Drarivan.Common
{
    class WorkerName
    {
        public const string workerDLL =@"Drarivan.ThumbnailXpress3.Common.3.0.20.0.ssm";
        public const string worker64DLL = @"Drarivan.ThumbnailXpress3.Common64.3.0.20.0.ssm";
    }
}
