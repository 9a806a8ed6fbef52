/*
 * Declares the native annotation engine's entry points and the callback signatures the engine
 * calls back through. LoadWorkerDllFromResource extracts and loads the engine so that these
 * imports can bind to it. The 64-bit or 32-bit resource is chosen by IntPtr.Size, but the loader
 * always gets the 32-bit file name, which is also the name every DllImport here uses. Callbacks
 * are registered per session through the WrkrSet...Event calls, and UnloadWorkerDll releases a
 * load made earlier.
 */
using System;
using System.Runtime.InteropServices;
using Drarivan.Common;
using Drarivan.Loader.Net;

namespace Drarivan.NotateXpressSdk
{
	/// <summary>
	/// P/Invoke surface of the native annotation engine, its callbacks, and the loading of the
	/// engine from this assembly's resources. Each Wrkr call takes the session id made by
	/// WrkrCreateANotate and returns 0 on success or an error number (3100: no such session).
	/// </summary>
	internal class WorkerImports
	{
		/// <summary>
		/// Identifies this engine to WorkerLoader.Load, next to the file and resource names.
		/// </summary>
		private const string strNotateGuid = "{C3A9F5D2-0003-4E1B-8D47-6B2F0A9E5C13}";
		/// <summary>
		/// A DllImport argument must be a compile-time constant, so the engine name comes from the
		/// const WorkerName.workerDLL.
		/// </summary>
		private const string dll = WorkerName.workerDLL;

		/// <summary>
		/// Callback signatures the engine calls into. Marshalling does not keep a delegate passed
		/// to a WrkrSet call alive, so the code that registers it must hold a reference for as long
		/// as the engine may call it, or the garbage collector can reclaim the thunk.
		/// </summary>
		internal delegate int LayersCollectionProc(int SpareVal);
		internal delegate void RunmodeEventProc(int Instance, int Type, int Layer, int SequenceNumber, int Parm1, int Parm2, int Parm3, int Parm4);
		/// <summary>
		/// Password is passed by ref, so whatever the handler assigns is marshalled back to the
		/// engine.
		/// </summary>
		internal delegate void GetLayerPasswordEventProc(int Instance, string LayerName, ref string Password);
		internal delegate void UserDrawEventProc(int Instance, int hdc, int X, int Y, int Width, int Height, int LayerHandle, int SequenceNumber, int UserLong);
		internal delegate void StampingEventProc(int Instance);
		internal delegate void CurrentLayerChangeEventProc(int Instance, int LayerHandle);
		internal delegate void ItemChangedEventProc(int Instance, int LayerHandle, int SequenceNumber, int Attribute);
		internal delegate void UserGroupCreatedEventProc(int Instance, int LayerHandle, int GroupId);
		internal delegate void UserGroupDestroyedEventProc(int Instance, int LayerHandle, int GroupId);
		internal delegate void MenuEventProc(int Instance, int Menu, int Tool, int TopMenuId, int SubMenuId, int User1, int User2, int LayerHandle, int SequenceNumber);
		internal delegate void ToolbarEventProc(int Instance, int Tool, int LayerHandle);
		internal delegate void LayerRestoredEventProc(int Instance, int LayerHandle);
		/// <summary>
		/// The only callback that returns a value, and the only one given a pointer instead of an
		/// int instance.
		/// </summary>
		internal delegate bool DesignRunProc(IntPtr pNotate);
		internal delegate void DroppedEventProc(int Instance, string DroppedData);
		/// <summary>
		/// NewX and NewY go both ways: the engine supplies them and reads back what the handler
		/// writes. The input variant takes double coordinates into IntPtr slots, and the output
		/// variant takes int coordinates into doubles.
		/// </summary>
		internal delegate void MappingInputEventProc(int Instance, double X, double Y, [In, Out] ref IntPtr NewX, [In, Out] ref IntPtr NewY);
		internal delegate void MappingOutputEventProc(int Instance, int X, int Y, [In, Out] ref double NewX, [In, Out] ref double NewY);

		internal static void LoadWorkerDllFromResource()
		{
			// The first argument is always the 32-bit name, so the extracted file matches the
			// DllImport name whatever the process bitness; only the resource differs, for example
			// IntPtr.Size 8 selects worker64DLL.
			WorkerLoader.Load(WorkerName.workerDLL, strNotateGuid,
				"Drarivan.NotateXpressSdk." + (IntPtr.Size == 8 ? WorkerName.worker64DLL : WorkerName.workerDLL));
		}

		internal static void UnloadWorkerDll()
		{
			// Pair each call with one LoadWorkerDllFromResource.
			WorkerLoader.Unload();
		}

