/*
 * Exposes toolbar settings for one notate instance by forwarding each read and write to a
 * WorkerImports call keyed by NotateId. The constructor builds thirteen per-tool defaults objects.
 * SetNotateID and ClearNotateID push the same id into each of them, so the whole tree is attached
 * or detached together. Size, activation and icon properties check NotateId first: with zero they
 * call ErrorHandler with 3100 and return 0 or false, so SetNotateID must run before they do useful
 * work. Nonzero worker return codes are passed to ErrorHandler.HandleNotateError.
 */
using System;

using Drarivan.Common;

namespace Drarivan.NotateXpressSdk
{
	public class ToolbarDefaults
	{
		#region Private Variables

		/// <summary>
		/// Zero means no instance is attached; every size, activation and icon accessor tests this
		/// before calling the worker.
		/// </summary>
		internal Int32 NotateId;

		private StampToolbarDefaults lclStampToolbarDefaults;
		private TextToolbarDefaults lclTextToolbarDefaults;
		private ButtonToolbarDefaults lclButtonToolbarDefaults;
		private ImageToolbarDefaults lclImageToolbarDefaults;
		private LineToolbarDefaults lclLineToolbarDefaults;
		private FreehandToolbarDefaults lclFreehandToolbarDefaults;
		private PolyLineToolbarDefaults lclPolyLineToolbarDefaults;
		private PolygonToolbarDefaults lclPolygonToolbarDefaults;
		private RectangleToolbarDefaults lclRectangleToolbarDefaults;
		private EllipseToolbarDefaults lclEllipseToolbarDefaults;
		private RulerToolbarDefaults lclRulerToolbarDefaults;
		private BlockHighlightToolbarDefaults lclBlockHighlightToolbarDefaults;
		private NoteToolbarDefaults lclNoteToolbarDefaults;

		#endregion
		#region Public Constructors

		/// <summary>
		/// Every defaults object exists from construction, so the tool properties return non-null
		/// objects until a caller assigns null through a setter.
		/// </summary>
		public ToolbarDefaults()
		{
			lclStampToolbarDefaults = new StampToolbarDefaults();
			lclTextToolbarDefaults = new TextToolbarDefaults();
			lclButtonToolbarDefaults = new ButtonToolbarDefaults();
			lclImageToolbarDefaults = new ImageToolbarDefaults();
			lclLineToolbarDefaults = new LineToolbarDefaults();
			lclFreehandToolbarDefaults = new FreehandToolbarDefaults();
			lclPolyLineToolbarDefaults = new PolyLineToolbarDefaults();
			lclPolygonToolbarDefaults = new PolygonToolbarDefaults();
			lclRectangleToolbarDefaults = new RectangleToolbarDefaults();
			lclEllipseToolbarDefaults = new EllipseToolbarDefaults();
			lclRulerToolbarDefaults = new RulerToolbarDefaults();
			lclBlockHighlightToolbarDefaults = new BlockHighlightToolbarDefaults();
			lclNoteToolbarDefaults = new NoteToolbarDefaults();
		}

		#endregion
		#region Internal Methods

		/// <summary>
		/// Stores the id here and in each of the thirteen defaults objects currently held; an
		/// object assigned later through a property setter does not receive the id until this runs
		/// again.
		/// </summary>
		internal void SetNotateID(Int32 NXID)
		{
			NotateId = NXID;

			lclStampToolbarDefaults.SetNotateID(NXID);
			lclTextToolbarDefaults.SetNotateID(NXID);
			lclButtonToolbarDefaults.SetNotateID(NXID);
			lclImageToolbarDefaults.SetNotateID(NXID);
			lclLineToolbarDefaults.SetNotateID(NXID);
			lclFreehandToolbarDefaults.SetNotateID(NXID);
			lclPolyLineToolbarDefaults.SetNotateID(NXID);
			lclPolygonToolbarDefaults.SetNotateID(NXID);
			lclRectangleToolbarDefaults.SetNotateID(NXID);
			lclEllipseToolbarDefaults.SetNotateID(NXID);
			lclRulerToolbarDefaults.SetNotateID(NXID);
			lclBlockHighlightToolbarDefaults.SetNotateID(NXID);
			lclNoteToolbarDefaults.SetNotateID(NXID);
		}

