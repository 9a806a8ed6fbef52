/*
 * Defines managed layouts that must match the native engine's memory field for field, so field
 * order, types and SizeConst values can only change together with the engine. The classes copy
 * every field through explicit SetFrom methods. The event structs describe what an event's
 * EventInfo pointer refers to, and ErrorInfo carries an engine failure to ThumbnailXpressException
 * through ErrorHandler.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Drarivan.ThumbnailXpressSdk
{
	/// <summary>
	/// Receives the events of the engine (see ThumbnailXpressEvents.EventType for what EventInfo
	/// points to).
	/// </summary>
	internal delegate void EventCallback(int EventType, IntPtr Dummy, IntPtr EventInfo);

	/// <summary>
	/// Number and message of an engine failure, filled by the engine.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal class ErrorInfo
	{
		public int Number;
		/// <summary>
		/// ByValTStr embeds a fixed buffer of SizeConst characters that includes the terminator, so
		/// a longer message is cut to 1023 characters when marshalled.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string Message = "";

		public ErrorInfo()
		{
		}

		public ErrorInfo(int number, string message)
		{
			Number = number;
			Message = message;
		}
	}

	/// <summary>
	/// An item as the engine keeps it. ID is the item's unique ID, 0 while it is not in a list;
	/// PageNum and PageCount are -1 until known.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal class ItemInfo
	{
		public int ID;
		/// <summary>
		/// Bit set of ThumbnailOpBits; LoadFromMemory is the value 1.
		/// </summary>
		public int OpMask;
		/// <summary>
		/// Fixed buffers sized by WorkerImports constants; text longer than the size minus one
		/// character is cut when marshalled.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = WorkerImports.INTERNET_MAX_URL_LENGTH)]
		public string Filename = "";
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string Descriptor = "";
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = WorkerImports.MAX_PATH)]
		public string PdfPassword = "";
		/// <summary>
		/// The filename-and-page constructor sets PageNum, while PageCount keeps -1.
		/// </summary>
		public int PageNum = -1;
		public int PageCount = -1;
		public ThumbnailType Type = ThumbnailType.Unknown;
		public ThumbnailStatus Status = ThumbnailStatus.NotValidated;
		public int ErrorNumber;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = WorkerImports.MAX_PATH)]
		public string ErrorDescription = "";

		public ItemInfo()
		{
		}

		public ItemInfo(string filename, int page)
		{
			Filename = filename;
			PageNum = page;
		}

		public ItemInfo(ItemInfo other)
		{
			SetFromItemInfo(other);
		}

		/// <summary>
		/// Copies every field; the strings are shared, but since they are immutable, later changes
		/// to other do not reach this item.
		/// </summary>
		public void SetFromItemInfo(ItemInfo other)
		{
			ID = other.ID;
			OpMask = other.OpMask;
			Filename = other.Filename;
			Descriptor = other.Descriptor;
			PdfPassword = other.PdfPassword;
			PageNum = other.PageNum;
			PageCount = other.PageCount;
			Type = other.Type;
			Status = other.Status;
			ErrorNumber = other.ErrorNumber;
			ErrorDescription = other.ErrorDescription;
		}
	}

	/// <summary>
	/// A Win32 SYSTEMTIME; all zero means no date.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal class SystemTime
	{
		/// <summary>
		/// Win32 SYSTEMTIME layout: eight unsigned 16-bit fields in this order.
		/// </summary>
		public ushort Year, Month, DayOfWeek, Day, Hour, Minute, Second, Milliseconds;

		public SystemTime()
		{
		}

		public SystemTime(DateTime value)
		{
			SetFromDateTime(value);
		}

		public void SetFromSystemTime(SystemTime other)
		{
			Year = other.Year; Month = other.Month; DayOfWeek = other.DayOfWeek; Day = other.Day;
			Hour = other.Hour; Minute = other.Minute; Second = other.Second; Milliseconds = other.Milliseconds;
		}

		public void SetFromDateTime(DateTime value)
		{
			// DayOfWeek is stored as the enum's number, with Sunday as 0; Millisecond is in 0 to
			// 999, so every cast fits in a ushort.
			Year = (ushort)value.Year; Month = (ushort)value.Month; DayOfWeek = (ushort)value.DayOfWeek;
			Day = (ushort)value.Day; Hour = (ushort)value.Hour; Minute = (ushort)value.Minute;
			Second = (ushort)value.Second; Milliseconds = (ushort)value.Millisecond;
		}

		public DateTime GetDateTime()
		{
			// Only Year is tested for the empty case; a nonzero year with Month or Day 0 makes the
			// DateTime constructor throw ArgumentOutOfRangeException, and DayOfWeek is ignored on
			// the way back.
			if (Year == 0)
			{
				return DateTime.MinValue;
			}
			return new DateTime(Year, Month, Day, Hour, Minute, Second, Milliseconds);
		}
	}

	/// <summary>
	/// A filter as the engine keeps it; the flags are nonzero for true.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal class FilterItemInfo
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = WorkerImports.MAX_PATH)]
		public string FilterName = "";
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = WorkerImports.INTERNET_MAX_URL_LENGTH)]
		public string FilenamePattern = "";
		/// <summary>
		/// Enum fields are marshalled as their underlying int.
		/// </summary>
		public FilterType eType;
		public FilterComparison eComparison;
		/// <summary>
		/// Each filter owns its SystemTime, and copying goes through SetFromSystemTime, so two
		/// filters never share one.
		/// </summary>
		public SystemTime FileDate = new SystemTime();
		public int FileSize;
		/// <summary>
		/// A new filter starts enabled; every other flag starts at 0, meaning false.
		/// </summary>
		public int bEnabled = 1;
		public int bMatchAppliesToDirectory;
		public int bCaseSensitive;
		public int bIncludeParentDirectory;
		public int bIncludeSubDirectory;
		public int bIncludeHidden;

		public FilterItemInfo()
		{
		}

		public FilterItemInfo(FilterItemInfo other)
		{
			SetFromFilterItemInfo(other);
		}

		public void SetFromFilterItemInfo(FilterItemInfo other)
		{
			FilterName = other.FilterName;
			FilenamePattern = other.FilenamePattern;
			eType = other.eType;
			eComparison = other.eComparison;
			FileDate.SetFromSystemTime(other.FileDate);
			FileSize = other.FileSize;
			bEnabled = other.bEnabled;
			bMatchAppliesToDirectory = other.bMatchAppliesToDirectory;
			bCaseSensitive = other.bCaseSensitive;
			bIncludeParentDirectory = other.bIncludeParentDirectory;
			bIncludeSubDirectory = other.bIncludeSubDirectory;
			bIncludeHidden = other.bIncludeHidden;
		}
	}

	/// <summary>
	/// The UserTag of every item in the process, by unique ID; callers lock on this type.
	/// </summary>
	internal class ItemObjectTags
	{
		/// <summary>
		/// Static, so tags are found by unique ID alone, across instances; Hashtable returns null
		/// for an ID it does not hold.
		/// </summary>
		internal static readonly Hashtable CacheItemObjectTags = new Hashtable();
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct PaintEventInfo
	{
		public int left, top, width, height;
		/// <summary>
		/// hDC is pointer-sized, so this layout's size differs between 32-bit and 64-bit processes.
		/// </summary>
		public IntPtr hDC;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct ErrorEventInfo
	{
		public int ItemIndex;
		public int Number;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string Message;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct ItemCompleteEventInfo
	{
		public int ItemIndex;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct LoadFromMemoryEventInfo
	{
		public int ItemID;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct DragEventInfo
	{
		/// <summary>
		/// The data object of the drag, marshalled as a COM interface pointer.
		/// </summary>
		[MarshalAs(UnmanagedType.Interface)]
		public System.Runtime.InteropServices.ComTypes.IDataObject DataObject;
		public int KeyState, X, Y, AllowedEffect, Effect;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct QueryContinueDragEventInfo
	{
		public int KeyState;
		/// <summary>
		/// A bool field in a sequential struct is marshalled by default as a 4-byte Win32 BOOL.
		/// </summary>
		public bool EscapePressed;
		public int Action;
	}

	/// <summary>
	/// A Win32 LOGFONT, filled by Font.ToLogFont.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal class LogFont
	{
		/// <summary>
		/// With CharSet.Auto, the face name is marshalled as Unicode on Windows NT-based systems,
		/// in a 32-character buffer that includes the terminator.
		/// </summary>
		public int lfHeight, lfWidth, lfEscapement, lfOrientation, lfWeight;
		public byte lfItalic, lfUnderline, lfStrikeOut, lfCharSet, lfOutPrecision, lfClipPrecision, lfQuality, lfPitchAndFamily;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string lfFaceName = "";
	}
}