		/// <summary>
		/// EntryPoint binds this differently named method to the export WrkrSetDesignRun.
		/// </summary>
		[DllImport(dll, EntryPoint = "WrkrSetDesignRun")] internal static extern int SetDesignRun(int id, DesignRunProc callback, IntPtr user);
		/// <summary>
		/// Creates a session and returns its id through an IntPtr; the other calls take that id as
		/// int.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrCreateANotate(out IntPtr id);
		[DllImport(dll)] internal static extern int WrkrDestroyNotate(int id);
		[DllImport(dll)] internal static extern int WrkrSetupContextPtr(int id);
		[DllImport(dll)] internal static extern int WrkrSetClientWindow(int id, int hwnd);
		[DllImport(dll)] internal static extern int WrkrSetClientWindowRuntime(int id, int hwnd);
		/// <summary>
		/// Each registration applies to one session id and takes a user value together with the
		/// callback.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrSetLayersCollectionProc(int id, LayersCollectionProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetRunmodeEvent(int id, int eventType, RunmodeEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetGetLayerPasswordEvent(int id, int eventType, GetLayerPasswordEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetUserDrawEvent(int id, int eventType, UserDrawEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetStampingEvent(int id, int eventType, StampingEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetCurrentLayerChangeEvent(int id, int eventType, CurrentLayerChangeEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetItemChangedEvent(int id, int eventType, ItemChangedEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetUserGroupCreatedEvent(int id, int eventType, UserGroupCreatedEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetUserGroupDestroyedEvent(int id, int eventType, UserGroupDestroyedEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetMenuEvent(int id, int eventType, MenuEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetToolbarEvent(int id, int eventType, ToolbarEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetLayerRestoredEvent(int id, int eventType, LayerRestoredEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetDroppedEvent(int id, int eventType, DroppedEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetMappingInputEvent(int id, int eventType, MappingInputEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrSetMappingOutputEvent(int id, int eventType, MappingOutputEventProc callback, int user);
		[DllImport(dll)] internal static extern int WrkrGetIsRefuseEvents(int id, out bool refuse);

		/// <summary>Layers, and the annotations and groups of a layer, are walked first/next until id 0.</summary>
		[DllImport(dll)] internal static extern int WrkrGetFirstLayer(int id, out int layerId);
		/// <summary>
		/// Next takes no cursor, so the engine keeps the walk position itself, and each Next
		/// continues from the latest First or Next of the same kind.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrGetNextLayer(int id, out int layerId);
		/// <summary>
		/// Returns the current layer's id, which LayerCollection.Selected maps back to a Layer
		/// object.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrGetCurrentLayer(int id, out int layerId);
		[DllImport(dll)] internal static extern int WrkrGetFirstObject(int id, int layerId, out int sequenceNumber);
		[DllImport(dll)] internal static extern int WrkrGetNextObject(int id, int layerId, out int sequenceNumber);
		[DllImport(dll)] internal static extern int WrkrGetFirstGroup(int id, int layerId, out int groupId);
		[DllImport(dll)] internal static extern int WrkrGetNextGroup(int id, int layerId, out int groupId);
		/// <summary>
		/// Reads one attribute of the annotation at sequenceNumber as a long;
		/// ElementCollection.Reload uses it with NotateTrait.AnnotationType.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrGetObjectAttributeLong(int id, int layerId, int sequenceNumber, int attribute, out long value);

		[DllImport(dll)] internal static extern int WrkrGetDebug(int id, out bool value);
		[DllImport(dll)] internal static extern int WrkrSetDebug(int id, bool value);
		[DllImport(dll)] internal static extern int WrkrGetDebugLogFile(int id, out string value);
		[DllImport(dll)] internal static extern int WrkrSetDebugLogFile(int id, string value);
		[DllImport(dll)] internal static extern int WrkrGetErrorLevel(int id, out int value);
		[DllImport(dll)] internal static extern int WrkrSetErrorLevel(int id, int value);
		[DllImport(dll)] internal static extern int WrkrGetAllowPaint(int id, out bool value);
		[DllImport(dll)] internal static extern int WrkrSetAllowPaint(int id, bool value);
		[DllImport(dll)] internal static extern int WrkrGetUpdate(int id, out bool value);
		[DllImport(dll)] internal static extern int WrkrSetUpdate(int id, bool value);
		[DllImport(dll)] internal static extern int WrkrForceAllUpdate(int id);
		/// <summary>
		/// Session-wide default attribute values, read and written as long and selected by
		/// attribute number.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrGetDefaultAttribute(int id, int attribute, out long value);
		[DllImport(dll)] internal static extern int WrkrSetDefaultAttribute(int id, int attribute, long value);
		/// <summary>
		/// Width and height are set and read together.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrSetImageMappingDimensions(int id, int width, int height);
		[DllImport(dll)] internal static extern int WrkrGetImageMappingDimensions(int id, out int width, out int height);
		/// <summary>
		/// Cursor choice is keyed by a selection number; custom cursors are also keyed by tool.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrSetUseCursorType(int id, int selection, int use);
		[DllImport(dll)] internal static extern int WrkrGetUseCursorType(int id, int selection, out int use);
		[DllImport(dll)] internal static extern int WrkrSetUseCustomCursorType(int id, int selection, int tool, int cursor);
		[DllImport(dll)] internal static extern int WrkrGetUseCustomCursorType(int id, int selection, int tool, out int cursor);

