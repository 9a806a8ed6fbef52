using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters;
using System.IO;
using System.Threading;

namespace Drarivan.ThumbnailXpressSdk
{
#pragma warning disable 1587
	/// <summary>
	/// 
	/// Syntax
	/// [Visual Basic .NET]
	/// [C#]
	/// [C++]
	/// public class ThumbnailXpress : System.Windows.Forms.UserControl
	/// Remarks
	/// 
    /// 
	/// <p>
	/// The T_ThumbnailXpress_Control_WIN control is a user control (UserControl) object that displays
	/// a specified series of images as thumbnails. Thumbnail images can be the same as the original
	/// images, smaller versions of the original, or 'place-holder' graphic files.
	/// </p>
	/// <p>
	/// The size and appearance of the thumbnails are controlled by properties on the T_ThumbnailXpress_Control_WIN
	/// control object or, in some cases, control object methods.
	/// </p> </p>	
    /// 
	/// </remarks>
    [ToolboxBitmap(typeof(ThumbnailXpress), "ThumbnailXpress.ico")]
#pragma warning restore 1587
	public class ThumbnailXpress : System.Windows.Forms.UserControl
	{
       #region MSC Required Constant, instance variable declarations
        /// <summary>
        /// 260 is the Windows path limit including the terminator. It is used as the buffer
        /// capacity for every string read back from the library.
        /// </summary>
        internal const int MAX_PATH = 260;
        private IntPtr workerId = IntPtr.Zero;
        private IntPtr pegID = IntPtr.Zero;
        /// <summary>
        /// Static so the delegate given to the library stays reachable after its control is gone.
        /// Each constructor replaces it with its own, as it replaces the one the library holds.
        /// </summary>
        internal static WorkerImports.DesignRunProc ptrDesignRun;
        internal Licensing prvLicense;
        internal ThumbnailItemCollection tnItems;
        internal SelectedThumbnailItemCollection tnSelectedItems;
        internal FilterCollection tnFilters;
        private ThumbnailCache thumbnailCache;
        // Event Raising & Listening Object
        private ThumbnailXpressEvents eventsObject;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
       #endregion

		#region Constructors
		/// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public ThumbnailXpress();
		/// Remarks
		/// 
		/// Initializes a new instance of the ThumbnailXpress class
		/// 
		/// </summary>
		public ThumbnailXpress()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Load the Worker Dll (Loads the OS specific dll).
            WorkerImports.LoadWorkerDllFromResource();

            // Every control creates its own delegate, bound to its own OnDesignRun, so the
            // callback answers with this control's DesignMode.
            //
            // Keep the ptrDesignRun instance ALIVE so that
            // the GC collectors do not mess up with this pointer.
            //
            ptrDesignRun = new WorkerImports.DesignRunProc(OnDesignRun);
		    // The design-run callback is registered before TN_Initialize is called, so it is
		    // already in place when the worker is set up.
		    int iRet=0;
            ErrorInfo errorInfo=new ErrorInfo();

            //Mark it as a Design Time run
            WorkerImports.TN_DesignRun(0, ptrDesignRun, new IntPtr(17));

            //Initialize MDXWorker, Namespace and Licensing 
            iRet = WorkerImports.TN_Initialize(out workerId, out pegID, IntPtr.Zero, this.GetType().Assembly.CodeBase, errorInfo);

            // Keeps the control reachable until the native call has returned. Component's
            // finalizer calls Dispose(false), and Dispose here shuts down and destroys the worker
            // on that path too, so a finalizer running mid-call would tear the worker down under
            // the library. The same reason applies to every GC.KeepAlive that follows a native
            // call in this class.
            GC.KeepAlive(this);

            // The native functions report failure by returning 0, and any nonzero value means
            // success; every check in this class relies on that rule. Throwing here happens before
            // any collection is created, so nothing below runs against a worker that failed to
            // initialise.
            if (iRet == 0)
            {
                //Throw an Exception
                throw ErrorHandler.HandleLibraryError(errorInfo);
            }

            
            // SelectedIndexChange is switched on natively for the whole life of the worker, which
            // is why the SelectedIndexChanged add and remove accessors never call TN_EnableEvent.
            // Error and ItemComplete are instead switched on and off by their accessors.
            WorkerImports.TN_EnableEvent(workerId, ThumbnailXpressEvents.EventType.SelectedIndexChange,
                   Convert.ToInt32(true, System.Globalization.CultureInfo.InvariantCulture));
           
            //Create all the necessary subcomponents tied of the Parent MDXWorker
            tnItems = new ThumbnailItemCollection(workerId);
            // The items, selected items, filters, cache and licensing objects are all bound to the
            // same workerId, so they depend on that handle staying alive until Dispose.
            tnSelectedItems = new SelectedThumbnailItemCollection(workerId);
            tnFilters = new FilterCollection(workerId);            
            
            //Cache objects
            thumbnailCache = new ThumbnailCache(workerId);
            prvLicense = new Licensing(workerId);
		}
		#endregion

		#region Dispose
		/// <summary>
		/// 
		/// Syntax
		/// [Visual Basic .NET]
		/// [C#]
		/// protected override void Dispose( bool disposing );
		/// Parameters
		/// 
		/// disposing 
		/// 
		/// true if managed resources should be disposed; otherwise, false
		/// return (void)
		/// 
		/// Remarks
		/// 
		/// Disposes of the Windows resources used by this control
		/// 
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			GC.KeepAlive(this);
            // The tag cache is reached through the type and holds the tags of every control in
            // the process, so only this control's items lose theirs. Locking on the type object
            // only serialises against code that locks the same object.
            lock (typeof(ItemObjectTags))
            {
                if (tnItems != null && workerId != IntPtr.Zero)
                {
                    for (int i = 0; i < tnItems.Count; i++)
                    {
                        ItemObjectTags.CacheItemObjectTags.Remove(tnItems[i].ID);
                    }
                }
            }
			// Clean up any resources being used.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			// When disposing, base.Dispose destroys the window handle that the Load handler gave
			// the library, and it does so before TN_Shutdown runs.
			base.Dispose( disposing );
            

            // This block runs whether disposing is true or false. On the false path it runs from
            // the finalizer thread, so native shutdown and destroy can happen off the UI thread.
            if (workerId != IntPtr.Zero)
            {
                WorkerImports.TN_Shutdown(workerId);
                //Delete the workerId if possible. This will not Delete the
                //workerId if ThumbnailGenerator is running either a single thread
                //or multiple threads.
                if (WorkerImports.TN_Destroy(workerId) != 0)
                {
                    // The handle is cleared only when TN_Destroy reports success. If it fails,
                    // workerId keeps its value, and a later Dispose call will run TN_Shutdown and
                    // TN_Destroy again on the same handle.
                    workerId = IntPtr.Zero;
                }
            }