		/// <summary>
		/// After this runs, the guarded properties take their 3100 branch instead of calling the
		/// worker.
		/// </summary>
		internal void ClearNotateID()
		{
			NotateId = 0;

			lclStampToolbarDefaults.ClearNotateID();
			lclTextToolbarDefaults.ClearNotateID();
			lclButtonToolbarDefaults.ClearNotateID();
			lclImageToolbarDefaults.ClearNotateID();
			lclLineToolbarDefaults.ClearNotateID();
			lclFreehandToolbarDefaults.ClearNotateID();
			lclPolyLineToolbarDefaults.ClearNotateID();
			lclPolygonToolbarDefaults.ClearNotateID();
			lclRectangleToolbarDefaults.ClearNotateID();
			lclEllipseToolbarDefaults.ClearNotateID();
			lclRulerToolbarDefaults.ClearNotateID();
			lclBlockHighlightToolbarDefaults.ClearNotateID();
			lclNoteToolbarDefaults.ClearNotateID();
		}

		#endregion
		#region Public Properties

		/// <summary>
		/// Getter pattern shared by the properties below: call the worker, report any nonzero code,
		/// then return whatever the worker wrote to the out value.
		/// </summary>
		public Int32 ToolbarHeight
		{
			get
			{
				Int32 error;
				Int32 height;

				if (NotateId != 0) 
				{
					error = WorkerImports.WrkrGetToolbarHeight(NotateId, out height);

					if (error != 0) 
					{
						// If HandleNotateError returns rather than throws, execution falls through
						// and still returns height.
						ErrorHandler.HandleNotateError(error);
					}

					return height;
				}
				else 
				{
					// No attached instance: report 3100 and return 0 without touching the worker.
					ErrorHandler.HandleNotateError(3100);
					return 0;
				}
			}
			// Setter pattern: the value goes to the worker only when an id is attached; otherwise
			// 3100 is reported and nothing is stored locally.
			set
			{
				Int32 error;

				if (NotateId != 0) 
				{
					error = WorkerImports.WrkrSetToolbarHeight(NotateId, value);
					if (error != 0) 
					{
						ErrorHandler.HandleNotateError(error);
						return;
					}
				}
				else 
				{
					ErrorHandler.HandleNotateError(3100);
				}
			}
		}

		/// <summary>
		/// Same guard and error flow as ToolbarHeight, using the width worker calls.
		/// </summary>
		public Int32 ToolbarWidth
		{
			get
			{
				Int32 error;
				Int32 width;

				if (NotateId != 0) 
				{
					error = WorkerImports.WrkrGetToolbarWidth(NotateId, out width);

					if (error != 0) 
					{
						ErrorHandler.HandleNotateError(error);
					}

					return width;
				}
				else 
				{
					ErrorHandler.HandleNotateError(3100);
					return 0;
				}
			}
			set
			{
				Int32 error;

				if (NotateId != 0) 
				{
					error = WorkerImports.WrkrSetToolbarWidth(NotateId, value);
					if (error != 0) 
					{
						ErrorHandler.HandleNotateError(error);
						return;
					}
				}
				else 
				{
					ErrorHandler.HandleNotateError(3100);
				}
			}
		}

		/// <summary>
		/// Activation state is read from and written to the worker; this class keeps no cached
		/// copy.
		/// </summary>
		public bool ToolbarActivated
		{
			get
			{
				Int32 error;
				bool activated;

				if (NotateId != 0) 
				{
					error = WorkerImports.WrkrGetToolbarActivated(NotateId, out activated);

					if (error != 0) 
					{
						ErrorHandler.HandleNotateError(error);
					}

					return activated;
				}
				else 
				{
					ErrorHandler.HandleNotateError(3100);
					// Detached reads yield false after the 3100 report, so a false result alone
					// does not show whether the toolbar is attached.
					return false;
				}
			}
			set
			{
				Int32 error;

				if (NotateId != 0) 
				{
					error = WorkerImports.WrkrSetToolbarActivated(NotateId, value);
					if (error != 0) 
					{
						ErrorHandler.HandleNotateError(error);
						return;
					}
				}
				else 
				{
					ErrorHandler.HandleNotateError(3100);
				}
			}
		}

		/// <summary>
		/// Icon-size flag, forwarded to the worker's large-icon calls with the same NotateId guard.
		/// </summary>
		public bool ToolbarLargeIcons
		{
			get
			{
				Int32 error;
				bool largeIcons;

				if (NotateId != 0) 
				{
					error = WorkerImports.WrkrGetLargeIcons(NotateId, out largeIcons);

					if (error != 0) 
					{
						ErrorHandler.HandleNotateError(error);
					}

					return largeIcons;
				}
				else 
				{
					ErrorHandler.HandleNotateError(3100);
					return false;
				}
			}
			set
			{
				Int32 error;

				if (NotateId != 0) 
				{
					error = WorkerImports.WrkrSetLargeIcons(NotateId, value);
					if (error != 0) 
					{
						ErrorHandler.HandleNotateError(error);
						return;
					}
				}
				else 
				{
					ErrorHandler.HandleNotateError(3100);
				}
			}
		}

