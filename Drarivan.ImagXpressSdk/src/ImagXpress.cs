using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Runtime.InteropServices;


namespace Drarivan.ImagXpressSdk 
{
	[ComVisible(true)]
	[ToolboxBitmap(typeof(ImagXpress),"ImagXpress.ico")]
    public partial class ImagXpress : System.ComponentModel.Component 
	{

		/// <summary>
		/// Shared by every instance, so loading the worker DLL, creating a workspace and tearing
		/// one down (which unloads the DLL) never overlap across instances or with the finalizer
		/// thread.
		/// </summary>
		private static Object dllProtector = new Object();
		/// <summary>
		/// The constructor that initializes the component and ensures the correct initialization
		/// of the worker DLL.
		/// Initialize(null) implies an 'ADD' call
		/// </summary>
        public ImagXpress()
        {
			Initialize(null);
        }
		/// <summary>
		/// The constructor that initializes the component and ensures the correct initialization
		/// of the worker DLL.
		/// Initialize(container) implies an 'ADD' call
		/// </summary>
		public ImagXpress(System.ComponentModel.IContainer container)
		{
			Initialize(container);
		}

		/// <summary>
		/// This is where the real init object. Multiple construstors just call this common function.
		/// </summary>
		/// <param name="container"></param>
		private void Initialize(System.ComponentModel.IContainer container)
		{
			lock(dllProtector)
			{
				//Ensure our Dll has been loaded successfully.
				WorkerImports.LoadWorkerDllFromResource();

				// Set up our workspace and add this control to the container
				_designRun = new WorkerImports.DesignRunProc(OnDesignRun);
				// Fills _worker with the workspace handle. IsAttached, Worker and every property
				// below treat a nonzero handle as ready.
				WorkerImports.IX_WrkrInit(out _worker, "Drarivan.ImagXpress10.Net.dll");
				// The callback is kept in the _designRun field, not a local, so the garbage
				// collector cannot reclaim the delegate while the native side may still call it.
				WorkerImports.SetDesignRun(_worker, _designRun, YES_IT_IS_RUNTIME_PARAM);
				//Initialize Task Queue
				WorkerImports.IX_WrkrInit2(_worker, 0);
				
				// The parameterless constructor passes null, so no container owns this instance
				// and the caller must dispose it.
				if(container != null)
				{
					container.Add(this);
				}
				// Create the licensing object.
				_licensing = new Licensing(_worker);
			}
		}

		/// <summary>
		/// Adds an ImagXpress picture object to the collection.
		/// Make sure that the object is not already in the collection  
		/// to avoid having it disposed twice.  
		/// </summary>
		/// <param name="picObject">An ImagXpress image or page object</param>
		internal void Add(IDisposable picObject)
		{
			// The list is created lazily, so Dispose and Remove must tolerate a null list.
			if (_picObjectsList == null)
			{
				_picObjectsList = new List<IDisposable>();
			}

			// Null is ignored. Duplicates are not filtered, so a caller must not add the same
			// object twice.
			if (picObject != null)
			{
				_picObjectsList.Add(picObject);
			}
		}
		/// <summary>
		/// Removes an ImagXpress image or page object from the collection
		/// </summary>
		/// <param name="picObject"></param>
		internal void Remove(IDisposable picObject)
		{
			// Does nothing when no object was ever added or when picObject is null.
			if (_picObjectsList != null && picObject != null)
			{
				_picObjectsList.Remove(picObject);
			}
		}

		/// <summary>
		/// Release unmanaged resources.
		/// </summary>
		~ImagXpress()
		{
			// With disposing false, the picture objects in the list are left alone and only the
			// native workspace is released.
			Dispose(false);
		}

		/// <summary>
		/// Dispose() calls      Dispose(bool disposing) with disposing=true. 
		/// Finalize() calls     Dispose(bool disposing) with disposing=false.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose (bool disposing)
		{
			lock (dllProtector)
			{
				// Checked under the lock, so an explicit Dispose and the finalizer cannot both
				// release the workspace. A second call does nothing.
				if( !_disposed )
				{
					try
					{
						if (disposing)
						{
							// Managed picture objects are only disposed when called
							// explicitly by the client code, not by the garbage collector.

							if (_picObjectsList != null)
							{
								// Dispose from the last object in the collection.
								while (_picObjectsList.Count > 0)
								{
									// Takes the last entry on each pass and removes it explicitly.
									// The count drops by one per pass whether or not the object's
									// own Dispose also calls Remove, so the loop always ends.
									IDisposable picObj = _picObjectsList[_picObjectsList.Count - 1];
									picObj.Dispose();
									_picObjectsList.Remove(picObj);	// Remove the object from the list
								}
							}
						}
						//Release unmanaged resources - Destroy our workspace
						ReleaseUnmanagedResources();
					}
					finally
					{
						// This is always called.
						base.Dispose(disposing);
						// Set in finally, so an exception during cleanup still marks the instance
						// disposed and later calls skip all cleanup.
						_disposed = true;
					}
				}
			}
		}