            //Unload the Worker dll and cleanup the temp file.
            WorkerImports.UnloadWorkerDll();
		}
		#endregion

        /// <summary>
        /// This is the callback passed to TN_DesignRun. DesignMode is true only after the control
        /// has been sited in a designer, so while the constructor is still running this returns
        /// false.
        /// </summary>
        internal bool OnDesignRun(System.IntPtr pUser)
        {
            //
            // Check if this is indeed running in the
            // design time. This is a SAFE guard in the
            // event that a runtime code is invoked to
            // run in the design time.
            if (this.DesignMode)
            {
                return true; //True in the Design Mode
            }
            else
            {
                return false; //Not in the Design mode.
            }
        }

        /// <summary>
        /// Runs on the first Load, after construction has succeeded. Reading Handle forces the
        /// window to be created if it does not exist yet, so the library always receives a real
        /// window. eventsObject stays null until this handler has run.
        /// </summary>
        private void ThumbnailXpress_Load(object sender, System.EventArgs e)
        {
            ErrorInfo errorInfo = new ErrorInfo();
            //Set the Window for this component.
            WorkerImports.TN_SetWindow(workerId, this.Handle, errorInfo);
            eventsObject = new ThumbnailXpressEvents(workerId, this);
        }

        #region ThumbnailCache Object
        /// <summary>
        /// <p>Indicates the number of bytes allocated for the Lock Bitmap cache.</p>
        /// </summary>
        /// <remarks>
        /// <p>The T_ThumbnailXpress_Control_WIN_ctrl control (component) can cache (save for future use)
        /// bitmaps generated for requested Thumbnail Images. If the requested image is in the cache, it
        /// is provided, eliminating the time required to reload and regenerate the thumbnail.</p>
        /// 
        /// <p>The default cache size is 102400 bytes (100KB). This should be sufficient memory for most
        /// situations. An expanded cache can be accessed to store prior searches, thus eliminating the need to
        /// retrieve the thumbnails (if control is not repainted). Note that the cache can hold only 
        /// thumbnails sized the same as current cell size; if the cell size changes, the entire cache is
        /// cleared.</p>
        /// 
        /// <p>Caching can cause problems in some situations. If a thumbnail is cached and the original
        /// image is changed, the cached image will not reflect the change. This can be remedied by
        /// turning off caching or by calling the <link>ClearCache</link>
        /// method prior to scrolling or otherwise viewing updated items.</p>
        /// 
        /// <p>With the addition of color depth reduction, using the thumbnail cache does become risky. The cached thumbnail
        /// will not be purged if the bit depth of the thumbnail is changed. If the bit depth has been changed, <badlink HTML>ClearCache</badlink>
        /// should be called to clear the cache, then items will be automatically purged from the cache after being rewritten.
        /// This is important to prevent isolating different images in different bit depths that may share the same name in
        /// the cache. </p>
        /// 
        /// <p>Note there is another cache in T_ThumbnailXpress_Control_WIN dedicated to placing any image or graphic through the corresponding
        /// T_ImagXpress_Control_WIN control to convert the images to Bitmaps for display.</p>
        /// </remarks>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThumbnailCache ThumbnailCache
        {
            get
            {
                return this.thumbnailCache;
            }
            set
            {
                // The setter only swaps the managed reference and makes no native call.
                this.thumbnailCache = value;
            }
        }
        #endregion

        #region Collections
        /// <summary>
        /// <p>Accesses the Items collection of the control.</p>
        /// </summary>
        /// <remarks>
        /// <p>Use the Items collection procure thumbnail bitmaps for display or
        /// to manipulate the Items collection directly.</p>
        /// 
        /// <p><badlink Programming with the Control>Working with T_ThumbnailXpress_Control_WIN Collections</badlink></p>
        /// </remarks>
        [Browsable(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThumbnailItemCollection Items
        {
            get
            {
                return this.tnItems;
            }
        }

        /// <summary>
        /// <p>Accesses the <link>SelectedThumbnailItemCollection</link> object.</p>
        /// </summary>
        /// <remarks>
        /// <p>Use the SelectedItems object to procure thumbnail bitmaps for those
        /// thumbnails that have been selected by the user or to manipulate the
        /// SelectedItems.</p>
        /// 
        /// <p><badlink Programming with the Control>Working with T_ThumbnailXpress_Control_WIN Collections</badlink></p>
        /// </remarks>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectedThumbnailItemCollection SelectedItems
        {
            get
            {
                return this.tnSelectedItems;
            }
        }

        /// <summary>
        /// <p>Accesses the Filter Collection.</p>
        /// </summary>
        /// <remarks>
        /// <p>Use the Filter Collection to manipulate the Filter Collection.</p>
        /// </remarks>
        [Browsable(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FilterCollection Filters
        {
            get
            {
                return tnFilters;
            }
        }
        #endregion

        #region Licensing
        /// <summary>
        /// <p>Accesses the <link>Licensing</link> object of the T_ThumbnailXpress_Control_WIN object.</p>
        /// </summary>
        /// <remarks>
        /// <p>The Licensing object is reponsible for access to the serial number and any activation keys
        /// for the MDX component.</p>
        /// </remarks>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Licensing Licensing
        {
            get
            {
                return prvLicense;
            }
        }
        #endregion

        #region Overidden Properties

        /// <summary>
		/// Indicates the control's unselected items cell background color.
		/// </summary>
		[Category("ThumbnailXpress")]
        [Browsable(true)]
		[Description("Indicates the control's unselected items cell background color")]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				int iRet=0;
				// ToWin32 packs red, green and blue into a COLORREF and drops alpha. For example,
				// Color.FromArgb(128, 0x12, 0x34, 0x56) becomes 0x00563412.
				int colorIndex=ColorTranslator.ToWin32(value);

				// The library is updated first, and base.BackColor is set only after success, so
				// after a failed set the value the getter returns from base still matches the
				// library.
				iRet=WorkerImports.TN_SetBackgroundColor(workerId,colorIndex);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Set BackColor failed.");
				}
				base.BackColor = value;
			}
		}
		/// <summary>
		/// Indicates the control's color of any descriptor text.
		/// </summary>
		[Browsable(true)]
		[Category("ThumbnailXpress")]
		[Description("Indicates the control's color of any descriptor text")]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				int iRet=0;
				int colorIndex=ColorTranslator.ToWin32(value);

				// Same order as BackColor: the native value is set first and base.ForeColor only
				// after it succeeds.
				iRet=WorkerImports.TN_SetForeColor(workerId,colorIndex);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Set ForeColor failed.");
				}
				base.ForeColor = value;
			}
		}
		#endregion
		#region Appearance
        [Category("ThumbnailXpress")]
        [Browsable(true),
        Description("Indicates the control's selected items cell background color.")]
		public Color SelectBackColor
		{
			get
			{
				// No managed copy of this colour is kept, so every read is a native call. Because
				// alpha is dropped on the way in, a colour set with transparency always reads back
				// fully opaque.
				int iRet=0;
				int colorIndex=0;

				iRet=WorkerImports.TN_GetSelectBackgroundColor(workerId,out colorIndex);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get SelectBackColor failed.");
				}
				return ColorTranslator.FromWin32(colorIndex);
			}
			set
			{
				int iRet=0;
				int colorIndex=ColorTranslator.ToWin32(value);

				iRet=WorkerImports.TN_SetSelectBackgroundColor(workerId,colorIndex);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Set SelectBackColor failed.");
				}
			}
		}

        [Category("ThumbnailXpress"),
        Browsable(true),
        Description("Indicates the control's controls descriptor text background color.")]
        public Color TextBackColor
		{
			get
			{
				int iRet=0;
				int colorIndex=0;

				iRet=WorkerImports.TN_GetTextBackgroundColor(workerId,out colorIndex);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get TextBackColor failed.");
				}
                return ColorTranslator.FromWin32(colorIndex);
			}
			set
			{
				int iRet=0;
				int colorIndex=ColorTranslator.ToWin32(value);

				iRet=WorkerImports.TN_SetTextBackgroundColor(workerId,colorIndex);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Set TextBackColor failed.");
				}
			}
		}

        [Category("ThumbnailXpress"),
        Browsable(true),
        Description("Indicates the control's cell spacing color.")]
        public Color CellSpacingColor
		{
			get
			{
				int iRet=0;
				int colorIndex=0;

				iRet=WorkerImports.TN_GetCellSpacingColor(workerId,out colorIndex);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get CellSpacingColor failed.");
				}
				return ColorTranslator.FromWin32(colorIndex);
			}
			set
			{
				int iRet=0;
				int colorIndex=ColorTranslator.ToWin32(value);

				iRet=WorkerImports.TN_SetCellSpacingColor(workerId,colorIndex);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Set CellSpacingColor failed.");
				}
			}
		}
		
        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the item selection mode for the control.")]
        public SelectionMode SelectionMode
		{
			get
			{
				int iRet=0;
                SelectionMode selectionMode ;
				iRet=WorkerImports.TN_GetSelectionMode(workerId, out selectionMode);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get SelectionMode failed.");
				}
				return selectionMode;
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();
				iRet = WorkerImports.TN_SetSelectionMode(workerId, value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}
	

        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the control's descriptor font.")]
        public override Font Font 
		{
			get 
			{
			    return base.Font;
			}
			set
			{
                Int32 iRet=0;
                Font tempFont = (Font)value;

                LogFont lf = new LogFont();
                tempFont.ToLogFont( lf );
                // The LOGFONT face name field holds 32 characters including the terminator, so
                // only names of up to 31 characters are copied here; longer names keep whatever
                // ToLogFont wrote. For example, "Segoe UI" (8 characters) is copied.
                if (tempFont.Name.Length < 32)
                {
                    lf.lfFaceName = tempFont.Name;
                }
				// Each LOGFONT field is passed as its own argument, so any field added to LogFont
				// must also be added to this call.
				iRet=WorkerImports.TN_SetFont(workerId, lf.lfHeight, lf.lfWidth, lf.lfEscapement, lf.lfOrientation, lf.lfWeight, lf.lfItalic, lf.lfUnderline, lf.lfStrikeOut, lf.lfCharSet, lf.lfOutPrecision, lf.lfClipPrecision, lf.lfQuality, lf.lfPitchAndFamily, lf.lfFaceName);
				GC.KeepAlive(this);
				if(iRet==0)
					throw ErrorHandler.HandleLibraryError("Set Font failed.");
                // The font is stored in base only after the library accepts it, as with BackColor
                // and ForeColor.
                base.Font = value;
			}
		}
     
        private void InitializeComponent()
        {
            this.Name = "ThumbnailXpress";
            this.Size = new System.Drawing.Size(200, 200);
            this.Load += new System.EventHandler(this.ThumbnailXpress_Load);
        }

        [Category("ThumbnailXpress"),
        Browsable(true),
        Description("Indicates whether the control should have a border.")]
        public System.Windows.Forms.BorderStyle BorderStyle
		{
			get
			{
				int iRet=0;
				int style=0;
				Drarivan.ThumbnailXpressSdk.BorderStyle bs;
				System.Windows.Forms.BorderStyle borderStyle=System.Windows.Forms.BorderStyle.None;

				iRet=WorkerImports.TN_GetBorderStyle(workerId, out style);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					//Throw an Exception
					throw ErrorHandler.HandleLibraryError("Get BorderStyle failed.");
				}
				try
				{
					// A cast from int to an enum accepts any value. A native value not listed
					// below matches no case, and the property reads as None.
					bs=(Drarivan.ThumbnailXpressSdk.BorderStyle)style;
					switch(bs)
					{
						case Drarivan.ThumbnailXpressSdk.BorderStyle.borderFixed3d:
							borderStyle=System.Windows.Forms.BorderStyle.Fixed3D;
							break;
						case Drarivan.ThumbnailXpressSdk.BorderStyle.borderFixedSingle:
							borderStyle=System.Windows.Forms.BorderStyle.FixedSingle;
							break;
						case Drarivan.ThumbnailXpressSdk.BorderStyle.borderNone:
							borderStyle=System.Windows.Forms.BorderStyle.None;
							break;
					}//End of the switch
				}//End of the try block
				catch(Exception)
				{
					//Throw an Exception
                    throw ErrorHandler.HandleLibraryError(16002, "Invalid BorderStyle value.");
				}
				
				return borderStyle;
			}
			set
			{
				int iRet=0;
				// The starting value is the numeric value of
				// System.Windows.Forms.BorderStyle.None. It is sent only when value matches none
				// of the cases below.
				int typeBorderStyle=Convert.ToInt32(System.Windows.Forms.BorderStyle.None, System.Globalization.CultureInfo.InvariantCulture);
                ErrorInfo errorInfo=new ErrorInfo();

                switch(value)
				{
					case System.Windows.Forms.BorderStyle.Fixed3D:
                        typeBorderStyle = Convert.ToInt32(Drarivan.ThumbnailXpressSdk.BorderStyle.borderFixed3d, System.Globalization.CultureInfo.InvariantCulture);
						break;
					case System.Windows.Forms.BorderStyle.FixedSingle:
                        typeBorderStyle = Convert.ToInt32(Drarivan.ThumbnailXpressSdk.BorderStyle.borderFixedSingle, System.Globalization.CultureInfo.InvariantCulture);
						break;
					case System.Windows.Forms.BorderStyle.None:
                        typeBorderStyle = Convert.ToInt32(Drarivan.ThumbnailXpressSdk.BorderStyle.borderNone, System.Globalization.CultureInfo.InvariantCulture);
						break;
				}//End of the switch	
			
				iRet=WorkerImports.TN_SetBorderStyle(workerId, typeBorderStyle, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					//Throw an Exception
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			
			}
		}
		#endregion
		#region Cells

        [Browsable(true),
        Category("ThumbnailXpress"),
        Description("Indicates the height of the cells in the control.")]
        public int CellHeight
		{
			get
			{
				int iRet=1;
				int height=0;

				iRet=WorkerImports.TN_GetCellHeight(workerId, out height);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get CellHeight failed.");
				}
				return height;
			}
			set
			{
				int iRet=1;
                ErrorInfo errorInfo=new ErrorInfo();

				// Setters pass an ErrorInfo that the library fills in, so a rejected value is
				// reported with the library's own details. Getters instead raise a fixed message.
				iRet=WorkerImports.TN_SetCellHeight(workerId, value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}

		
        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the spacing between columns in the control.")]
        public int CellHorizontalSpacing
		{
			get
			{
				int iRet=0;
				int spacing=0;

				iRet=WorkerImports.TN_GetCellHorizontalSpacing(workerId, out spacing);
				GC.KeepAlive(this);

				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get CellHorizontalSpacing failed.");
				}
				return spacing;
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetCellHorizontalSpacing(workerId, value, errorInfo);	
				GC.KeepAlive(this);

				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}	
			}
		}

		
        [Browsable(true),
        Category("ThumbnailXpress"),
		Description("Indicates the border color of the cells in the control.")]
        public Color CellBorderColor
		{
			get
			{
                Int32 iRet = 0;
                Int32 color = 0;
                Color retVal;

                // Get the Color in Win32 Encoding
				iRet = WorkerImports.TN_GetCellBorderColor(workerId,out color);
				GC.KeepAlive(this);
                
                if(iRet==0)
                {
                    throw ErrorHandler.HandleLibraryError("Get CellBorderColor failed.");
                }

                // Convert the Color to Argument (try-catch for additional exception handling)
                try
                {
                    retVal = ColorTranslator.FromWin32(color);
				}
				catch(Exception)
				{
					throw ErrorHandler.HandleLibraryError("The color failed to translate.");
				}

                return retVal;
			
			}
			set
			{
				int iRet=0;
				int colorIndex;
				// Convert the Color value to Win32 color
				colorIndex=ColorTranslator.ToWin32(value);

				iRet=WorkerImports.TN_SetCellBorderColor(workerId, colorIndex);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Set CellBorderColor failed.");
				}
				
			}
		}
		
        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the width of the cells in the control.")]
        public int CellBorderWidth
		{
			get
			{
				int iRet=0;
				int width=0;//out parameter that holds the value

				iRet=WorkerImports.TN_GetCellBorderWidth(workerId, out width);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get CellBorderWidth failed.");
				}
				return width;
			}
			set
			{
				int iRet=0;

                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetCellBorderWidth(workerId, value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
				
			}
		}
		
        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the spacing between the rows in the control.")]
        public int CellVerticalSpacing
		{
			get
			{
				int iRet=0;
				int spacing=0;

				iRet=WorkerImports.TN_GetCellVerticalSpacing(workerId, out spacing);
				GC.KeepAlive(this);

				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get CellVerticalSpacing failed.");
				}
				return spacing;
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetCellVerticalSpacing(workerId, value, errorInfo);	
				GC.KeepAlive(this);

				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}	
			}
		}

        
        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the width of the cells in the control.")]
        public int CellWidth
		{
			get
			{
				int iRet=1;
				int width=0;

				iRet=WorkerImports.TN_GetCellWidth(workerId, out width);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get CellWidth failed.");
				}
				return width;
			}
			set
			{
				int iRet=1;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetCellWidth(workerId, value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
				
			}
		}
		#endregion
		#region Debug
		
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Debug
		{
			get
			{
				int iRet=0;
				int debugLogging=0;
				iRet=WorkerImports.TN_GetDebugLogging(workerId, out debugLogging);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get Debug failed.");
				}
				
				// Any nonzero native value reads as true. On the way in, Convert.ToInt32 of a bool
				// sends 1 or 0.
				if(debugLogging==0)
				{
					return false;
				}
				return true;
			}
			set
			{
				int iRet=0;
				iRet=WorkerImports.TN_SetDebugLogging(workerId, Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Set Debug failed.");
				}
			}
		}

		
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DebugLogFile
		{
			get
			{
				int iRet=0;
                // The builder is created with 260 characters, and the library is told the same
                // size. The two numbers must change together.
                StringBuilder buffer=new StringBuilder(MAX_PATH);
				iRet=WorkerImports.TN_GetDebugLogFilename(workerId, buffer, MAX_PATH);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get DebugLog failed.");
				}
				return buffer.ToString();
			}
			set
			{
				int iRet=0;
				iRet=WorkerImports.TN_SetDebugLogFilename(workerId, value);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Set DebugLog failed.");
				}
			}
		}


        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the alignment of the descriptor text.")]
        public DescriptorAlignments DescriptorAlignment
		{
			get
			{
				int iRet=0;
				int descAlignments=0;
				
				iRet=WorkerImports.TN_GetDescriptorAlignment(workerId,out descAlignments);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get DescriptorAlignment failed.");
				}
				try
				{
					// The cast passes any int from the library through unchanged as the enum
					// value.
					return (DescriptorAlignments)descAlignments;
				}
				catch(Exception)
				{
					throw ErrorHandler.HandleLibraryError(16002, "Invalid value for DescriptorAlignment.");
				}
			}
			set
			{
				int iRet=0;
				
				ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetDescriptorAlignment(workerId,(int)value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}
		
        [Browsable(true),
        Category("ThumbnailXpress"),
        Description("Indicates the source of the descriptor text content.")]
        public DescriptorDisplayMethods DescriptorDisplayMethod
		{
			get
			{
				// The variable for the return value
				int iRet = 0;
				// The variable for mdx call
				int descDisplayMethod = 0;	
		
				// Call mdx api
				iRet = WorkerImports.TN_GetDescriptorDisplay( workerId,out descDisplayMethod);
				GC.KeepAlive(this);
				if ( iRet == 0)
				{
					//Throw an Exception
					throw ErrorHandler.HandleLibraryError("Get DescriptorDisplayMethod failed.");
				}
					
				// Return the mapped value.
				try
				{
					return (DescriptorDisplayMethods)descDisplayMethod;
				}
				catch(Exception)
				{
					throw ErrorHandler.HandleLibraryError(16002, "Invalid value for DescriptorDisplayMethod.");
				}
			}
			set
			{
			
				// The variable for the return value
				int iRet = 0;
			
				// The variable for mdx call
                ErrorInfo errorInfo=new ErrorInfo();

				// Call mdx api
				iRet = WorkerImports.TN_SetDescriptorDisplay( workerId,(int)value,errorInfo);
				GC.KeepAlive(this);
				if ( iRet == 0)
				{
					//Throw an Exception
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}


        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the type of display action taken when a thumbnail generation error occurs.")]
        public ErrorAction ErrorAction
		{
			get
			{
				int iRet=0;
				int errorAct=0;
                
				iRet=WorkerImports.TN_GetErrorAction(workerId,out errorAct);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get ErrorAction failed.");
				}
				try
				{
					return (ErrorAction)errorAct;
				}
				catch(Exception)
				{
					throw ErrorHandler.HandleLibraryError(16002, "Invalid value for ErrorAction.");
				}
			}
			set
			{
				int iRet=0;
				ErrorInfo errorInfo=new ErrorInfo();
              
				iRet=WorkerImports.TN_SetErrorAction(workerId,(int)value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}

		
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DebugErrorLevel DebugErrorLevel
		{
			get
			{
				int iRet=0;
				int loggingError=0;

				iRet=WorkerImports.TN_GetLoggingLevel(workerId, out loggingError);
				GC.KeepAlive(this);
				if(iRet==0)
				{
                    throw ErrorHandler.HandleLibraryError("Get DebugErrorLevel failed.");
				}
				try
				{
					return (DebugErrorLevel)loggingError;	
				}
				catch(Exception)
				{
					throw ErrorHandler.HandleLibraryError(16002, "Invalid value for DebugErrorLevel.");
				}
			}
			set
			{
				int iRet=0;

                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetLoggingLevel(workerId, (int)value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}

		}
		#endregion
		#region Image Properties
        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the displaying of a pre-image-generation 'placeholder' icon.")]
        public bool ShowImagePlaceholders
		{
			get
			{
				int iRet=0;
				int grayScale=0;

				// This property is backed by the library's default-icon setting. Any nonzero value
				// reads as true.
				iRet=WorkerImports.TN_GetEnableDefaultIcon(workerId, out grayScale);
				GC.KeepAlive(this);
				if(iRet==0)
				{
                    throw ErrorHandler.HandleLibraryError("Get EnableImagePlaceholderIcon failed.");
				}
				if(grayScale!=0)
				{
					return true;
				}
				return false;
			}
			set
			{
				int iRet=0;

				iRet=WorkerImports.TN_SetEnableDefaultIcon(workerId, Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));
				GC.KeepAlive(this);
				if(iRet==0)
				{
                    throw ErrorHandler.HandleLibraryError("Set EnableImagePlaceholderIcon failed.");
				}
			}
		}
		
        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the displaying of an hourglass cursor when thumbnail images are being loaded from a directory or file")]
        public bool ShowHourglass
		{
			get
			{
				int iRet=0;
				int showHourglass=0;

				iRet=WorkerImports.TN_GetShowHourglass(workerId, out showHourglass);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get ShowHourglass failed.");
				}
				if(showHourglass!=0)
				{
					return true;
				}
				return false;
			}
			set
			{
				int iRet=0;

				iRet=WorkerImports.TN_SetShowHourglass(workerId, Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Set ShowHourglass failed.");
				}
			}
		}

		
        
        [Browsable(true),
		Category("ThumbnailXpress"),
		Description("Indicates the maximum bit depth allowed for the thumbnails.")]
        public int MaximumThumbnailBitDepth
		{
			get
			{
				int iRet=0;
				int bitDepth=0;

				iRet=WorkerImports.TN_GetMaxBitDepth(workerId, out bitDepth);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get MaximumThumbnailBitDepth failed.");
				}
				return bitDepth;
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetMaxBitDepth(workerId, value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}}
		}
		
        [Browsable(true),
		Category("ThumbnailXpress"),
		Description("Indicates the current direction of scrolling.")]
        public ScrollDirection ScrollDirection
		{
			get
			{
				int iRet=0;
				int scrollDirection=0;

				iRet=WorkerImports.TN_GetScrollDirection(workerId, out scrollDirection);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get ScrollDirection failed.");
				}
				try
				{
					return (ScrollDirection)scrollDirection;
				}
				catch(Exception)
				{
					throw ErrorHandler.HandleLibraryError(16002, "Invalid value for ScrollDirection.");
				}
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetScrollDirection(workerId, (int)value,errorInfo);	
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}

        
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Always)]
        public ThumbnailItem TopVisibleItem
		{
			get
			{
				int iRet=0;
				int index=-1;
			
				iRet=WorkerImports.TN_GetTopVisibleItem(workerId, out index);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get TopVisibleItem failed.");
				}
				// Any negative index yields null instead of indexing Items.
				if(index>-1)
				{
					return Items[index];
				}
				return null;
			}
		}
		
     
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Always)]
        public int VisibleColumnCount
		{
			get
			{
				int iRet=0;
				int columnCount=0;

				iRet=WorkerImports.TN_GetVisibleColumnCount(workerId, out columnCount);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get VisibleColumnCount failed.");
				}
				return columnCount;
			}
		}
		
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Always)]
        public int VisibleRowCount
		{
			get
			{
				int iRet=0;
				int rowCount=0;

				iRet=WorkerImports.TN_GetVisibleRowCount(workerId, out rowCount);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get VisibleRowCount failed.");
				}
				return rowCount;
			}
		}
		
        /// <summary>
        /// This overrides the base layout rectangle with the area the library reports, so WinForms
        /// layout of child controls inside this control uses the library's area.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Always)]
        public override Rectangle DisplayRectangle
		{
			get
			{	
				int iRet=0;
				int left=0;
				int top=0;
				int width=0;
				int height=0;

				iRet=WorkerImports.TN_GetDisplayRect(workerId, out left, out top, out width, out height);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get DisplayRect failed.");
				}
				try
				{
					return Rectangle.FromLTRB( left, top, width, height);
				}
				catch(Exception)
				{
					throw ErrorHandler.HandleLibraryError("Error creating new rectangle object.");
				}
			}
		}
		#endregion
		#region Margin

        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the margin on the left most side of the control.")]
        public int LeftMargin
		{
			get
			{
				int iRet=0;
				int leftSide=0;

				iRet=WorkerImports.TN_GetLeftMargin(workerId, out leftSide);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get LeftMargin failed.");
				}
				return leftSide;
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetLeftMargin(workerId, value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}

        
        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the margin on the top-most side of the control.")]
        public int TopMargin
		{
			get
			{
				int iRet=0;
				int topSide=0;

				iRet=WorkerImports.TN_GetTopMargin(workerId, out topSide);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get TopMargin failed.");
				}
				return topSide;
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetTopMargin(workerId, value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}

        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the margin on the right most side of the control.")]
        public int RightMargin
		{
			get
			{
				int iRet=0;
				int rightSide=0;

				iRet=WorkerImports.TN_GetRightMargin(workerId, out rightSide);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get RightMargin failed.");
				}
				return rightSide;
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetRightMargin(workerId, value,errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}	
			}
		}

        
        [Browsable(true),
        Category("ThumbnailXpress"),
		Description("Indicates the margin on the bottom most side of the control.")]
        public int BottomMargin
		{
			get
			{
				int iRet=0;
				int bottomSide=0;

				iRet=WorkerImports.TN_GetBottomMargin(workerId, out bottomSide);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get BottomMargin failed.");
				}
				return bottomSide;
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetBottomMargin(workerId, value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}
		
		
		#endregion
		#region Miscellaneous

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MaximumThreadCount
		{
			get
			{
				int iRet=0;
				int maxThreadCount=0;
				iRet=WorkerImports.TN_GetMaxThreadCount(workerId, out maxThreadCount);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get MaximumThreadCount failed.");
				}
				return maxThreadCount;
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetMaxThreadCount(workerId, value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}
        
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ThreadHungThreshold
		{
			get
			{
				int iRet=0;
				int threshold=0;

				// ThreadHungThreshold is backed by the library's hung-request timeout threshold.
				iRet=WorkerImports.TN_GetHungRequestTimeoutThreshold(workerId, out threshold);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get ThreadHungThreshold failed.");
				}
				return threshold;
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetHungRequestTimeoutThreshold(workerId, value, errorInfo);
				GC.KeepAlive(this);
                if (iRet == 0)
                {
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ThreadStartThreshold
		{
			get
			{
				int iRet=0;
				int threshold=0;

				// ThreadStartThreshold is backed by the library's request-duration threshold, so
				// search for that name when tracing it natively.
				iRet=WorkerImports.TN_GetRequestDurationThreshold(workerId, out threshold);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get ThreadStartThreshold failed.");
				}
				return threshold;
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetRequestDurationThreshold(workerId, value, errorInfo);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}

		}

        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates preservation of black details (like lines) when reducing black on white images to thumbnail size.")]
        public bool PreserveBlack
		{
			get
			{
				int iRet=0;
				int preserve=0;

				iRet=WorkerImports.TN_GetPreserveBlackEnabled(workerId, out preserve);
				GC.KeepAlive(this);
				if(iRet==0)
				{
                    throw ErrorHandler.HandleLibraryError("Get PreserveBlack failed.");
				}
				if(preserve==0)
				{
					return false;
				}
				return true;
			}
			set
			{
				int iRet=0;

				iRet=WorkerImports.TN_SetPreserveBlackEnabled(workerId, Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));
				GC.KeepAlive(this);
				if(iRet==0)
				{
                    throw ErrorHandler.HandleLibraryError("Set PreserveBlack failed.");	
				}
			}
		}

		
        [Category("ThumbnailXpress"),
        Browsable(true),
        Description("Indicates digital camera manufacturer proprietary raw image formats detection.")]
        public bool CameraRaw
		{
			get
			{
				int iRet=0;
				int result=0;

				iRet=WorkerImports.TN_GetCameraRawEnabled(workerId, out result);
				GC.KeepAlive(this);
				if(iRet==0)
				{
                    throw ErrorHandler.HandleLibraryError("Get CameraRaw failed.");
				}
				if(result==0)
				{
					return false;
				}
				return true;
			}
			set
			{
				int iRet=0;
				iRet=WorkerImports.TN_SetCameraRawEnabled(workerId, Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));
				GC.KeepAlive(this);
				if(iRet==0)
				{
                    throw ErrorHandler.HandleLibraryError("Set CameraRaw failed.");	
				}
			}
		}

		
        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the username for accesing secured FTP files on the internet.")]
        public string FtpUserName
		{
			get
			{
				int iRet=0;
				
				int index=MAX_PATH;
				StringBuilder Retval = new StringBuilder(index);
				// The buffer holds at most 260 characters including the terminator. The same limit
				// applies to FtpPassword, ProxyServer and PdfPassword.
				iRet=WorkerImports.TN_GetFTPUserName(workerId, Retval, index);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get FtpUserName failed.");
				}
				return Retval.ToString();
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetFTPUserName(workerId, value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}
		
        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the password for accesing secured FTP files on the internet.")]
        public string FtpPassword
		{
			get
			{
				int iRet=0;

				int index=MAX_PATH;
				StringBuilder Retval = new StringBuilder(index);
				iRet=WorkerImports.TN_GetFTPPassword(workerId, Retval, index);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get FtpPassword failed.");
				}
				return Retval.ToString();
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetFTPPassword(workerId, value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}

        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates the proxy server.")]
        public string ProxyServer
		{
			get
			{
				int iRet=0;

				int index=MAX_PATH;
				StringBuilder Retval = new StringBuilder(index);

				iRet=WorkerImports.TN_GetProxyServer(workerId, Retval, index);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get ProxyServer failed.");
				}
				return Retval.ToString();
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetProxyServer(workerId, value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Category("ThumbnailXpress"),
		Description("Indicates the password for accesing secured PDF files.")]
        public string PdfPassword
		{
			get
			{
				int iRet=0;

				int index=MAX_PATH;
				StringBuilder Retval = new StringBuilder(index);

				iRet=WorkerImports.TN_GetPDFPassword(workerId, Retval, index);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get PdfPassword failed.");
				}
				return Retval.ToString();
			}
			set
			{
				int iRet=0;
                ErrorInfo errorInfo=new ErrorInfo();

				iRet=WorkerImports.TN_SetPDFPassword(workerId, value, errorInfo);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError(errorInfo);
				}
			}
		}
        
        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates directory navigation initiated by double-clicking on directory place holder thumbnail images.")]
        public bool DblClickDirectoryDrillDown
		{
			get
			{
				int iRet=0;
				int drilldown=0;

				iRet=WorkerImports.TN_GetDblClickDirDrillDown(workerId, out drilldown);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get DblClickDirDrillDown failed.");
				}
				if(drilldown==0)
				{
					return false;
				}
				return true;
			}
			set
			{
				int iRet=0;

				iRet=WorkerImports.TN_SetDblClickDirDrillDown(workerId, Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Set DblClickDirDrillDown failed.");
				}
			}
		}

		//AllowDrop - Alias for EnableAsDropTargetForExternalDragDrop
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean AllowDrop
        {
            get
            {
                // This reads through to EnableAsDropTargetForExternalDragDrop. It is declared
                // without override, so it hides Control.AllowDrop, and code holding this control
                // through a Control reference reads the base property instead.
                return EnableAsDropTargetForExternalDragDrop;
            }
            set
            {
                //Do nothing
            }
        }

        [Browsable(true),
        Category("ThumbnailXpress"),
        Description("Indicates drag and drop move operations amongst thumbnail images in the same instance.")]
        public bool IntraComponentThumbnailDragDropEnabled
		{
			get
			{
				int iRet=0;
				int dragdrop=0;

				iRet=WorkerImports.TN_GetEnableIntraComponentInternalDragDrop(workerId, out dragdrop);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get IntraComponentThumbnailDragDropEnabled failed.");
				}
				if(dragdrop==0)
				{
					return false;
				}
				return true;
			}
			set
			{
				int iRet=0;

				iRet=WorkerImports.TN_SetEnableIntraComponentInternalDragDrop(workerId, Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Set IntraComponentThumbnailDragDropEnabled failed.");
				}
			}
		}
		
		//InterComponentThumbnailDragDropEnabled
        [Browsable(true),
        Category("ThumbnailXpress"),
        Description("Indicates drag and drop move operations between other instances.")]
        public bool InterComponentThumbnailDragDropEnabled
		{
			get
			{
				int iRet=0;
				int dragdrop=0;

				iRet=WorkerImports.TN_GetEnableInterComponentInternalDragDrop(workerId, out dragdrop);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Get InterComponentThumbnailDragDropEnabled failed.");
				}
				if(dragdrop==0)
				{
					return false;
				}
				return true;
			}
			set
			{
				int iRet=0;

				iRet=WorkerImports.TN_SetEnableInterComponentInternalDragDrop(workerId, Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("Set InterComponentThumbnailDragDropEnabled failed.");
				}
			}
		}
		
		//EnableAsDragSourceForExternalDragDrop
        [Category("ThumbnailXpress"),
        Browsable(true),
		Description("Indicates drag and drop for dragging thumbnail images to other applications.")]
        public bool EnableAsDragSourceForExternalDragDrop
		{
			get
			{
				int iRet=0;
				int enabled=0;

				iRet=WorkerImports.TN_GetEnableAsDragSourceForExternalDragDrop(workerId, out enabled);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("GetEnableAsDragSourceForExternalDragDrop failed.");
				}
				if(enabled==0)
				{
					return false;
				}

				return true;
			}
			set
			{
				int iRet=0;

				iRet=WorkerImports.TN_SetEnableAsDragSourceForExternalDragDrop(workerId, Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));
				GC.KeepAlive(this);
				if(iRet==0)
				{
					throw ErrorHandler.HandleLibraryError("SetEnableAsDragSourceForExternalDragDrop failed.");
				}
			}
		}
		
		//EnableAsDropTargetForExternalDragDrop
        [Browsable(true),
        Category("ThumbnailXpress"),
        Description("Indicates drop target for dragging thumbnail images to other applications.")]
        public bool EnableAsDropTargetForExternalDragDrop
		{
			get
			{
				int iRet=0;
				int enabled=0;

				iRet=WorkerImports.TN_GetEnableAsDropTargetForExternalDragDrop(workerId, out enabled);
				GC.KeepAlive(this);
				if(iRet==0)
				{
					
                    throw ErrorHandler.HandleLibraryError("GetEnableAsDropTargetForExternalDragDrop failed.");
				}
				if(enabled==0)
				{
					return false;
				}
				return true;
			}
			set
			{
				int iRet=0;

				iRet=WorkerImports.TN_SetEnableAsDropTargetForExternalDragDrop(workerId, Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));
				GC.KeepAlive(this);
				if(iRet==0)
				{
                    throw ErrorHandler.HandleLibraryError("SetEnableAsDropTargetForExternalDragDrop failed.");
				}
			}
		}
		#endregion



		//AboutBox
        /// <summary>
        /// 
        /// Syntax
        /// [Visual Basic .NET]
        /// [C#]
        /// public void AboutBox();
        /// Remarks
        /// 
        /// Displays out-of-the-box version and other information
        /// </summary>
        public void AboutBox()
        {
            // With a null owner, ShowDialog uses the currently active window as the owner.
            Drarivan.Common.Net.AboutBox dlg = new Drarivan.Common.Net.AboutBox();
            dlg.ShowDialog(null);
        }

		//CreateThumbnailItem
        /// <summary>
        /// 
        /// Syntax
        /// [Visual Basic .NET]
        /// [C#]
        /// public ThumbnailItem CreateThumbnailItem(string filename,int pageNumber, ThumbnailType type);
        /// Parameters
        /// 
        /// filename 
        /// 	The File where the thumbnail has to be created
        /// pageNumber 
        /// 	The pagenumber of the file for which thumbnail has to be created.
        /// type 
        /// 	The type of the thumbnail item
        /// return (ThumbnailItem)
        /// 
        /// Remarks
        /// 
        /// Creates an item to add it to the Items collection. This method can be used to create item to be added into Items collection. Thumbnail and Directory types are defined in ttncomDEFS.H.
        /// 
        /// </summary>
		public ThumbnailItem CreateThumbnailItem(string filename,int pageNumber, ThumbnailType type)
		{	
            // The new item is not added to Items; the caller has to add it.
            ItemInfo item = new ItemInfo(filename, pageNumber);
			// TN_DirItem = TN_DirPlaceholder || TN_DirSub
			if(ThumbnailType.ParentDirectory == type || ThumbnailType.SubDirectory == type)
			{
				item.Type = type;
				// Directory item types get page 0 whatever pageNumber was passed. File items keep
				// the given page, and their Type is not set here.
				item.PageNum = 0; // no page number for directories
			}
            ThumbnailItem obj = new ThumbnailItem(workerId, item);
            // Tag changes on the item are routed to Items.SetObjectTag, even before the item is
            // added to the collection.
            obj.SetdelegateSetObjectTag(new ThumbnailItem.delegateSetObjectTag(tnItems.SetObjectTag));
            return obj;            
		}

        /// <summary>
        /// Creates a new Filter object to be added to the Filter Collection
        /// </summary>
        /// <param name="name">Name of the Filter</param>
        /// <returns>Filter object</returns>
        public Filter CreateFilter(string name)
        {
            FilterItemInfo item = new FilterItemInfo();
            item.FilterName = name;
            // The filter is given a reference to tnFilters but is not added to it.
            return new Filter(workerId, item,tnFilters);}
        #region Up Portion
		/// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public void BeginUpdate();
		/// Remarks
		/// 
		/// Call this method to enter a mode where rendering is disabled (usually after modifying the Items collection). Used to avoid re-rendering when performing large Items collection updates.
		/// 
		/// </summary>
		public void BeginUpdate()
		{
            // Each call needs a matching EndUpdate. Rendering resumes only when EndUpdate
            // succeeds.
            Int32 iRet=0;
			
            //Calling the Begin Update API
            iRet=WorkerImports.TN_BeginUpdate(workerId);
			GC.KeepAlive(this);

			if(iRet==0)
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError("Begin update failed.");
			}
		}
		

		//EndUpdate
		/// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public void EndUpdate();
		/// Remarks
		/// 
		/// Call this method to exit a mode where rendering is disabled. Used to avoid re-rendering when performing large collection updates.
		/// 
		/// </summary>
		public void EndUpdate()
		{
			int iRet=0;
			
            //Calling the End Update API
            iRet=WorkerImports.TN_EndUpdate(workerId);
			GC.KeepAlive(this);

			if(iRet==0)
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError("End update failed.");
			}
		}
	
		//EnsureVisible	
		/// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public void EnsureVisible(int index);
		/// Parameters
		/// 
		/// index 
		/// 	The index of the thumbnail in the ThumbnailItemCollection
		/// return (void)
		/// 
		/// Remarks
		/// 
		/// Call this method to ensure that a particular thumbnail (specified by the index parameter) is displayed. Use the TopVisibleItem property to determine the first visible thumbnail.
		/// 
		/// </summary>
		public void EnsureVisible(int index)
		{
            Int32 iRet=0;
            ErrorInfo errorInfo=new ErrorInfo();

            //Calling the Ensure Visible API
            iRet=WorkerImports.TN_EnsureVisible(workerId,index,errorInfo);
			GC.KeepAlive(this);

			if(iRet==0)
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError(errorInfo);
			}
		}
	
		//Cancel	
        /// <summary>
        /// 
        /// Syntax
        /// 
        /// [Visual Basic .NET]
        /// [C#]
        /// public void Cancel();
        /// 

        /// Remarks
        /// 
        /// Call this method to stop generation of thumbnails. This may be used to cancel processing in a runaway thread situation, for example.
        /// 
        /// </summary>
		public void Cancel()
		{
            Int32 iRet=0;
			
            //Call the API to cancel the thumbnail creation
            iRet=WorkerImports.TN_Cancel(workerId);
			GC.KeepAlive(this);

			if(iRet==0)
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError("Cancel failed.");
			}
		}
		
        /// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public void ResetCanceledItem(ThumbnailItem item);
		/// Parameters
		/// 
		/// item ( ThumbnailItem )
		/// 	Item to be reset.
		/// 
		/// return (void)
		/// 
		/// Remarks
		/// 
		/// Resets the status of the specified item to have the status of pending
		/// or complete.
		/// 
		/// Remarks:
        /// <br>* ThumbnailItem - item is the input parameter</br>
        /// <br>* There are two ways to pass index of the Thumbnail Item</br>
		///   <ul>
		///   1.Use the GetItemFromPoint method to get a thumbnail at a particular location.
		///   </ul>
		///   <ul>
		///   2.Use Index property of Thumbnail collection.
		///   i.e. ResetCanceledItem(Items.Item(index))
		///   </ul>
        /// <br>* This method can be called after calling ImageXpress.Cancel()</br>
        /// 
        /// <br>* Calling this method is similar to calling a crippled ImageXpress.Sync()
        /// method but with the etire set of Item collection. This member is usally
        /// recommended for advance control users. Users may use this member
        /// to preview the set of preview images and individually localize faults.
        /// Then users will be able to resever thumbnail generation states and
        /// resume generations.</br>
		/// </summary>
		public void ResetCanceledItem(ThumbnailItem item)
		{
			if(null==item)
			{
				//Throw an Exception
				throw new ArgumentNullException("item","ThumbnailItem");
			}

			//Throw an Exception if the thumbnail is not
			//in the cancel status
			if(item.Status != ThumbnailStatus.Canceled)
			{		
				//InvalidOperation Exception is thrown if ResetCanceledItem is
                //called on a thumbnail not in the Canceled state
				throw new System.InvalidOperationException("ResetCanceledItem called for ThumbnailItem that was not canceled");
			}
			
			int iRet=0;
			int index=-1;
            ErrorInfo errorInfo=new ErrorInfo();

            //Get the ItemInfo for the passed in parameter Thumbnail Item
			ItemInfo itemInfo=item.GetItemInfo();
			
			
			//Find the index of the Thumbnail Item 
			iRet=WorkerImports.TN_GetItemIndex(workerId,itemInfo,out index,errorInfo);
			GC.KeepAlive(this);

			// If the lookup fails, iRet stays 0, and the errorInfo filled by the lookup is what
			// gets thrown below. The reset runs only for an index the library actually found.
			if(iRet!=0)
			{	
				//Call the API associated for resetting the Canceled Item for
				//the found out index
				iRet=WorkerImports.TN_ResetCanceledItem(workerId,index,errorInfo);
			}
		
			if(iRet==0)
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError(errorInfo);
			
			}
		}
		
        /// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public void ResetAllCanceledItems();
		/// Remarks
		/// 
		/// Call this method to set all canceled thumbnails to have the status of pending or complete (to allow the thumbnails to be regenerated).
		/// 
        /// 
		/// <br>* This method can be called after calling ImageXpress.Cancel()</br>
		/// 
		/// <br>* Calling this method is similar to calling a crippled ImageXpress.Sync()
		/// method but with the etire set of Items collection. This member is usually
		/// recommended for advance control users. Users may use this member
		/// to preview the set of preview images and individually localize faults.
		/// Then users will be able to resever thumbnail generation states and
		/// resume generations.</br>
		/// </summary>
		public void ResetAllCanceledItems()
		{
			int iRet=0;

            ErrorInfo errorInfo=new ErrorInfo();

            //Calling the reset canceled API
            //-1 indicates to reset all the thumbnails
            iRet=WorkerImports.TN_ResetCanceledItem(workerId,-1,errorInfo);
			GC.KeepAlive(this);

			if(iRet==0)
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError(errorInfo);
			}
		}
		

		//GetItemRectangle
        /// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public System.Drawing.Rectangle GetItemRectangle(int index);
		/// Parameters
		/// 
		/// index 
		/// 	Index of thumbnail image whose cell location is requested.
		/// return (System.Drawing.Rectangle)
		/// 
		/// Remarks
		/// 
		/// This method can be used to find the location of a thumbnail image that has been added to the control. This method returns a Rectangle structure that contains information on the location and size of the viewable area.
		/// 
		/// </summary>
		public System.Drawing.Rectangle GetItemRectangle(int index)
		{
			int iRet=0;
			int left; //Used as an out parameter
			int top;//Used as an out parameter
			int width;//Used as an out parameter
			int height;//Used as an out parameter
			Rectangle rc;
            ErrorInfo errorInfo=new ErrorInfo();

			//Calling the Item Rect API
			iRet=WorkerImports.TN_GetItemRect(workerId, index, out left, out top, 
									out width, out height, errorInfo);
			GC.KeepAlive(this);
			
			try
			{
				rc=Rectangle.FromLTRB( left, top, width, height);
			}
			catch (Exception)
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError("Failed to create a new rectangle " +
					"object in GetThumbnailRect.");	
			}
			
			if(iRet==0)
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError(errorInfo);
			}
			return rc;
		}
		

		//GetItemFromPoint	
		/// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public ThumbnailItem GetItemFromPoint(Point point);
		/// Parameters
		/// 
		/// point 
		/// 	A Point structure containing location to search for a thumbnail image.
		/// return (ThumbnailItem)
		/// 
		/// Remarks
		/// 
		/// This method can be used to search the user interface for a thumbnail that is at the specified point location. This method is referenced by computing mouse position and may be useful if adding to the UI to detect mouse selection of point. For example, might use to highlight thumbnail as the mouse cursor passes over.
		/// 
		/// </summary>
		public ThumbnailItem GetItemFromPoint(Point point)
		{
			// The Point overload converts to float, and the PointF overload converts back to int.
			// Integers up to 16,777,216 survive this exactly; beyond that float rounds, so
			// 16,777,217 becomes 16,777,216.
			PointF pnt=new PointF((float)point.X, (float)point.Y);
			return GetItemFromPoint(pnt);
		}
		
        /// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public ThumbnailItem GetItemFromPoint(Point point);
		/// Parameters
		/// 
		/// point 
		/// 	A Point structure containing location to search for a thumbnail image.
		/// return (ThumbnailItem)
		/// 
		/// Remarks
		/// 
		/// This method can be used to search the user interface for a thumbnail that is at the specified point location. This method is referenced by computing mouse position and may be useful if adding to the UI to detect mouse selection of point. For example, might use to highlight thumbnail as the mouse cursor passes over.
		/// 
		/// 
		/// <br>Notes:</br>
		/// <ul>* The point argument is in user-interface coordinate space.
		/// This is typically relative to the client area of the
		/// parent container's user-interface space.</ul>
		/// <ul>* This method can only return a valid thumbnail object if
		/// that object is actually being rendered on the screen (i.e. its
		/// tile is visible).</ul>
		/// 
		/// </summary>
		public ThumbnailItem GetItemFromPoint(PointF point)
		{
			int iRet=0;
			int index=-1;
            ErrorInfo errorInfo=new ErrorInfo();

			// The (int) casts truncate toward zero, so an X of 10.9 maps to pixel 10 and an X of
			// -0.7 maps to 0, not -1.
			iRet=WorkerImports.TN_GetItemIndexFromPoint(workerId, (int)point.X, (int)point.Y, out index, errorInfo);
			GC.KeepAlive(this);
			
			if(iRet==0)
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError(errorInfo);
			}
			
			// Only exactly -1 means no item is under the point; any other value is used as an
			// index into Items.
			if(-1!=index)
			{
				return Items[index];
			}

			return null;
		}
		

		//ScrollItems	
		/// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public void ScrollItems(ScrollItemsType scrollType, int value);
		/// Parameters
		/// 
		/// scrollType 
		/// 	A Constant that determines the scrolling action to perform.scrollTo
		/// value 
		/// 	An Integer value that corresponds to the number of pixels to scroll (can be positive or negative).
		/// return (void)
		/// 
		/// Remarks
		/// 
		/// This method is useful for performing custom scrolling and specifying thumbnail placement within the visible area in the user interface. For example,use this method to scroll the ThumbnailXpress control to display the thumbnail at a specific position at the top.
		/// 
		/// </summary>
		public void ScrollItems(ScrollItemsType scrollType, int value)
		{	
			int iRet=0;
            ErrorInfo errorInfo=new ErrorInfo();

            //Calling the Scroll Api with the corresponding parameters
            //[Internal Use, casting ScrollItemsType to int type]
			iRet=WorkerImports.TN_Scroll(workerId, (int)scrollType, value, errorInfo);
			GC.KeepAlive(this);

			if(iRet==0)
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError(errorInfo);
			}
		}
		
		//ShowScrollBar

        /// <summary>
        /// 
        /// Syntax
        /// 
        /// [Visual Basic .NET]
        /// [C#]
        /// public void ShowScrollBar(bool bShow);
        /// Parameters
        /// 
        /// bShow 
        /// 	True to display the scollbar; false to hide it.
        /// return (void)
        /// 
        /// Remarks
        /// 
        /// This method displays the scrollbar of the ThumbnailXpress component in the client's user-interface. This can be used to hide the component's scroll bar for a custom user interface arrangement.
        /// 
        /// </summary>
        public void ShowScrollBar(bool bShow)//Set to true to show scroll bar
		{
			int iRet=0;
            ErrorInfo errorInfo=new ErrorInfo();

            //Calling the show scroll bar api with the correct parameters
            iRet=WorkerImports.TN_ShowScrollBar(workerId, Convert.ToInt32(bShow, System.Globalization.CultureInfo.InvariantCulture), errorInfo);
			GC.KeepAlive(this);

			if(iRet==0)
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError(errorInfo);
			}
		}
		
		//GetDragFileCount	
		/// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public int GetDragFileCount(System.IntPtr dragData);
		/// Parameters
		/// 
		/// dragData 
		/// 	Pointer to the MFC dragData object
		/// return (int)
		/// 
		/// Remarks
		/// 
		/// This method enables you to determine how many thumbnail images have been dropped on an image xpress object without actually loading the drag source thumbnail images.
		/// 
		/// </summary>
		public int GetDragFileCount(System.IntPtr dragData)
		{
			// Get the file count from the dragData
			UInt32 retVal = (UInt32) DragQueryFile( dragData, -1, null, 0);
			GC.KeepAlive(this);
			// Passing -1 as the file index, which the shell sees as 0xFFFFFFFF, makes
			// DragQueryFile return the number of dropped files instead of copying a name. A count
			// at or above 2^31 turns negative when cast to int; for example, 0x80000000 becomes
			// -2147483648, which is what this test rejects.
			if((int)retVal < 0)
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError(16002, "Invalid FileDrop data.");
			}
			return (int)retVal;
		}
		
		
		//GetDragFilename
		/// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public string GetDragFilename(System.IntPtr dragData, int fileIndex);
		/// Parameters
		/// 
		/// dragData 
		/// 	Pointer to the MFC dragData object
		/// fileIndex 
		/// 	Index of file to get filename
		/// return (string)
		/// 
		/// Remarks
		/// 
		/// This method enables you to get the filename from a dragData variant that is dropped on an ImageXpress object.
		/// 
		/// </summary>
		public string GetDragFilename(System.IntPtr dragData, int fileIndex)
		{
			// Get the file count from the dragData
			UInt32 retVal = (UInt32) DragQueryFile( dragData, -1, null, 0);
			// fileIndex is compared with the unsigned count after both are widened to long, so no
			// wrap occurs. Valid indexes run from 0 to count - 1; with 3 files, only 0, 1 and 2
			// are accepted.
			GC.KeepAlive(this);
			// If the file count is negative or less than the given index then throw an exception
			if((fileIndex >= retVal ) || (fileIndex < 0))
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError(16003, "Index out of range for the FileDrop data.");
			}

            //Create the StringBuilder
            StringBuilder tempString = new StringBuilder();
            // Allocate the required capacity for PATH
            tempString.Capacity = ThumbnailXpress.MAX_PATH;
            // Get the filename
			retVal = (UInt32) DragQueryFile( dragData, fileIndex,tempString, ThumbnailXpress.MAX_PATH);
			// When given a buffer, DragQueryFile copies at most 259 characters plus the terminator
			// and returns the number copied without the terminator. Because retVal is unsigned,
			// the <= 0 test below only catches 0.
			GC.KeepAlive(this);
			// If the the return value is not greater than 0, throw an exception
			if( retVal <= 0)
			{
				//Throw an Exception
				throw ErrorHandler.HandleLibraryError(16002, "Invalid FileDrop data.");
			}
			return tempString.ToString();
		}

        /// <summary>
        /// hDrop is a shell HDROP handle from a file drop, not a pointer to a managed object.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint="DragQueryFile")]
        private static extern UInt32 DragQueryFile(IntPtr hDrop, Int32 iFile, StringBuilder fName, Int32 fnSize);
        #endregion down portion

        #region Events

        /// <summary>
        /// <p>Occurs when SelectedIndex changes.</p>
        /// </summary>
        /// <remarks>
        /// <p>The SelectedIndexChanged event occurs when another thumbnail item
        /// is selected. This event can be useful, for example, to automatically
        /// view a larger version of the image. The argument provided with the event object
        /// is <link>EventArgs</link>.</p>
        /// 
        /// <p>This event can be used either as a method call event when the SelectedIndex property
        /// is changed programmatically by a user in code, or as an automatic user event when a
        /// user clicks on a new thumbnail in the control.</p>
        /// </remarks>
		public event ThumbnailXpressEvents.SelectedIndexChangedEventHandler SelectedIndexChanged
		{
            add
            {
                _SelectedIndexChanged += value;
            }
            remove
            {
                _SelectedIndexChanged -= value;
            } 
        }
        private ThumbnailXpressEvents.SelectedIndexChangedEventHandler _SelectedIndexChanged;


        /// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public event ErrorEventHandler Error;
		/// Remarks
		/// 
		/// Provides access to information about a thumbnail that has failed to render due to a file being corrupt, for example. Reference should be done via ThumbnailXpressEvents.T_ErrorEventHandler , which is susbsequently passed as an event listener to this delegate
		/// 
		/// </summary>
		public event ThumbnailXpressEvents.ErrorEventHandler Error
		{
            // Every add switches the native Error event on, even if it already is. Only removing
            // the last handler, which leaves the field null, switches it off.
            add
            {
                _ErrorEvent += value;
                WorkerImports.TN_EnableEvent(workerId, ThumbnailXpressEvents.EventType.Error,
                      Convert.ToInt32(true, System.Globalization.CultureInfo.InvariantCulture));
            }
            remove
            {
                _ErrorEvent -= value;
                if (_ErrorEvent == null)
                {
                    WorkerImports.TN_EnableEvent(workerId, ThumbnailXpressEvents.EventType.Error,
                          Convert.ToInt32(false, System.Globalization.CultureInfo.InvariantCulture));
                }
            } 
        }
        private ThumbnailXpressEvents.ErrorEventHandler _ErrorEvent;


        /// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public event ItemCompleteEventHandler ItemComplete;
		/// Remarks
		/// 
		/// Provides support for navigating as directories with thumbnail images are double-clicked. Reference should be done via ThumbnailXpressEvents.T_ItemCompleteEventHandler , which is subsequently passed on as an event listener to this delegate, an event handler interface
		/// 
		/// </summary>
		public event ThumbnailXpressEvents.ItemCompleteEventHandler ItemComplete
		{
            // Same rule as Error: every add switches ItemComplete on, and removing the last
            // handler switches it off.
            add
            {
                _ItemComplete += value;
                WorkerImports.TN_EnableEvent(workerId, ThumbnailXpressEvents.EventType.ItemComplete,
                      Convert.ToInt32(true, System.Globalization.CultureInfo.InvariantCulture));
            }
            remove
            {
                _ItemComplete -= value;
                if (_ItemComplete == null)
                {
                    WorkerImports.TN_EnableEvent(workerId, ThumbnailXpressEvents.EventType.ItemComplete,
                        Convert.ToInt32(false, System.Globalization.CultureInfo.InvariantCulture));
                }
            } 
        }
        private ThumbnailXpressEvents.ItemCompleteEventHandler _ItemComplete;


        /// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public event LoadFromStreamEventHandler LoadFromStream;
		/// Remarks
		/// 
		/// Provides access to adding thumbnails from a stream of data instead of only from a file.
		/// 
		/// </summary>
		public event ThumbnailXpressEvents.LoadFromStreamEventHandler LoadFromStream
		{
            // As for Error and ItemComplete, the engine delivers the event only while it has a
            // handler; the same holds for the drag events below.
            add
            {
                _LoadFromStream += value;
                SwitchEvent(ThumbnailXpressEvents.EventType.LoadFromStream, _LoadFromStream);
            }
            remove
            {
                _LoadFromStream -= value;
                SwitchEvent(ThumbnailXpressEvents.EventType.LoadFromStream, _LoadFromStream);
            } 
        }
        private ThumbnailXpressEvents.LoadFromStreamEventHandler _LoadFromStream;


        /// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public event DragLeaveEventHandler DragLeave;
		/// Remarks
		/// 
		/// Provides additional support for thumbnails being dragged into and/or out of other controls. This event occurs when the mouse pointer leaves the control's border while a data drag operation is in progress.
		/// 
		/// </summary>
		public event ThumbnailXpressEvents.DragLeaveEventHandler DragLeave
		{
            // These drag events hide the Control events of the same name and use different
            // delegate types. A handler attached through a Control reference goes to the base
            // event, which the Generate methods below do not raise.
            add
            {
                _DragLeave += value;
                SwitchEvent(ThumbnailXpressEvents.EventType.DragLeave, _DragLeave);
            }
            remove
            {
                _DragLeave -= value;
                SwitchEvent(ThumbnailXpressEvents.EventType.DragLeave, _DragLeave);
            } 
        }
        private ThumbnailXpressEvents.DragLeaveEventHandler _DragLeave;



        /// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public event DragDropEventHandler DragDrop;
		/// Remarks
		/// 
		/// Provides additional support for thumbnails being dragged using the drag-and-drop feature.
		/// 
		/// </summary>
		public event ThumbnailXpressEvents.DragDropEventHandler DragDrop
		{
            add
            {
                _DragDrop += value;
                SwitchEvent(ThumbnailXpressEvents.EventType.DragDrop, _DragDrop);
            }
            remove
            {
                _DragDrop -= value;
                SwitchEvent(ThumbnailXpressEvents.EventType.DragDrop, _DragDrop);
            } 
        }
        private ThumbnailXpressEvents.DragDropEventHandler _DragDrop;


        /// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public event DragEnterEventHandler DragEnter;
		/// Remarks
		/// 
		/// Provides additional support for thumbnails being dragged into and/or out of other controls. This event occurs when an object is dragged into the control's bounds.
		/// 
		/// </summary>
		public event ThumbnailXpressEvents.DragEnterEventHandler DragEnter
		{
            add
            {
                _DragEnter += value;
                SwitchEvent(ThumbnailXpressEvents.EventType.DragEnter, _DragEnter);
            }
            remove
            {
                _DragEnter -= value;
                SwitchEvent(ThumbnailXpressEvents.EventType.DragEnter, _DragEnter);
            } 
        }
        private ThumbnailXpressEvents.DragEnterEventHandler _DragEnter;


        /// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public event DragOverEventHandler DragOver;
		/// Remarks
		/// 
		/// Provides additional support for thumbnails being dragged into and/or out of other controls. This event occurs when an object is dragged over the control's bounds.
		/// 
		/// </summary>
		public event ThumbnailXpressEvents.DragOverEventHandler DragOver
		{
            add
            {
                _DragOver += value;
                SwitchEvent(ThumbnailXpressEvents.EventType.DragOver, _DragOver);
            }
            remove
            {
                _DragOver -= value;
                SwitchEvent(ThumbnailXpressEvents.EventType.DragOver, _DragOver);
            } 
        }
        private ThumbnailXpressEvents.DragOverEventHandler _DragOver;


        /// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public event GiveFeedbackEventHandler GiveFeedback;
		/// Remarks
		/// 
		/// Provides additional support for thumbnails being dragged into and/or out of other controls. This event occurs during a data drag operation. It allows the source to provide default cursors that match the drag operation.
		/// 
		/// </summary>
		public event ThumbnailXpressEvents.GiveFeedbackEventHandler GiveFeedback
		{
            add
            {
                _GiveFeedback += value;
                SwitchEvent(ThumbnailXpressEvents.EventType.GiveFeedback, _GiveFeedback);
            }
            remove
            {
                _GiveFeedback -= value;
                SwitchEvent(ThumbnailXpressEvents.EventType.GiveFeedback, _GiveFeedback);
            } 
        }
        private ThumbnailXpressEvents.GiveFeedbackEventHandler _GiveFeedback;


        /// <summary>
		/// 
		/// Syntax
		/// 
		/// [Visual Basic .NET]
		/// [C#]
		/// public event QueryContinueDragEventHandler QueryContinueDrag;
		/// Remarks
		/// 
		/// Provides additional support for thumbnails being dragged into and/or out of other controls. This event occurs during a drag-and-drop operation and enables the drag source to determine whether the drag-and-drop operation should be canceled.
		/// 
		/// </summary>
		public event ThumbnailXpressEvents.QueryContinueDragEventHandler QueryContinueDrag
		{
            add
            {
                _QueryContinueDrag += value;
                SwitchEvent(ThumbnailXpressEvents.EventType.QueryContinueDrag, _QueryContinueDrag);
            }
            remove
            {
                _QueryContinueDrag -= value;
                SwitchEvent(ThumbnailXpressEvents.EventType.QueryContinueDrag, _QueryContinueDrag);
            } 
        }
        private ThumbnailXpressEvents.QueryContinueDragEventHandler _QueryContinueDrag;

        /// <summary>
        /// Switches the engine's delivery of an event on while it has handlers, and off when the
        /// last one goes.
        /// </summary>
        private void SwitchEvent(ThumbnailXpressEvents.EventType type, Delegate handlers)
        {
            WorkerImports.TN_EnableEvent(workerId, type, handlers == null ? 0 : 1);
        }

        #endregion Events

        #region Event-Raising
        /// <summary>
        /// OnPaint raises the control's Paint event with the arguments supplied by the caller.
        /// </summary>
        internal void GeneratePaintEvent(System.Windows.Forms.PaintEventArgs e)
        {
            this.OnPaint(e);
        }

		/// <summary>
		/// No thread marshalling is done here or in the other Generate methods, so handlers run on
		/// whatever thread calls them.
		/// </summary>
		internal void GenerateIndexChangedEvent(EventArgs e)
		{
			if(_SelectedIndexChanged !=null)
			{
				_SelectedIndexChanged( this,e );
			}
		}

        internal void GenerateErrorEvent(ErrorEventArgs e)
        {
            if (_ErrorEvent != null)
            {
                _ErrorEvent(this, e);
            }
        }

        internal void GenerateItemCompleteEvent(ItemCompleteEventArgs e)
        {
            if (_ItemComplete != null)
            {
                _ItemComplete(this, e);
            }
        }

        internal void GenerateLoadFromStreamEvent(LoadFromStreamEventArgs e)
        {
            if (_LoadFromStream != null)
            {
                _LoadFromStream(this, e);
            }
        }

		internal void GenerateDragLeaveChangedEvent(EventArgs e)
		{
			if(_DragLeave !=null)
			{
				_DragLeave( this,e );
			}
		}

        internal void GenerateDragDropChangedEvent(DragEventArgs e)
        {
            if (_DragDrop != null)
            {
                _DragDrop(this, e);
            }
        }

        internal void GenerateDragEnterChangedEvent(DragEventArgs e)
        {
            if (_DragEnter != null)
            {
                _DragEnter(this, e);
            }
        }

        internal void GenerateDragOverChangedEvent(DragEventArgs e)
        {
            if (_DragOver != null)
            {
                _DragOver(this, e);
            }
        }

        internal void GenerateGiveFeedbackChangedEvent(GiveFeedbackEventArgs e)
        {
            if (_GiveFeedback != null)
            {
                _GiveFeedback(this, e);
            }
        }

        internal void GenerateQueryContinueDragChangedEvent(QueryContinueDragEventArgs e)
        {
            if (_QueryContinueDrag != null)
            {
                _QueryContinueDrag(this, e);
            }
        }
        #endregion Event-Raising
    }//End of define
}//End of namespace