		/// <summary>
		/// The handle comes back from the worker as a 32-bit integer; with no id attached the
		/// getter returns 0 after reporting 3100.
		/// </summary>
		public int ToolbarWindowHandle
		{
			get
			{
				Int32 error;
				Int32 windowHandle;

				if (NotateId != 0) 
				{
					error = WorkerImports.WrkrGetToolbarHwnd(NotateId, out windowHandle);

					if (error != 0) 
					{
						ErrorHandler.HandleNotateError(error);
					}

					return windowHandle;
				}
				else 
				{
					ErrorHandler.HandleNotateError(3100);
					return 0;
				}
			}
			set
			{
				;
			}
		}

		/// <summary>
		/// Tool defaults setters swap the held object without calling SetNotateID on it, so the new
		/// object keeps whatever id it already had.
		/// </summary>
		public StampToolbarDefaults StampToolbarDefaults
		{
			get
			{
				return lclStampToolbarDefaults;
			}
			set
			{
				lclStampToolbarDefaults = value;
			}
		}

		public TextToolbarDefaults TextToolbarDefaults
		{
			get
			{
				return lclTextToolbarDefaults;
			}
			set
			{
				lclTextToolbarDefaults = value;
			}
		}

		public ButtonToolbarDefaults ButtonToolbarDefaults
		{
			get
			{
				return lclButtonToolbarDefaults;
			}
			set
			{
				lclButtonToolbarDefaults = value;
			}
		}

		public ImageToolbarDefaults ImageToolbarDefaults
		{
			get
			{
				return lclImageToolbarDefaults;
			}
			set
			{
				lclImageToolbarDefaults = value;
			}
		}

		public LineToolbarDefaults LineToolbarDefaults
		{
			get
			{
				return lclLineToolbarDefaults;
			}
			set
			{
				lclLineToolbarDefaults = value;
			}
		}

		public FreehandToolbarDefaults FreehandToolbarDefaults
		{
			get
			{
				return lclFreehandToolbarDefaults;
			}
			set
			{
				lclFreehandToolbarDefaults = value;
			}
		}

		public PolyLineToolbarDefaults PolyLineToolbarDefaults
		{
			get
			{
				return lclPolyLineToolbarDefaults;
			}
			set
			{
				lclPolyLineToolbarDefaults = value;
			}
		}

		public PolygonToolbarDefaults PolygonToolbarDefaults
		{
			get
			{
				return lclPolygonToolbarDefaults;
			}
			set
			{
				lclPolygonToolbarDefaults = value;
			}
		}

		public RectangleToolbarDefaults RectangleToolbarDefaults
		{
			get
			{
				return lclRectangleToolbarDefaults;
			}
			set
			{
				lclRectangleToolbarDefaults = value;
			}
		}

		public EllipseToolbarDefaults EllipseToolbarDefaults
		{
			get
			{
				return lclEllipseToolbarDefaults;
			}
			set
			{
				lclEllipseToolbarDefaults = value;
			}
		}

		public RulerToolbarDefaults RulerToolbarDefaults
		{
			get
			{
				return lclRulerToolbarDefaults;
			}
			set
			{
				lclRulerToolbarDefaults = value;
			}
		}

		public BlockHighlightToolbarDefaults BlockHighlightToolbarDefaults
		{
			get
			{
				return lclBlockHighlightToolbarDefaults;
			}
			set
			{
				lclBlockHighlightToolbarDefaults = value;
			}
		}

		public NoteToolbarDefaults NoteToolbarDefaults
		{
			get
			{
				return lclNoteToolbarDefaults;
			}
			set
			{
				lclNoteToolbarDefaults = value;
			}
		}

		#endregion
		#region Public Methods
		/// <summary>
		/// Unlike the properties above, this does not check NotateId; with zero it still calls the
		/// worker and relies on the returned error code. The enum value is passed as its integer.
		/// </summary>
		public void SetToolTip(AnnotationTool tool, string toolTip)
		{
			Int32 error;

			// The tool enum is cast to int, so the worker receives the enum's underlying number.
			error = WorkerImports.WrkrToolbarSetToolTip(NotateId, (int)tool, toolTip);

			if (error != 0) 
			{
				ErrorHandler.HandleNotateError(error);
			}
		}
		/// <summary>
		/// No NotateId guard here either; the tool enum is passed as its integer value.
		/// </summary>
		public string GetToolTip(AnnotationTool tool)
		{
			Int32 error;
			string toolTip;

			error = WorkerImports.WrkrToolbarGetToolTip(NotateId, (int)tool, out toolTip);

			if (error != 0) 
			{
				// If the handler returns, the method still returns toolTip as the worker left it.
				ErrorHandler.HandleNotateError(error);
			}

			return toolTip;
		}

		#endregion
	}

}