		private void ReleaseUnmanagedResources()
		{
			if (WorkerImports.IsWorkerDllLoaded())
			{
				// The callback is cleared first and then re-registered as null, so the native side
				// is told before the workspace is deleted and freed.
				_designRun = null;	// Remove delegate
		
				if(IsAttached)
				{
					WorkerImports.SetDesignRun(_worker, _designRun, YES_IT_IS_RUNTIME_PARAM);
					WorkerImports.IX_WrkrDelete();
					WorkerImports.IX_FreeWorkspace(_worker);
				}
		
				// A zero handle makes IsAttached false and makes Worker throw from here on.
				_worker = IntPtr.Zero;
			}

			WorkerImports.UnloadWorkerDll();
		}
		/// <summary>
		/// Used to tell if we have been attached to an existing workspace.
		/// </summary>
		internal bool IsAttached
		{
			get { return (_worker != IntPtr.Zero); }
		}

		/// <summary>
		/// Method to show about box popup.
		/// </summary>
		public void AboutBox()
		{
			Drarivan.Common.Net.AboutBox aboutBox = new Drarivan.Common.Net.AboutBox();
			aboutBox.ShowDialog();
		}


		/// <summary>
		/// Callback function to let our worker dll know that we are in design mode
		/// </summary>
		/// <param name="dwID"></param>
		/// <returns></returns>
		internal bool OnDesignRun(int dwID)
		{
			// True only while the component is sited in a designer.
			if (DesignMode)
			{
				return true;
			}
			return false;
		}

        /// <summary>
        /// Gets the license manager.
        /// </summary>
        /// <value>The LicenseManager.</value>
        [Browsable(false)] 
        public Licensing Licensing 
        {
			get
			{
				return _licensing;
			}
        }


		/// <summary>
		/// Gets the current object reference.
		/// </summary>
		internal IntPtr Worker 
		{
			get
			{
				// Unlike the properties below, which quietly return defaults when not attached,
				// internal callers get an exception on a zero handle.
				if(_worker == IntPtr.Zero)
				{
					throw new ImagXpressException(
					"An instance of the ImagXpress class must be initialized before you perform this operation.");
				}
				return _worker;
			}
		}

