/*
 * Declares the managed entry points into a native worker library and controls loading and
 * unloading it through a loader object. Every TN_ import binds by one file name, built from
 * AssemblyInfo.WorkerVersion. Nearly all take as first argument an IntPtr instance handle of the
 * kind TN_Initialize returns through its first out parameter. Results come back as int codes,
 * while ErrorInfo, ItemInfo, FilterItemInfo and SystemTime objects or StringBuilder buffers carry
 * richer data in and out. LoadWorkerDllFromResource and UnloadWorkerDll share a lock, a loaded
 * flag and one loader instance, so a successful load is not repeated until an unload succeeds.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace Drarivan.ThumbnailXpressSdk 
{	
	/// <summary>
	/// Static-only holder: the private constructor further down blocks instances, so the fields and
	/// extern methods here are shared by every caller in the AppDomain.
	/// </summary>
	internal class WorkerImports 
	{
		#region Constants

		//
		// other Win32 constants
		//
		public const int MAX_PATH = 260;							//windef.h
		/// <summary>
		/// The 2048 path characters here and the 32 scheme characters below are the two large parts
		/// of the URL limit computed further down.
		/// </summary>
		public const int INTERNET_MAX_PATH_LENGTH = 2048;			//wininet.h
		public const int INTERNET_MAX_SCHEME_LENGTH = 32;			//wininet.h
		/// <summary>
		/// Four extra characters for the separators named in the trailing comment, counted between
		/// the scheme and the path in the URL limit.
		/// </summary>
		public const int SIZEOF_COLON_BACKSLASH = 4;				//account for ':', '\\', '/', '/';			

		/// <summary>
		/// Sum of the three parts above: 32 + 4 + 2048 = 2084 characters.
		/// </summary>
		public const int INTERNET_MAX_URL_LENGTH = (INTERNET_MAX_SCHEME_LENGTH+SIZEOF_COLON_BACKSLASH+INTERNET_MAX_PATH_LENGTH);


		#endregion
		
		#region Variables		
		/// <summary>
		/// Handed unchanged to the loader as the second argument of its initialize call in
		/// LoadWorkerDllFromResource; nothing in this class reads or interprets its contents.
		/// </summary>
		private const string			strTNailGuid = "{362145B0-A004-4818-AA71-CD13E9D56060}";

		/// <summary>
		/// Private monitor object. Both LoadWorkerDllFromResource and UnloadWorkerDll take it, so a
		/// load and an unload on different threads never interleave their reads and writes of
		/// workerDllLoaded and workerLoader.
		/// </summary>
		private static Object			thisLock = new Object();
		/// <summary>
		/// Becomes true only after the loader's initialize call returns without throwing, and goes
		/// back to false only when terminate reports success; this flag is what turns repeated load
		/// calls into no-ops.
		/// </summary>
		private static bool				workerDllLoaded = false;
		/// <summary>
		/// Stays null until the first load attempt. Each attempt that finds the flag false replaces
		/// it with a new instance, which UnloadWorkerDll and the load error handler then call back
		/// into.
		/// </summary>
		private static Loader.Net.WorkerLoader	workerLoader;

		//@cmember Pointer to the design time licensing function
		internal delegate bool DesignRunProc(IntPtr pUser);

		#endregion

		#region DLL Imports
        
		/// <summary>
		/// Declared without CharSet or SetLastError, so the runtime binds it with default ANSI
		/// marshaling and Marshal.GetLastWin32Error will not report why it failed; the Win32
		/// function returns a module handle, or IntPtr.Zero on failure.
		/// </summary>
		[DllImport("kernel32.dll")]
		static extern IntPtr LoadLibrary(string strDllName);

		// Functions

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_Initialize(out IntPtr ID,  out IntPtr pPeg, IntPtr hwnd, string componentDllName, [In][Out]  ErrorInfo errorInfo);

		/// <summary>
		/// Like every worker import here, this binds to the same file name GetWorkerDllName
		/// returns. The IntPtr ID is the instance handle TN_Initialize wrote to its first out
		/// parameter, and the int result is the only failure signal, since no ErrorInfo is passed.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_Shutdown(IntPtr ID); 

		/// <summary>
		/// Same shape as TN_Shutdown: handle in, int status out, with no ErrorInfo, so any failure
		/// shows only in the return code.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_Destroy(IntPtr ID); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetBackgroundColor(IntPtr ID, int value); 

		/// <summary>
		/// Colors travel as plain 32-bit ints. Getters use out parameters, which the marshaler
		/// copies back after the call returns, so the caller's variable needs no initial value.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetTextBackgroundColor(IntPtr ID, out int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetTextBackgroundColor(IntPtr ID, int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetSelectBackgroundColor(IntPtr ID, out int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetSelectBackgroundColor(IntPtr ID, int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetForeColor(IntPtr ID, int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetCellSpacingColor(IntPtr ID, out int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetCellSpacingColor(IntPtr ID, int value); 

		/// <summary>
		/// After ID, the parameters follow the field order of the Win32 LOGFONT structure, passed
		/// one by one rather than as a struct. FaceName uses default ANSI string marshaling because
		/// no CharSet is given.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFont(IntPtr ID,
			int Height,   
			int Width,    
			int Escapement,  
			int Orientation,  
			int Weight,    
			int Italic,    
			int Underline,   
			int StrikeOut,   
			int CharSet,   
			int OutPrecision, 
			int ClipPrecision,
			int Quality,   
			int PitchAndFamily, 
			string FaceName); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetBorderStyle(IntPtr ID, out int Style); 

		/// <summary>
		/// Setters that can reject a value take an ErrorInfo marked [In][Out]. For a class argument
		/// this makes the marshaler copy fields written by native code back into the managed
		/// object, which the default in-only direction would not do.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetBorderStyle(IntPtr ID, int Style, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetCellHeight(IntPtr ID, out int Height); 

		/// <summary>
		/// Cell size, spacing, border width and margin setters all follow this pattern: int value
		/// in, ErrorInfo for details, int result; their getters return the value through a bare out
		/// int with no ErrorInfo.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetCellHeight(IntPtr ID, int Height, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetCellHorizontalSpacing(IntPtr ID, out int Spacing); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetCellHorizontalSpacing(IntPtr ID, int Spacing, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetCellBorderColor(IntPtr ID, out int Color); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetCellBorderColor(IntPtr ID, int Color); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetCellBorderWidth(IntPtr ID, out int Width); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetCellBorderWidth(IntPtr ID, int Width, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetCellVerticalSpacing(IntPtr ID, out int Spacing); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetCellVerticalSpacing(IntPtr ID, int Spacing, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetCellWidth(IntPtr ID, out int Width); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetCellWidth(IntPtr ID, int Width, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetDebugLogging(IntPtr ID, out int value); 

		/// <summary>
		/// Flags such as this one are declared as int rather than bool, so the raw integer crosses
		/// the boundary in both directions with no boolean conversion applied.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetDebugLogging(IntPtr ID, int value); 

		/// <summary>
		/// The StringBuilder is a caller-allocated buffer that native code writes into, and Size is
		/// the most characters it may write, so Size should not exceed the builder's Capacity. The
		/// same buffer-plus-length pattern recurs in every string getter below.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetDebugLogFilename(IntPtr ID, StringBuilder value, int Size); 

		/// <summary>
		/// String setters without MarshalAs pass a null-terminated ANSI copy of the string that
		/// lives only for the duration of the call.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetDebugLogFilename(IntPtr ID, string value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetDescriptorAlignment(IntPtr ID, out int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetDescriptorAlignment(IntPtr ID, int value, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetDescriptorDisplay(IntPtr ID, out int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetDescriptorDisplay(IntPtr ID, int value, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetErrorAction(IntPtr ID, out int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetErrorAction(IntPtr ID, int value, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetLoggingLevel(IntPtr ID, out int level); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetLoggingLevel(IntPtr ID, int val, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetMaxBitDepth(IntPtr ID, out int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetMaxBitDepth(IntPtr ID, int value, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetMaxThreadCount(IntPtr ID, out int value); 

		/// <summary>
		/// Like the other setters that carry ErrorInfo, this reports rejection of the value both
		/// through the returned int and through fields copied back into errorInfo.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetMaxThreadCount(IntPtr ID, int value, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetScrollDirection(IntPtr ID, out int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetScrollDirection(IntPtr ID, int value, [In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Returns a position index, not a unique item ID. The item imports further down keep the
		/// two apart by parameter name: Index for positions, ItemID or UniqueItemID for
		/// identifiers.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetTopVisibleItem(IntPtr ID, out int index); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetVisibleColumnCount(IntPtr ID, out int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetVisibleRowCount(IntPtr ID, out int value); 

		/// <summary>
		/// The four out values come back in Win32 RECT order: left, top, right, bottom.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetDisplayRect(IntPtr ID, out int left, out int top, out int right, out int bottom); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetLeftMargin(IntPtr ID, out int Margin); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetLeftMargin(IntPtr ID, int Margin, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetTopMargin(IntPtr ID, out int Margin); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetTopMargin(IntPtr ID, int Margin, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetRightMargin(IntPtr ID, out int Margin); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetRightMargin(IntPtr ID, int Margin, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetBottomMargin(IntPtr ID, out int Margin); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetBottomMargin(IntPtr ID, int Margin, [In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Boolean-style options from here on pair a setter taking an int with a getter returning
		/// an out int, following the same int-as-flag convention as the debug logging flag.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetEnableDefaultIcon(IntPtr ID, out int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetEnableDefaultIcon(IntPtr ID, int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetShowHourglass(IntPtr ID, out int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetShowHourglass(IntPtr ID, int value); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetRequestDurationThreshold(IntPtr ID, int duration, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetRequestDurationThreshold(IntPtr ID, out int duration); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetHungRequestTimeoutThreshold(IntPtr ID, int timeout, [In][Out] ErrorInfo errorInfo); 
		
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetHungRequestTimeoutThreshold(IntPtr ID, out int timeout); 
		
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetPreserveBlackEnabled(IntPtr ID, int bEnabled); 
		
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetPreserveBlackEnabled(IntPtr ID, out int bEnabled); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetCameraRawEnabled(IntPtr ID, int bEnabled); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetCameraRawEnabled(IntPtr ID, out int bEnabled); 

		/// <summary>
		/// The FTP, proxy and PDF password setters accept an ErrorInfo, while their getters only
		/// fill a StringBuilder of the given Length and report through the int result.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFTPUserName(IntPtr ID, string FTPUserName, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFTPUserName(IntPtr ID, StringBuilder FTPUserName, int Length); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFTPPassword(IntPtr ID, string FTPPassword, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFTPPassword(IntPtr ID, StringBuilder FTPPassword, int Length); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetProxyServer(IntPtr ID, string ProxyServer, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetProxyServer(IntPtr ID, StringBuilder ProxyServer, int Length); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetPDFPassword(IntPtr ID, string PDFPassword, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetPDFPassword(IntPtr ID, StringBuilder PDFPassword, int Length); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetDblClickDirDrillDown(IntPtr ID, int bDblClickDirDrillDown); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetDblClickDirDrillDown(IntPtr ID, out int bDblClickDirDrillDown); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetEnableInterComponentInternalDragDrop(IntPtr ID, int bEnableInterComponentInternalDragDrop); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetEnableInterComponentInternalDragDrop(IntPtr ID, out int bEnableInterComponentInternalDragDrop); 
        
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetEnableIntraComponentInternalDragDrop(IntPtr ID, int bEnableIntraComponentInternalDragDrop); 
		
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetEnableIntraComponentInternalDragDrop(IntPtr ID, out int bEnableIntraComponentInternalDragDrop); 
		
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetEnableAsDragSourceForExternalDragDrop(IntPtr ID, int bEnableAsDragSourceForExternalDragDrop); 
		
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetEnableAsDragSourceForExternalDragDrop(IntPtr ID, out int bEnableAsDragSourceForExternalDragDrop); 
		
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetEnableAsDropTargetForExternalDragDrop(IntPtr ID, int bEnableAsDropTargetForExternalDragDrop); 
		
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetEnableAsDropTargetForExternalDragDrop(IntPtr ID, out int bEnableAsDropTargetForExternalDragDrop); 
		
		/// <summary>
		/// Declared as a pair with TN_EndUpdate below; both take only the handle and report nothing
		/// beyond the returned int.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_BeginUpdate(IntPtr ID); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_EndUpdate(IntPtr ID); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_EnsureVisible(IntPtr ID, int Index, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_Cancel(IntPtr ID); 

		/// <summary>
		/// The index names a canceled item. As with TN_EnsureVisible above, an unusable index is
		/// reported through the int result and ErrorInfo.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_ResetCanceledItem(IntPtr ID, int CanceledItemIndex, [In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Takes a position index in and returns that item's rectangle as four out ints in RECT
		/// order, with ErrorInfo carrying details when the index cannot be used.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemRect(IntPtr ID, 
			int Index,
			out int left, 
			out int top, 
			out int right, 
			out int bottom, 
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Hit test: the X and Y coordinates go in and the matching Index comes out. Whether a hit
		/// was found is reported through the int result and ErrorInfo.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemIndexFromPoint(IntPtr ID, 
			int X,
			int Y,
			out int Index,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_Scroll(IntPtr ID,
			int scrollType,
			int Position,
			[In][Out] ErrorInfo errorInfo); 


		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_ShowScrollBar(IntPtr ID,
			int bShow,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Passing a delegate gives native code a function pointer to it. The garbage collector
		/// does not track that pointer, so the EventCallback instance must stay referenced from
		/// managed code as long as native code may invoke it. Dummy is forwarded as a raw pointer.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetEventCallback(IntPtr ID,	
			IntPtr Dummy,
			EventCallback CallbackFunction); 

		/// <summary>
		/// The EventType enum is marshaled as its underlying integer type, and bEnable follows the
		/// int-as-flag convention.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_EnableEvent(IntPtr ID,
			ThumbnailXpressEvents.EventType EventType,
			int bEnable); 

		/// <summary>
		/// Takes a window handle of the same kind as the hwnd passed to TN_Initialize, with
		/// ErrorInfo for rejection.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetWindow(IntPtr ID,
			IntPtr hwnd,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Looks an item up by position; TN_GetItemFromID below does the same by unique ID. Both
		/// fill the caller's ItemInfo, which [In][Out] copies back after the call.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItem(IntPtr ID,
			int Index,
			[In][Out] ItemInfo itemInfo,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemFromID(IntPtr ID,
			int ItemID,
			[In][Out] ItemInfo itemInfo,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Validity comes back as an int flag through the out parameter, with no ErrorInfo, so an
		/// unknown ID is not itself reported as an error here.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_IsItemIDValid(IntPtr ID,
			int ItemID,
			out int bIsItemValid); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemType(IntPtr ID,
			int UniqueItemID,
			[In][Out] ItemInfo itemInfo,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// The ThumbnailStatus out value is marshaled as the enum's underlying integer, so native
		/// and managed enum values must agree numerically.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemStatus(IntPtr ID,
			int UniqueItemID,
			out ThumbnailStatus status,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemCount(IntPtr ID,
			out int Count); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemPage(IntPtr ID,
			int UniqueItemID,
			out int Page,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// The explicit EntryPoint repeats the method name, so renaming the managed method would
		/// not change the export it binds to. ItemInfo is [In][Out], so the updated item
		/// description is copied back.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm", EntryPoint="TN_SetItemPage")] 
		internal extern static int TN_SetItemPage(IntPtr ID,
			int UniqueItemID,
			int Page,
			[In][Out] ItemInfo itemInfo,
			[In][Out] ErrorInfo errorInfo);

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemFilename(IntPtr ID,
			int UniqueItemID,
			StringBuilder Filename,
			int MaxLen,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// With UnmanagedType.BStr, the marshaler allocates a COM BSTR (length-prefixed UTF-16) for
		/// the call and frees it afterwards. This differs from the default ANSI strings used by the
		/// imports without MarshalAs.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm", EntryPoint="TN_SetItemFilename")] 
		internal extern static int TN_SetItemFilename(IntPtr ID, 
			int UniqueItemID,
			[MarshalAs(UnmanagedType.BStr)]
			string Filename,
			[In][Out] ItemInfo itemInfo,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemDescriptor(IntPtr ID,
			int UniqueItemID,
			StringBuilder Descriptor,
			int MaxLen,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Descriptor uses the same BSTR marshaling as TN_SetItemFilename, while
		/// TN_GetItemDescriptor above reads it back into a StringBuilder limited by MaxLen.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetItemDescriptor(IntPtr ID,
			int UniqueItemID,
			[MarshalAs(UnmanagedType.BStr)]
			string Descriptor,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemPdfPassword(IntPtr ID,
			int UniqueItemID,
			StringBuilder PdfPassword,
			int MaxLen,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetItemPdfPassword(IntPtr ID,
			int UniqueItemID,
			[MarshalAs(UnmanagedType.BStr)]
			string PdfPassword,
			[In][Out] ItemInfo itemInfo,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// HDib here and HBitmap below come back as raw IntPtr handles. TN_DisposeOfHBitmap is the
		/// import that accepts an HBITMAP back together with the instance handle.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemHDib(IntPtr ID,
			int UniqueItemID,
			[In][Out] ItemInfo itemInfo,
			out IntPtr HDib,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemHBitmap(IntPtr ID,
			int UniqueItemID,
			[In][Out] ItemInfo itemInfo,
			out IntPtr HBitmap,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_DisposeOfHBitmap(IntPtr ID,
			IntPtr HBitmap); 

		/// <summary>
		/// The [In] byte array is sent to native code only, and native code receives just a
		/// pointer, so length carries the count and must not exceed buffer.Length.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetItemLoadFromMemoryBuffer(IntPtr ID, 
			int UniqueItemID,
			[In]
			byte[] buffer,
			int length,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// No out count is declared. Any page count produced must come back through the int result
		/// or through the ItemInfo copied back by [In][Out].
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemPageCount(IntPtr ID,
			int UniqueItemID,
			[In][Out] ItemInfo itemInfo,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// ItemInfo has no direction attributes here, so as a class argument it is marshaled in
		/// only, and changes native code makes to it are not copied back. The same holds for
		/// TN_GetSelectedItemIndex.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetItemIndex(IntPtr ID,
			ItemInfo itemInfo,
			out int Index,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Inserts at Index and reports the resulting position through newIndex. bVerify is an int
		/// flag, and buffer/length follow the same in-only array plus explicit count rule as
		/// TN_SetItemLoadFromMemoryBuffer.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_AddItem(IntPtr ID,
			int Index,
			[In][Out] ItemInfo itemInfo,
			int bVerify,
			out int newIndex,
			[In]
			byte[] buffer,
			int length,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Filename goes as a BSTR, and ExpandMultiPage is an int flag. AddCount reports how many
		/// entries the call produced, which may differ from one when pages are expanded.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_AddFileItems(IntPtr ID,
			[MarshalAs(UnmanagedType.BStr)]
			string Filename,
			int InsertPosition,
			int ExpandMultiPage,
			out int AddCount,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Same shape as TN_AddFileItems without the multi-page flag; the directory path also goes
		/// as a BSTR.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_AddDirectoryItems(IntPtr ID,
			[MarshalAs(UnmanagedType.BStr)]
			string Directory,
			int InsertPosition,
			out int AddCount,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Removal by ItemInfo reports where the item was through RemovedItemIndex;
		/// TN_RemoveItemByIndex below takes the position directly and returns no index.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_RemoveItem(IntPtr ID,
			[In][Out]ItemInfo itemInfo,
			out int RemovedItemIndex,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_RemoveItemByIndex(IntPtr ID,
			int Index,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_ClearItems(IntPtr ID); 

		/// <summary>
		/// Two outputs: DidChange as an int flag and the resulting TotalItemCount, with ErrorInfo
		/// for failures during the refresh.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_RefreshItems(IntPtr ID,
			out int DidChange,
			out int TotalItemCount,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Declared as a lock/unlock pair on the item list; the selected-item list and the filter
		/// list below have matching pairs.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_EnumeratorLockItemList(IntPtr ID); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_EnumeratorUnlockItemList(IntPtr ID); 

		/// <summary>
		/// The selected-item imports mirror the item imports: count, get by index, add, remove by
		/// index or unique ID, clear, and a lock/unlock pair.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetSelectedItemCount(IntPtr ID,
			out int Count); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetSelectedItem(IntPtr ID,
			int Index,
			[In][Out] ItemInfo itemInfo,
			[In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// SelectionMode is read through an out enum and set by value; both are marshaled as the
		/// enum's underlying integer.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetSelectionMode(IntPtr ID,
			out SelectionMode selectionMode); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetSelectionMode(IntPtr ID,
			SelectionMode selectionMode,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_AddSelectedItem(IntPtr ID,
			int addIndex,
			[In][Out]ItemInfo itemInfo,
			out int newIndex,
			[In][Out] ErrorInfo errorInfo); 
    
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_RemoveSelectedItemByIndex(IntPtr ID,
			int itemIndex,
			[In][Out] ErrorInfo errorInfo); 
    
		/// <summary>
		/// Removing a selection by unique ID also reports the position it held, through
		/// RemovedItemIndex.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_RemoveSelectedItemByUniqueID(IntPtr ID,
			int uniqueID,
			out int RemovedItemIndex,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_ClearSelectedItems(IntPtr ID); 
    
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_EnumeratorLockSelectedItemList(IntPtr ID); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_EnumeratorUnlockSelectedItemList(IntPtr ID); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetSelectedItemIndex(IntPtr ID,
			ItemInfo itemInfo,
			out int Index,
			[In][Out] ErrorInfo errorInfo); 

		#region EVAL
		/// <summary>
		/// Eval mode is a plain int in both directions, with no ErrorInfo on either call.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetEvalMode(IntPtr ID, out int Mode); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetEvalMode(IntPtr ID, int Mode); 
        
		#endregion

		#region License

		/// <summary>
		/// Fills the StringBuilder up to SerialNumberSize characters, using the same
		/// buffer-and-size pattern as the other string getters.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetErrorString(IntPtr ID,
			StringBuilder strSerialNumber,
			int SerialNumberSize); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetIXEdition(IntPtr ID, out int edition); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetIXEdition(IntPtr ID, int edition); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetIXErrorStringDetail(IntPtr ID,
			StringBuilder snIXSerialNumber,
			int IXSerialNumberSize); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetPDFXErrorString(IntPtr ID,
			StringBuilder snPDFXSerialNumber,
			int PDFXSerialNumberSize); 

		/// <summary>
		/// Four ints passed by value; TN_SetIXLicenseCodes and TN_SetPDFLicenseCodes below take the
		/// same four-int shape.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetRuntimeLicense(IntPtr ID,
			int PW0,
			int PW1,
			int PW2,
			int PW3); 

		/// <summary>
		/// The string goes with default ANSI marshaling as a null-terminated copy valid only during
		/// the call.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetWebLicense(IntPtr ID, string LicString); 
        
		/// <summary>
		/// Unlike the other worker imports, this takes an Int32 rather than the IntPtr handle, plus
		/// a DesignRunProc delegate and an opaque IntPtr user value. As with the event callback,
		/// the delegate must stay referenced while native code can call it.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_DesignRun(Int32 dwID, DesignRunProc pfnDR, IntPtr dwUser); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetIXLicenseCodes(IntPtr ID,
			int PW0,
			int PW1,
			int PW2,
			int PW3); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetPDFLicenseCodes(IntPtr ID,
			int PW0,
			int PW1,
			int PW2,
			int PW3);

		/// <summary>
		/// ErrorInfo sits before the last parameter here, not last as in other imports, so the
		/// managed and native argument orders must match exactly. pdfxHdll is a raw handle passed
		/// through unchanged.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetPDFWorkerDLL(IntPtr ID,
			string Filename, 
			int PDFXVersion, 
			[In][Out] ErrorInfo errorInfo,
			IntPtr pdfxHdll); 

		/// <summary>
		/// Cache file name and path setters take default ANSI strings plus ErrorInfo; the matching
		/// getters fill a StringBuilder of the given Length.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetCacheFile(IntPtr ID,
			string Filename,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetCacheFile(IntPtr ID,
			StringBuilder Filename,
			int Length); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetCacheFilePath(IntPtr ID,
			string CacheFilePath,
			[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetCacheFilePath(IntPtr ID,
			StringBuilder CacheFilePath,
			int Length); 

		/// <summary>
		/// Memory and disk limits are set with ErrorInfo so a rejected value can be explained, and
		/// read back with a bare out int.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetCacheMemoryLimit(IntPtr ID,				
			int Limit,
			[In][Out] ErrorInfo errorInfo); 		

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetCacheMemoryLimit(IntPtr ID,				
			out int Limit); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetCacheDiskLimit(IntPtr ID,				
			int Limit,
			[In][Out] ErrorInfo errorInfo); 		

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetCacheDiskLimit(IntPtr ID,				
			out int Limit); 

		/// <summary>
		/// As with TN_SetItemPage, the explicit EntryPoint keeps the binding independent of the
		/// managed method name; the same applies to TN_CacheClearAll below.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm", EntryPoint="TN_CacheFlush")] 
		internal extern static int TN_CacheFlush(IntPtr ID); 		

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm", EntryPoint="TN_CacheClearAll")] 
		internal extern static int TN_CacheClearAll(IntPtr ID); 		
		//FilterEngine.
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterCount(IntPtr ID, out int Count); 

		/// <summary>
		/// Filters are addressed two ways: by FilterItemIndex here and in the item calls further
		/// down, and by FilterName string in the per-property calls.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterName(IntPtr ID, int FilterItemIndex, StringBuilder FilterName, int FilterNameSize, [In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Both the current and the new name go as BSTRs, so renaming goes through the same string
		/// form the filter setters use.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFilterName(IntPtr ID, [MarshalAs(UnmanagedType.BStr)]string CurrentrFilterName, [MarshalAs(UnmanagedType.BStr)]string NewFilterName, [In][Out] ErrorInfo errorInfo); 
		
		/// <summary>
		/// The filter getters pass FilterName with default ANSI marshaling, while their matching
		/// setters mark it BStr. Each declaration must keep the form its native export expects, so
		/// a change to one should not be copied blindly to its partner.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterType(IntPtr ID, string FilterName, out FilterType Type, [In][Out] ErrorInfo errorInfo);

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFilterType(IntPtr ID, [MarshalAs(UnmanagedType.BStr)]string FilterName, FilterType Type, [In][Out] ErrorInfo errorInfo);
		
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterComparison(IntPtr ID, string FilterName, out FilterComparison Comparison,[In][Out] ErrorInfo errorInfo);

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFilterComparison(IntPtr ID, [MarshalAs(UnmanagedType.BStr)]string FilterName, FilterComparison Comparison, [In][Out] ErrorInfo errorInfo);

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterFilenamePattern(IntPtr ID, string FilterName, StringBuilder FilterFilenamePattern, int FilterFilenamePatternSize, [In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// FilterName goes as a BSTR, but the pattern itself has no MarshalAs and goes as a default
		/// ANSI string.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFilterFilenamePattern(IntPtr ID, [MarshalAs(UnmanagedType.BStr)]string FilterName, string FilterFilenamePattern, [In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// The SystemTime class is [In][Out] here so the date native code writes is copied back. In
		/// TN_SetFilterDate below it has no attribute, so it is marshaled in only.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterDate(IntPtr ID, string FilterName, [In][Out]SystemTime FilterDate,[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFilterDate(IntPtr ID, [MarshalAs(UnmanagedType.BStr)]string FilterName, SystemTime FilterDate, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterSize(IntPtr ID, string FilterName, out int FilterSize, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFilterSize(IntPtr ID, [MarshalAs(UnmanagedType.BStr)]string FilterName, int FilterSize, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterCaseSensitive(IntPtr ID, string FilterName, out int FilterCaseSensitive, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFilterCaseSensitive(IntPtr ID, [MarshalAs(UnmanagedType.BStr)]string FilterName, int FilterCaseSensitive, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterIncludeParentDirectory(IntPtr ID, string FilterName, out int FilterIncludeParentDirectory, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFilterIncludeParentDirectory(IntPtr ID, [MarshalAs(UnmanagedType.BStr)]string FilterName, int FilterIncludeParentDirectory, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterIncludeSubDirectory(IntPtr ID, string FilterName, out int FilterIncludeSubDirectory, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFilterIncludeSubDirectory(IntPtr ID, [MarshalAs(UnmanagedType.BStr)]string FilterName, int FilterIncludeSubDirectory, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterIncludeHidden(IntPtr ID, string FilterName, out int FilterIncludeHidden, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFilterIncludeHidden(IntPtr ID, [MarshalAs(UnmanagedType.BStr)]string FilterName, int FilterIncludeHidden, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterMatchAppliesToDirectory(IntPtr ID, string FilterName, out int FilterMatchAppliesToDirectory,[In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFilterMatchAppliesToDirectory(IntPtr ID, [MarshalAs(UnmanagedType.BStr)]string FilterName, int FilterMatchAppliesToDirectory, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterEnabled(IntPtr ID, string FilterName, out int FilterEnabled, [In][Out] ErrorInfo errorInfo); 

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_SetFilterEnabled(IntPtr ID, [MarshalAs(UnmanagedType.BStr)]string FilterName, int FilterEnabled, [In][Out] ErrorInfo errorInfo); 

		/// <summary>
		/// Filter items follow the item-list pattern: get by index into an [In][Out]
		/// FilterItemInfo, add at an index with NewIndex reported, find by content, and remove by
		/// content or index.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_GetFilterItem(IntPtr ID, int FilterItemIndex, [In][Out]FilterItemInfo filterItemInfo, [In][Out] ErrorInfo errorInfo);
  
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_AddFilterItem(IntPtr ID, int FilterItemIndex, [In][Out] FilterItemInfo filterItemInfo, out int NewIndex, [In][Out] ErrorInfo errorInfo);
 
		/// <summary>
		/// Finding an item reports its position through the out index and takes no ErrorInfo, so a
		/// miss shows only in the int result or the index value.
		/// </summary>
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_FindFilterItemIndex(IntPtr ID, [In][Out] FilterItemInfo filterItemInfo, out int FilterItemIndex);
  
		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_RemoveFilterItem(IntPtr ID, [In][Out] FilterItemInfo filterItemInfo, [In][Out] ErrorInfo errorInfo);

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_RemoveFilterItemByIndex(IntPtr ID, int FilterItemIndex, [In][Out] ErrorInfo errorInfo);

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_ClearFilters(IntPtr ID);

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_EnumeratorLockFilterList(IntPtr ID);

		[DllImport("Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm")] 
		internal extern static int TN_EnumeratorUnlockFilterList(IntPtr ID);
		#endregion
	
		#endregion
	
		/// <summary>
		/// Private and empty, so the class cannot be instantiated; every use goes through its
		/// static members.
		/// </summary>
		private WorkerImports()
		{
		}

		#region Internal Methods
		/// <summary>
		/// Returns exactly the string every worker DllImport in this class is bound to. The name
		/// handed to the loader and the name the runtime resolves for P/Invoke therefore stay
		/// identical and must change together.
		/// </summary>
		static string GetWorkerDllName()
		{			
			return "Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm";			
		}

		static string GetWorkerDllResourceName()
		{
			// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so the name containing
			// Common64 is chosen only when running 64-bit. GetWorkerDllName has no such variant,
			// so one set of declarations serves both bitnesses.
			if (IntPtr.Size == 8) 
			{
				return "Drarivan.ThumbnailXpressSdk.Drarivan.ThumbnailXpress3.Common64." + AssemblyInfo.WorkerVersion + ".ssm";
			}
			else 
			{
				return "Drarivan.ThumbnailXpressSdk.Drarivan.ThumbnailXpress3.Common." + AssemblyInfo.WorkerVersion + ".ssm";		
			}
		}

		/// <summary>
		/// Under thisLock, a false flag leads to a new loader initialized with the worker file
		/// name, the GUID string constant and the bitness-specific resource name. Once that
		/// succeeds, later calls do nothing until UnloadWorkerDll clears the flag.
		/// </summary>
		internal static void LoadWorkerDllFromResource()
		{			
			lock (thisLock) 
			{
				try 
				{
					// When the flag is already true the whole body is skipped, so callers may
					// invoke this repeatedly without reinitializing.
					if (false == workerDllLoaded)
					{											
						// A new loader for every attempt; a loader left from an earlier failed
						// attempt is simply replaced.
						workerLoader = new Drarivan.Loader.Net.WorkerLoader();
						workerLoader.WorkerLoaderInitialize(GetWorkerDllName(), strTNailGuid, GetWorkerDllResourceName());
						// Set only after initialize returns normally. If it throws, the flag stays
						// false and the next call starts over with a fresh loader.
						workerDllLoaded = true;											
					}
				}
				catch (Drarivan.Loader.Net.WorkerLoaderException e)
				{
					// On a loader exception, the outcome depends on whether a file exists at the
					// path the loader reports. If it does, the caller gets the library's own
					// exception type with a message about missing files; if not, the loader's
					// exception propagates.
					if (File.Exists(workerLoader.GetExtractionNameAndPath())) 
					{
						throw new ThumbnailXpressException("Could not initialize ThumbnailXpress, are all of the correct files on this PC?"); 
					}
					else 
					{
						throw e;
					}
				}
				catch (Exception e) 
				{
					// Any other exception leaves the method here, and the lock statement releases
					// thisLock as it unwinds.
					throw e;
				}
			}								
		}
	
		/// <summary>
		/// Unloads under the same lock as loading, so it cannot run halfway through an initialize
		/// call on another thread.
		/// </summary>
		internal static void UnloadWorkerDll() 
		{
			lock (thisLock) 
			{
				// Skipped while the flag is false, which also covers the case where no load was
				// ever attempted and workerLoader is still null.
				if( true == workerDllLoaded )
				{										
					// The flag becomes the negation of terminate's result. True clears it, so a
					// later load creates a new loader; false leaves it set, so a later unload
					// tries again and a later load does nothing.
					workerDllLoaded = !workerLoader.WorkerLoaderTerminate();										
				}
			}
		}

		#endregion				
	}
}
