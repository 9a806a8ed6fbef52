using System;
using System.Runtime.InteropServices;
using Drarivan.Common;
using Drarivan.Loader.Net;

namespace Drarivan.ImagXpressSdk
{
	/// <summary>
	/// P/Invoke surface of the native imaging engine, and the loading of the engine from this
	/// assembly's resources. The IX_ calls return a Result, 0 for success.
	/// </summary>
	internal class WorkerImports
	{
		private const string strImagGuid = "{8D4C2E71-0001-4B9A-A6F3-2C5E9B0D1A77}";

		//@cmember Pointer to the design time licensing function
		internal delegate bool DesignRunProc(int dwID);

		/// <summary>
		/// Receives the engine's events while a picture loads: type 0 points to a
		/// ProgressEventInfo, type 1 to an ImageStatusEventInfo.
		/// </summary>
		internal delegate void EventCallback(int type, IntPtr info);

		internal static void LoadWorkerDllFromResource()
		{
			WorkerLoader.Load(WorkerName.workerDLL, strImagGuid,
				"Drarivan.ImagXpressSdk." + (IntPtr.Size == 8 ? WorkerName.worker64DLL : WorkerName.workerDLL));
		}

		internal static bool IsWorkerDllLoaded()
		{
			return WorkerLoader.IsLoaded;
		}

		internal static void UnloadWorkerDll()
		{
			WorkerLoader.Unload();
		}

		/// <summary>
		/// Registers (or with null clears) the design-run callback; param goes to the engine as
		/// IX_UserDesignRun's lParam.
		/// </summary>
		internal static Result SetDesignRun(IntPtr workspace, DesignRunProc callback, int param)
		{
			return IX_UserDesignRun(workspace, 0, callback, param);
		}

		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_WrkrInit(out IntPtr workspace, string componentDll);
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_UserDesignRun(IntPtr workspace, int wParam, DesignRunProc callback, int lParam);
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_WrkrInit2(IntPtr workspace, int options);
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_WrkrDelete();
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_FreeWorkspace(IntPtr workspace);
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_GetDebug(IntPtr workspace, out bool enabled);
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_SetDebug(IntPtr workspace, bool enabled);
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_GetDebugLogFile(IntPtr workspace, out IntPtr fileName);
		[DllImport(WorkerName.workerDLL, CharSet = CharSet.Unicode)] internal static extern Result IX_SetDebugLogFile(IntPtr workspace, string fileName);
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_GetErrorLevel(IntPtr workspace, out DebugErrorLevel level);
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_SetErrorLevel(IntPtr workspace, DebugErrorLevel level);
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_GetProgressPercent(IntPtr workspace, out int percent);
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_SetProgressPercent(IntPtr workspace, int percent);
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_SetProgressEnabled(IntPtr workspace, bool enabled);
		[DllImport(WorkerName.workerDLL, CharSet = CharSet.Unicode)] internal static extern Result IX_LoadFile(IntPtr workspace, string fileName, EventCallback callback, out IntPtr image);
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_GetImageInfo(IntPtr image, out int width, out int height, out int bitsPerPixel, out double xResolution, out double yResolution);
		/// <summary>The picture's 32 bpp ARGB rows from the top; the engine owns them.</summary>
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_GetImageData(IntPtr image, out IntPtr pixels, out int stride);
		[DllImport(WorkerName.workerDLL)] internal static extern Result IX_FreeImage(IntPtr image);
	}
}