		#region Development Properties
		/// <summary>
		/// Enables or disables the debug mode. When debugging is enabled, the 
		/// ImagXpress writes debugging information to the debug log file.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Debug
		{
			get
			{
				bool isEnabled = false;
				// When not attached, the getter returns false without touching the native side.
				if (IsAttached)
				{
					Result result = 0;
					if ((result = WorkerImports.IX_GetDebug(_worker, out isEnabled)) != 0)
					{
						ErrorHandler.HandleError(this, result);
					}
				}

				// Keeps this instance reachable until the native call has returned, so the
				// finalizer cannot free the workspace in the middle of the call.
				GC.KeepAlive(this);
				return isEnabled;
			}
			set
			{
				if (IsAttached)
				{
					Result result = 0;
					if ((result = WorkerImports.IX_SetDebug(_worker, value)) != 0)
					{
						ErrorHandler.HandleError(this, result);
					}
				}

				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets the name of the debug log file. When debugging is enabled
		/// Imagxpress writes a log file to make debugging easier. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DebugLogFile
		{
			get
			{
				Result result = 0;
				IntPtr strPtr = IntPtr.Zero;
				string returnString = String.Empty;
				if (IsAttached)
				{
					if ((result = WorkerImports.IX_GetDebugLogFile(_worker, out strPtr)) != 0)
					{
						ErrorHandler.HandleError(this, result);
					}
					// Marshal.PtrToStringUni returns null for a zero pointer, so this getter can
					// return null as well as a string.
					returnString = Marshal.PtrToStringUni(strPtr);
				}

				GC.KeepAlive(this);
				return returnString;
			}
			set
			{
				if (IsAttached)
				{
					Result result = 0;
					if ((result = WorkerImports.IX_SetDebugLogFile(_worker, value)) != 0)
					{
						ErrorHandler.HandleError(this, result);
					}
				}

				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets the debug error level. The new error 
		/// level takes effect immediately.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DebugErrorLevel DebugErrorLevel
		{
			get
			{
				Result result = 0;
				// Production is what an unattached instance reports.
				DebugErrorLevel errorLevel = DebugErrorLevel.Production;
				if (IsAttached)
				{
					if ((result = WorkerImports.IX_GetErrorLevel(_worker, out errorLevel)) != 0)
					{
						ErrorHandler.HandleError(this, result);
					}
				}

				GC.KeepAlive(this);
				return errorLevel;
			}
			set
			{
				// Any value outside the three named members throws, even when not attached. For
				// example, (DebugErrorLevel)99 is rejected here.
				switch (value)
				{
					case DebugErrorLevel.Production:
					case DebugErrorLevel.Development:
					case DebugErrorLevel.Detailed:
					{
						if (IsAttached)
						{
							Result result = 0;
							if ((result = WorkerImports.IX_SetErrorLevel(_worker, value)) != 0)
							{
								ErrorHandler.HandleError(this, result);
							}
						}

						GC.KeepAlive(this);
						break;
					}
					default:
					{
						throw new InvalidEnumArgumentException("DebugErrorLevel",(int)value,typeof(DebugErrorLevel));
					}
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Gets/Sets how often the progress event will fire.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[System.ComponentModel.DefaultValue(10)]
        [System.ComponentModel.Description("Gets or sets how often the progress event will fire.")]
        [System.ComponentModel.Browsable(true)]
		public int ProgressPercent
		{
			get
			{
				// The starting value 10 matches the DefaultValue(10) attribute.
				int progressCompleted = 10;
				WorkerImports.IX_GetProgressPercent(_worker, out progressCompleted);
				return progressCompleted;
			}
			set
			{
				// The inclusive range is 1 to 100, so 0 and 101 are both rejected.
				if (value < 1 || value > 100)
				{
					string exceptionMessage = String.Format(System.Globalization.CultureInfo.CurrentUICulture, 
						"Invalid percent: {0}, range is 1 to 100", value);

					ArgumentOutOfRangeException argException = new ArgumentOutOfRangeException(exceptionMessage);

					ErrorHandler.HandleError(this, Result.ErrorInvalidOption, 
						exceptionMessage, argException);
				}

				WorkerImports.IX_SetProgressPercent(_worker, value);
			}
		}

		/// <summary>
		/// The delegate for our Progress event handler
		/// Used by the user control when it has an event 
		/// to propagate up
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
		
	
	
		private ProgressEventHandler progressEventHandlerDelegate;

		/// <summary>
		/// Fired during lengthy, ImagXpress operations. The event returns information specific
		/// to the method either through an event or thru the event argument.
		/// </summary>
		public event ProgressEventHandler ProgressEvent
		{
			add
			{
				// Native progress reporting stays on only while at least one handler is
				// subscribed, and removing the last handler turns it off.
				progressEventHandlerDelegate += value;
				bool isEnabled = progressEventHandlerDelegate != null;
				WorkerImports.IX_SetProgressEnabled(_worker, isEnabled);
			}
			remove
			{
				progressEventHandlerDelegate -= value;
				bool isEnabled = progressEventHandlerDelegate != null;
				WorkerImports.IX_SetProgressEnabled(_worker, isEnabled);
			}
		}

		/// <summary>
		/// This function is the thunk for the ImagXpress progressEvents
		/// and is called from imagx.cs
		/// </summary>
		/// <param name="image"></param>
		/// <param name="progressEventInfo"></param>
		internal void FireProgressEvent(ImageX image, ProgressEventInfo progressEventInfo)
		{
			// With no subscribers, nothing is raised and no event args are built.
			if (progressEventHandlerDelegate != null)
			{
				ProgressEventArgs newEvent = new ProgressEventArgs(image, progressEventInfo);
				progressEventHandlerDelegate(this, newEvent);
			}
		}

		/// <summary>
		/// The delegate for our ImageStatus event handler
		/// Used by the user control when it has an event 
		/// to propagate up
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">An implementation of EventArgs--</param>
		public delegate void ImageStatusEventHandler(object sender, ImageStatusEventArgs e);

		private ImageStatusEventHandler imageStatusEventHandlerDelegate;

		/// <summary>
		/// Fired during various ImageX events such as changes in ImageX's contents.
		/// </summary>
		public event ImageStatusEventHandler ImageStatusEvent
		{
			add
			{
				// Unlike ProgressEvent, subscribing here does not switch anything on the native
				// side.
				imageStatusEventHandlerDelegate += value;
			}
			remove
			{
				imageStatusEventHandlerDelegate -= value;
			}
		}
		//This function is the thunk for the ImagXpress imageStatus
		/// <summary>
		/// Raises the <see cref="ImageStatusEventHandler"/> event
		/// and is called from imagex.cs. 
		/// </summary>
		/// <param name="image"></param>
		/// <param name="imageStatusEventInfo"></param>
		internal void FireImageStatusEvent(ImageX image, ImageStatusEventInfo imageStatusEventInfo)
		{
			if (imageStatusEventHandlerDelegate != null)
			{
				ImageStatusEventArgs newEvent = new ImageStatusEventArgs(image, imageStatusEventInfo);
				imageStatusEventHandlerDelegate(this, newEvent);
			}
		}

	}

}