		/// <summary>
		/// Menu calls pick a menu by its menu and tool numbers, and an item by its top and sub ids.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrMenuGetEnabled(int id, int menu, int tool, out bool enabled);
		[DllImport(dll)] internal static extern int WrkrMenuSetEnabled(int id, int menu, int tool, bool enabled);
		[DllImport(dll)] internal static extern int WrkrMenuAddItem(int id, int menu, int tool, int top, int sub, string text, int user1, int user2);
		/// <summary>
		/// Delete and change report through an out bool whether an item was affected, separately
		/// from the error return.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrMenuDeleteItem(int id, int menu, int tool, int top, int sub, out bool deleted);
		[DllImport(dll)] internal static extern int WrkrMenuChangeItem(int id, int menu, int tool, int top, int sub, string text, out bool changed);
		[DllImport(dll)] internal static extern int WrkrMenuGetItem(int id, int menu, int tool, int top, int sub, out string text);
		/// <summary>
		/// Menu item ids are enumerated first and then next, and each step returns a top and sub id
		/// pair.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrMenuGetFirstItemID(int id, int menu, int tool, out int top, out int sub);
		[DllImport(dll)] internal static extern int WrkrMenuGetNextItemID(int id, int menu, int tool, out int top, out int sub);
		[DllImport(dll)] internal static extern int WrkrMenuGetItemChecked(int id, int menu, int tool, int top, int sub, out bool value);
		[DllImport(dll)] internal static extern int WrkrMenuSetItemChecked(int id, int menu, int tool, int top, int sub, bool value, bool exclusive);
		[DllImport(dll)] internal static extern int WrkrMenuGetItemEnabled(int id, int menu, int tool, int top, int sub, out bool value);
		[DllImport(dll)] internal static extern int WrkrMenuSetItemEnabled(int id, int menu, int tool, int top, int sub, bool value, bool exclusive);
		[DllImport(dll)] internal static extern int WrkrMenuGetItemVisible(int id, int menu, int tool, int top, int sub, out bool value);
		[DllImport(dll)] internal static extern int WrkrMenuSetItemVisible(int id, int menu, int tool, int top, int sub, bool value, bool exclusive);

		/// <summary>
		/// Per-session string pairs stored by key; FindFirst and FindNext return a key and its
		/// value together.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrPageUserDataFind(int id, string key, out string value);
		[DllImport(dll)] internal static extern int WrkrPageUserDataFindFirst(int id, out string key, out string value);
		[DllImport(dll)] internal static extern int WrkrPageUserDataFindNext(int id, out string key, out string value);
		[DllImport(dll)] internal static extern int WrkrPageUserDataAdd(int id, string key, string value);
		[DllImport(dll)] internal static extern int WrkrPageUserDataDelete(int id, string key);

		/// <summary>
		/// Toolbar size, state and window handle are per session; the window handle comes back as
		/// an int.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrGetToolbarHeight(int id, out int value);
		[DllImport(dll)] internal static extern int WrkrSetToolbarHeight(int id, int value);
		[DllImport(dll)] internal static extern int WrkrGetToolbarWidth(int id, out int value);
		[DllImport(dll)] internal static extern int WrkrSetToolbarWidth(int id, int value);
		[DllImport(dll)] internal static extern int WrkrGetToolbarActivated(int id, out bool value);
		[DllImport(dll)] internal static extern int WrkrSetToolbarActivated(int id, bool value);
		[DllImport(dll)] internal static extern int WrkrGetLargeIcons(int id, out bool value);
		[DllImport(dll)] internal static extern int WrkrSetLargeIcons(int id, bool value);
		[DllImport(dll)] internal static extern int WrkrGetToolbarHwnd(int id, out int hwnd);
		/// <summary>
		/// The tool number is an AnnotationTool cast to int, as ToolDefaults passes it.
		/// </summary>
		[DllImport(dll)] internal static extern int WrkrToolbarSetToolTip(int id, int tool, string text);
		[DllImport(dll)] internal static extern int WrkrToolbarGetToolTip(int id, int tool, out string text);
	}
}
