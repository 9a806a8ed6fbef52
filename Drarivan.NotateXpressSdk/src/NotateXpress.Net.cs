using System;
using System.Drawing;
using System.ComponentModel;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace Drarivan.NotateXpressSdk
{
    /// <summary>
    /// Provides notate properties, events, and methods for sharing annotations
    /// between multiple client windows or controls.
    /// </summary>
    [ToolboxBitmapAttribute(typeof(NotateXpress), "NotateXpress.ico")]
    public class NotateXpress: System.ComponentModel.Component
	{
        #region Private Declarations 
	// Layer Collection
	private LayerCollection lclLayers;
	// Toolbar Defaults
	private ToolbarDefaults lclToolbarDefaults;
	// the ID of this instance (internal use only).
	private int NotateId = 0;
	// the id in Pointer form for passing to DLL functions
	private IntPtr pNotateId;
	private bool connected = false;

	// Lock to prevent redundant worker dll loadings.
	private static object thisLock = new object();

	/// <summary>
	/// Each callback delegate is held in a field for the life of this instance because the worker
	/// keeps only a raw function pointer to it. A delegate that is only passed to a native call can
	/// be garbage collected, and the worker would then call into freed code.
	/// </summary>
	internal WorkerImports.LayersCollectionProc ptrLayersCollectionProc = null;
	
	// Event Variables
	// stores pointers to functions
	internal WorkerImports.RunmodeEventProc ptrRunmodeEventProc = null;
	internal WorkerImports.GetLayerPasswordEventProc ptrGetLayerPasswordEventProc = null;
	internal WorkerImports.UserDrawEventProc ptrUserDrawEventProc = null;
	internal WorkerImports.StampingEventProc ptrStampingEventProc = null;
	internal WorkerImports.CurrentLayerChangeEventProc ptrCurrentLayerChangeEventProc = null;
	internal WorkerImports.ItemChangedEventProc ptrItemChangedEventProc = null;
	internal WorkerImports.UserGroupCreatedEventProc ptrUserGroupCreatedEventProc = null;
	internal WorkerImports.UserGroupDestroyedEventProc ptrUserGroupDestroyedEventProc = null;
	internal WorkerImports.MenuEventProc ptrMenuEventProc = null;
	internal WorkerImports.ToolbarEventProc ptrToolbarEventProc = null;
	internal WorkerImports.LayerRestoredEventProc ptrLayerRestoredEventProc = null;
	internal WorkerImports.DesignRunProc ptrDesignRun = null;
	internal WorkerImports.DroppedEventProc ptrDroppedEventProc = null;
	internal WorkerImports.MappingInputEventProc ptrMappingInputEventProc = null;
	internal WorkerImports.MappingOutputEventProc ptrMappingOutputEventProc = null;

	// storage for the subscribed event handlers
	private ClickEventHandler ClickEventHandlerDelegate = null;
	private DoubleClickEventHandler DoubleClickEventHandlerDelegate = null;
	private MouseDownEventHandler MouseDownEventHandlerDelegate = null; 
	private MouseMoveEventHandler MouseMoveEventHandlerDelegate = null; 
	private MouseUpEventHandler MouseUpEventHandlerDelegate = null;
	private ContextMenuEventHandler ContextMenuEventHandlerDelegate = null;
	private GetLayerPasswordEventHandler GetLayerPasswordEventHandlerDelegate = null;
	private UserDrawEventHandler UserDrawEventHandlerDelegate = null;
	private StampingEventHandler StampingEventHandlerDelegate = null;
	private CurrentLayerChangeEventHandler CurrentLayerChangeEventHandlerDelegate = null;
	private ItemChangedEventHandler ItemChangedEventHandlerDelegate = null;
	private UserGroupCreatedEventHandler UserGroupCreatedEventHandlerDelegate = null;
	private UserGroupDestroyedEventHandler UserGroupDestroyedEventHandlerDelegate = null;
	private MenuEventHandler MenuEventHandlerDelegate = null;
	private ToolbarEventHandler ToolbarEventHandlerDelegate = null;
	private LayerRestoredEventHandler LayerRestoredEventHandlerDelegate = null;
	private AnnotationAddedEventHandler AnnotationAddedEventHandlerDelegate = null;
	private AnnotationMovedEventHandler AnnotationMovedEventHandlerDelegate = null;
	private AnnotationDeletedEventHandler AnnotationDeletedEventHandlerDelegate = null;
	private AnnotationSelectedEventHandler AnnotationSelectedEventHandlerDelegate = null;
	private AnnotationEndSelectedEventHandler AnnotationEndSelectedEventHandlerDelegate = null;
	private TextEditStartEventHandler TextEditStartEventHandlerDelegate = null;
	private TextEditEndEventHandler TextEditEndEventHandlerDelegate = null;
	private GroupSelectedEventHandler GroupSelectedEventHandlerDelegate = null;
	private DroppedEventHandler DroppedEventHandlerDelegate = null;
	private MappingInputEventHandler MappingInputEventHandlerDelegate = null;
	private MappingOutputEventHandler MappingOutputEventHandlerDelegate = null;
	private GroupDeselectedEventHandler GroupDeselectedEventHandlerDelegate = null;

	// a generic variable that is required to be passed, but is not required by the given event
	private int USELESS_PARAM = 17;
	// a void ptr that is required to be passed, but is not required by the given event
	private IntPtr USELESS_PTR = IntPtr.Zero;
        #endregion

        /// <summary>
        /// Default constructor of NotateXpress.  Struct members are initialized with their 
        /// respective default values.
        /// </summary>
        public NotateXpress()
        {
            Initialize(null);
        }

        /// <summary>
        /// This constructor allows the NotateXpress control to be added to the component
        /// container at construction.
        /// </summary>
        /// <param name="container">The container this control should be added to.</param>
        public NotateXpress(System.ComponentModel.IContainer container)
        {
            Initialize(container);
        }

        private void Initialize(System.ComponentModel.IContainer container)
        {
            // Creating the worker instance, registering callbacks and building the collections
            // happen as one unit under the lock. A second thread constructing another instance
            // cannot interleave with the resource load or the callback registration of this one.
            lock (thisLock)
            {
                // load the worker dll from resources
                WorkerImports.LoadWorkerDllFromResource();

                // the function call that creates a notateinstance, storing its key in 'NotateId'
                WorkerImports.WrkrCreateANotate(out pNotateId);

                // store the 'id' of this instance
                NotateId = pNotateId.ToInt32();

                // make a new delegate, and add the Rundesign event to that delegate be called when the time comes
                ptrDesignRun = new WorkerImports.DesignRunProc(OnDesignRun);

                // register the designrun event with the code
                WorkerImports.SetDesignRun(NotateId, ptrDesignRun, USELESS_PTR);

                // Set up the extended error information struct in the worker dll.
                WorkerImports.WrkrSetupContextPtr(NotateId);

                // create a new delegate to the given function, so Notate can call it
                ptrLayersCollectionProc = new WorkerImports.LayersCollectionProc(OnLayersCollection);

                // set LayersCollection event in the worker dll
                WorkerImports.WrkrSetLayersCollectionProc(NotateId, ptrLayersCollectionProc, USELESS_PARAM);

                // create pointers to the functions in this class
                ptrRunmodeEventProc = new WorkerImports.RunmodeEventProc(OnRunMode);
                ptrGetLayerPasswordEventProc = new WorkerImports.GetLayerPasswordEventProc(OnGetLayerPassword);
                ptrUserDrawEventProc = new WorkerImports.UserDrawEventProc(OnUserDraw);
                ptrStampingEventProc = new WorkerImports.StampingEventProc(OnStamping);
                ptrCurrentLayerChangeEventProc = new WorkerImports.CurrentLayerChangeEventProc(OnCurrentLayerChange);
                ptrItemChangedEventProc = new WorkerImports.ItemChangedEventProc(OnItemChanged);
                ptrUserGroupCreatedEventProc = new WorkerImports.UserGroupCreatedEventProc(OnUserGroupCreated);
                ptrUserGroupDestroyedEventProc = new WorkerImports.UserGroupDestroyedEventProc(OnUserGroupDestroyed);
                ptrMenuEventProc = new WorkerImports.MenuEventProc(OnMenuSelect);
                ptrToolbarEventProc = new WorkerImports.ToolbarEventProc(OnToolbarSelect);
                ptrLayerRestoredEventProc = new WorkerImports.LayerRestoredEventProc(OnLayerRestored);
                ptrDroppedEventProc = new WorkerImports.DroppedEventProc(OnDropped);
                ptrMappingInputEventProc = new WorkerImports.MappingInputEventProc(OnMappingInput);
                ptrMappingOutputEventProc = new WorkerImports.MappingOutputEventProc(OnMappingOutput);

                // set events in the DLL.
                WorkerImports.WrkrSetRunmodeEvent(NotateId, (int)EventType.RightClick, ptrRunmodeEventProc, USELESS_PARAM);
                WorkerImports.WrkrSetGetLayerPasswordEvent(NotateId, (int)EventType.RequestLayerPassword, ptrGetLayerPasswordEventProc, USELESS_PARAM);
                WorkerImports.WrkrSetUserDrawEvent(NotateId, (int)EventType.UserDraw, ptrUserDrawEventProc, USELESS_PARAM);
                WorkerImports.WrkrSetStampingEvent(NotateId, (int)EventType.StampingOccured, ptrStampingEventProc, USELESS_PARAM);
                WorkerImports.WrkrSetCurrentLayerChangeEvent(NotateId, (int)EventType.LayerChanged, ptrCurrentLayerChangeEventProc, USELESS_PARAM);
                WorkerImports.WrkrSetItemChangedEvent(NotateId, (int)EventType.ItemChanged, ptrItemChangedEventProc, USELESS_PARAM);
                WorkerImports.WrkrSetUserGroupCreatedEvent(NotateId, (int)EventType.GroupCreate, ptrUserGroupCreatedEventProc, USELESS_PARAM);
                WorkerImports.WrkrSetUserGroupDestroyedEvent(NotateId, (int)EventType.GroupDestroy, ptrUserGroupDestroyedEventProc, USELESS_PARAM);
                WorkerImports.WrkrSetMenuEvent(NotateId, (int)EventType.Menu, ptrMenuEventProc, USELESS_PARAM);
                WorkerImports.WrkrSetToolbarEvent(NotateId, (int)EventType.Toolbar, ptrToolbarEventProc, USELESS_PARAM);
                WorkerImports.WrkrSetLayerRestoredEvent(NotateId, (int)EventType.LayerRestored, ptrLayerRestoredEventProc, USELESS_PARAM);
                WorkerImports.WrkrSetDroppedEvent(NotateId, (int)EventType.Dropped, ptrDroppedEventProc, USELESS_PARAM);
                WorkerImports.WrkrSetMappingInputEvent(NotateId, (int)EventType.MappingInput, ptrMappingInputEventProc, USELESS_PARAM);
                WorkerImports.WrkrSetMappingOutputEvent(NotateId, (int)EventType.MappingOutput, ptrMappingOutputEventProc, USELESS_PARAM);

                // The toolbar defaults and layer collection receive the instance id only after the
                // worker instance exists. Any call they make before that point would be made
                // against id zero.
                lclToolbarDefaults = new ToolbarDefaults();
                lclToolbarDefaults.SetNotateID(NotateId);

                lclLayers = new LayerCollection();
                // Layers.SetParent gives the collection a back reference to this component.
                // Dispose clears it again, so layers outlive the component without holding it.
                Layers.SetNotateID(NotateId);
                Layers.SetParent(this);
                // if given, add the control to the given component container.  NotateXpress is created thus:
                // NotateXpress nx = new NotateXpress(this.components);
                // where components is the argument given to the constructor
                if (container != null)
                {
                    container.Add(this);
                }
            }
        }

		/// <summary>
		/// Teardown order matters. Every callback is first replaced by null in the worker, then
		/// drawing to the window stops, and only then is the native instance destroyed. A callback
		/// arriving between destroy and unregistration would hit an instance that no longer exists.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Taking the same lock as construction prevents a concurrent constructor's resource
			// load or registration from overlapping with destruction.
			lock (thisLock)
			{
				// only clean up if the given notate has been made
				if (NotateId != 0)
				{
					// unregister events with the code.
					ptrRunmodeEventProc = null;
					ptrGetLayerPasswordEventProc = null;
					ptrUserDrawEventProc = null;
					ptrStampingEventProc = null;
					ptrCurrentLayerChangeEventProc = null;
					ptrItemChangedEventProc = null;
					ptrUserGroupCreatedEventProc = null;
					ptrUserGroupDestroyedEventProc = null;
					ptrMenuEventProc = null;
					ptrToolbarEventProc = null;
					ptrLayerRestoredEventProc = null;
					ptrDroppedEventProc = null;
					ptrMappingInputEventProc = null;
					ptrMappingOutputEventProc = null;
					WorkerImports.WrkrSetRunmodeEvent(NotateId, (int)EventType.RightClick, ptrRunmodeEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetGetLayerPasswordEvent(NotateId, (int)EventType.RequestLayerPassword, ptrGetLayerPasswordEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetUserDrawEvent(NotateId, (int)EventType.UserDraw, ptrUserDrawEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetStampingEvent(NotateId, (int)EventType.StampingOccured, ptrStampingEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetCurrentLayerChangeEvent(NotateId, (int)EventType.LayerChanged, ptrCurrentLayerChangeEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetItemChangedEvent(NotateId, (int)EventType.ItemChanged, ptrItemChangedEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetUserGroupCreatedEvent(NotateId, (int)EventType.GroupCreate, ptrUserGroupCreatedEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetUserGroupDestroyedEvent(NotateId, (int)EventType.GroupDestroy, ptrUserGroupDestroyedEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetMenuEvent(NotateId, (int)EventType.Menu, ptrMenuEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetToolbarEvent(NotateId, (int)EventType.Toolbar, ptrToolbarEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetLayerRestoredEvent(NotateId, (int)EventType.LayerRestored, ptrLayerRestoredEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetDroppedEvent(NotateId, (int)EventType.Dropped, ptrDroppedEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetMappingInputEvent(NotateId, (int)EventType.MappingInput, ptrMappingInputEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetMappingOutputEvent(NotateId, (int)EventType.MappingOutput, ptrMappingOutputEventProc, USELESS_PARAM);
					WorkerImports.WrkrSetLayersCollectionProc(NotateId, null, USELESS_PARAM);
					WorkerImports.SetDesignRun(NotateId, null, USELESS_PTR);

					// tell the control to stop rendering to the window
					WorkerImports.WrkrSetClientWindowRuntime(NotateId, 0);
					// destroy the notateDLL structure, freeing allocated memory, destroying layers, etc
					WorkerImports.WrkrDestroyNotate(NotateId);
					WorkerImports.UnloadWorkerDll();

					// reset the id
					NotateId = 0;
				}

				// The managed collections drop their ids and parent link whether or not a native
				// instance existed. Any later use of them then works against id zero instead of a
				// destroyed handle.
				// Either is null when the constructor failed before making it, or the application
				// set no ToolbarDefaults.
				if (Layers != null)
				{
					Layers.ClearNotateID();
					Layers.ClearLayerID();
					Layers.SetParent(null);
				}
				if (lclToolbarDefaults != null)
				{
					lclToolbarDefaults.ClearNotateID();
				}

				// NotateId is reset again outside the check, so the instance reads as disposed
				// even when it was never fully created.
				NotateId = 0;
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Worker-driven rebuild of the whole managed layer tree. The collection is emptied and
        /// refilled from the worker's own layer list, so the managed side always mirrors the worker
        /// after this returns.
        /// </summary>
        private int OnLayersCollection(int SpareVal)
        {
            // A collection whose id was cleared, for example after Dispose, is rebound to the
            // current instance before it is refilled.
            if (lclLayers.NotateId == 0)
            {
                lclLayers.NotateId = NotateId;
            }
            // The collection is cleared first. Without this, a rebuild would duplicate every layer
            // already present.
            lclLayers.ClearInternal();

            int ret;
            int currLayerId;
            // Layers are walked with a first/next cursor kept inside the worker. A zero layer id
            // ends the walk, so an instance with no layers leaves the collection empty.
            ret = WorkerImports.WrkrGetFirstLayer(NotateId, out currLayerId);
            if (ret != 0)
            {
                ErrorHandler.HandleNotateError(ret);
            }
            // An error from the cursor call is reported through the error handler but does not end
            // the loop by itself. Only a zero id ends it.
            while (currLayerId != 0)
            {
                Layer newLayer = new Layer();
                newLayer.SetNotateID(NotateId);
                newLayer.SetLayerID(currLayerId);
                // The layer is added before its elements and groups are reloaded, so lookups made
                // during the reload can find it in the collection.
                lclLayers.AddInternal(newLayer);
                // Clear the elements collections to avoid duplication.  This is automatically done when the
                // collection is accessed, but it may not have been accessed.
                newLayer.Elements.ClearInternal();

                // Reload the elements collection
                newLayer.Elements.Reload(newLayer);
                // Reload the groups collection.
                newLayer.Groups.Reload(newLayer);

                // The next layer is fetched before SetParent runs, but SetParent only touches
                // newLayer, so advancing the cursor here does not affect it.
                ret = WorkerImports.WrkrGetNextLayer(NotateId, out currLayerId);
                if (ret != 0)
                {
                    ErrorHandler.HandleNotateError(ret);
                }
                // Update the weak pointer to the parent Layer object- for all the child collections (Elements and Groups)
                newLayer.SetParent();
            }

            // The worker requires a return value but ignores it.
            return USELESS_PARAM;
        }
        #region Events
        /// <summary>
        /// Occurs when the user clicks on an Annotation.
        /// </summary>
        [Category("NotateXpress")]
		public event ClickEventHandler Click
		{ 
			// Synchronized add/remove lock this instance, so Combine and Remove on the backing
			// field cannot lose a subscription when two threads subscribe at once.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ ClickEventHandlerDelegate = (ClickEventHandler)Delegate.Combine(ClickEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ ClickEventHandlerDelegate = (ClickEventHandler)Delegate.Remove(ClickEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when a user double-clicks the mouse, or presses the ENTER key, while an Annotation is active.
        /// </summary>
        [Category("NotateXpress")]
		public event DoubleClickEventHandler DoubleClick
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ DoubleClickEventHandlerDelegate = (DoubleClickEventHandler)Delegate.Combine(DoubleClickEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ DoubleClickEventHandlerDelegate = (DoubleClickEventHandler)Delegate.Remove(DoubleClickEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when a mouse button is pressed while the pointer is over an annotation.
        /// </summary>
        [Category("NotateXpress")]
		public event MouseDownEventHandler MouseDown
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ MouseDownEventHandlerDelegate = (MouseDownEventHandler)Delegate.Combine(MouseDownEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ MouseDownEventHandlerDelegate = (MouseDownEventHandler)Delegate.Remove(MouseDownEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when the mouse pointer moves over an Annotation.
        /// </summary>
        [Category("NotateXpress")]
		public event MouseMoveEventHandler MouseMove
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ MouseMoveEventHandlerDelegate = (MouseMoveEventHandler)Delegate.Combine(MouseMoveEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ MouseMoveEventHandlerDelegate = (MouseMoveEventHandler)Delegate.Remove(MouseMoveEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when a mouse button is released while the pointer is over an Annotation.
        /// </summary>
        [Category("NotateXpress")]
		public event MouseUpEventHandler MouseUp
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ MouseUpEventHandlerDelegate = (MouseUpEventHandler)Delegate.Combine(MouseUpEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ MouseUpEventHandlerDelegate = (MouseUpEventHandler)Delegate.Remove(MouseUpEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when a mouse right-click occurs when over an Annotation.  This is only 
        /// reponsible for right-clicks when the control is in interactive mode.
        /// </summary>
        [Category("NotateXpress")]
		public event ContextMenuEventHandler ContextMenu
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ ContextMenuEventHandlerDelegate = (ContextMenuEventHandler)Delegate.Combine(ContextMenuEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ ContextMenuEventHandlerDelegate = (ContextMenuEventHandler)Delegate.Remove(ContextMenuEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when the code needs to retrieve the password of a layer.
        /// </summary>
        [Category("NotateXpress")]
		public event GetLayerPasswordEventHandler RequestLayerPassword
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ GetLayerPasswordEventHandlerDelegate = (GetLayerPasswordEventHandler)Delegate.Combine(GetLayerPasswordEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ GetLayerPasswordEventHandlerDelegate = (GetLayerPasswordEventHandler)Delegate.Remove(GetLayerPasswordEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [user draw].
        /// </summary>
        [Category("NotateXpress")]
		public event UserDrawEventHandler UserDraw
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ UserDrawEventHandlerDelegate = (UserDrawEventHandler)Delegate.Combine(UserDrawEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ UserDrawEventHandlerDelegate = (UserDrawEventHandler)Delegate.Remove(UserDrawEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [stamping].
        /// </summary>
        [Category("NotateXpress")]
		public event StampingEventHandler Stamping
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ StampingEventHandlerDelegate = (StampingEventHandler)Delegate.Combine(StampingEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ StampingEventHandlerDelegate = (StampingEventHandler)Delegate.Remove(StampingEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [current layer change].
        /// </summary>
        [Category("NotateXpress")]
		public event CurrentLayerChangeEventHandler CurrentLayerChange
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ CurrentLayerChangeEventHandlerDelegate = (CurrentLayerChangeEventHandler)Delegate.Combine(CurrentLayerChangeEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ CurrentLayerChangeEventHandlerDelegate = (CurrentLayerChangeEventHandler)Delegate.Remove(CurrentLayerChangeEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [item changed].
        /// </summary>
        [Category("NotateXpress")]
		public event ItemChangedEventHandler ItemChanged
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ ItemChangedEventHandlerDelegate = (ItemChangedEventHandler)Delegate.Combine(ItemChangedEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ ItemChangedEventHandlerDelegate = (ItemChangedEventHandler)Delegate.Remove(ItemChangedEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [user group created].
        /// </summary>
        [Category("NotateXpress")]
		public event UserGroupCreatedEventHandler UserGroupCreated
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ UserGroupCreatedEventHandlerDelegate = (UserGroupCreatedEventHandler)Delegate.Combine(UserGroupCreatedEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ UserGroupCreatedEventHandlerDelegate= (UserGroupCreatedEventHandler)Delegate.Remove(UserGroupCreatedEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [user group destroyed].
        /// </summary>
        [Category("NotateXpress")]
		public event UserGroupDestroyedEventHandler UserGroupDestroyed
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ UserGroupDestroyedEventHandlerDelegate = (UserGroupDestroyedEventHandler)Delegate.Combine(UserGroupDestroyedEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ UserGroupDestroyedEventHandlerDelegate= (UserGroupDestroyedEventHandler)Delegate.Remove(UserGroupDestroyedEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [menu select].
        /// </summary>
        [Category("NotateXpress")]
		public event MenuEventHandler MenuSelect
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ MenuEventHandlerDelegate = (MenuEventHandler)Delegate.Combine(MenuEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ MenuEventHandlerDelegate = (MenuEventHandler)Delegate.Remove(MenuEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [toolbar select].
        /// </summary>
        [Category("NotateXpress")]
		public event ToolbarEventHandler ToolbarSelect
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ ToolbarEventHandlerDelegate = (ToolbarEventHandler)Delegate.Combine(ToolbarEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ ToolbarEventHandlerDelegate = (ToolbarEventHandler)Delegate.Remove(ToolbarEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [layer restored].
        /// </summary>
        [Category("NotateXpress")]
		public event LayerRestoredEventHandler LayerRestored
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ LayerRestoredEventHandlerDelegate = (LayerRestoredEventHandler)Delegate.Combine(LayerRestoredEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ LayerRestoredEventHandlerDelegate = (LayerRestoredEventHandler)Delegate.Remove(LayerRestoredEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [annotation added].
        /// </summary>
        [Category("NotateXpress")]
		public event AnnotationAddedEventHandler AnnotationAdded
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ AnnotationAddedEventHandlerDelegate = (AnnotationAddedEventHandler)Delegate.Combine(AnnotationAddedEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ AnnotationAddedEventHandlerDelegate = (AnnotationAddedEventHandler)Delegate.Remove(AnnotationAddedEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [annotation moved].
        /// </summary>
        [Category("NotateXpress")]
		public event AnnotationMovedEventHandler AnnotationMoved
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ AnnotationMovedEventHandlerDelegate = (AnnotationMovedEventHandler)Delegate.Combine(AnnotationMovedEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ AnnotationMovedEventHandlerDelegate = (AnnotationMovedEventHandler)Delegate.Remove(AnnotationMovedEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [annotation deleted].
        /// </summary>
        [Category("NotateXpress")]
		public event AnnotationDeletedEventHandler AnnotationDeleted
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ AnnotationDeletedEventHandlerDelegate = (AnnotationDeletedEventHandler)Delegate.Combine(AnnotationDeletedEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ AnnotationDeletedEventHandlerDelegate = (AnnotationDeletedEventHandler)Delegate.Remove(AnnotationDeletedEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [annotation selected].
        /// </summary>
        [Category("NotateXpress")]
		public event AnnotationSelectedEventHandler AnnotationSelected
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ AnnotationSelectedEventHandlerDelegate = (AnnotationSelectedEventHandler)Delegate.Combine(AnnotationSelectedEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ AnnotationSelectedEventHandlerDelegate = (AnnotationSelectedEventHandler)Delegate.Remove(AnnotationSelectedEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [annotation end selected].
        /// </summary>
        [Category("NotateXpress")]
		public event AnnotationEndSelectedEventHandler AnnotationEndSelected
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ AnnotationEndSelectedEventHandlerDelegate = (AnnotationEndSelectedEventHandler)Delegate.Combine(AnnotationEndSelectedEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ AnnotationEndSelectedEventHandlerDelegate = (AnnotationEndSelectedEventHandler)Delegate.Remove(AnnotationEndSelectedEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [text edit start].
        /// </summary>
        [Category("NotateXpress")]
		public event TextEditStartEventHandler TextEditStart
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ TextEditStartEventHandlerDelegate = (TextEditStartEventHandler)Delegate.Combine(TextEditStartEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ TextEditStartEventHandlerDelegate = (TextEditStartEventHandler)Delegate.Remove(TextEditStartEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [text edit end].
        /// </summary>
        [Category("NotateXpress")]
		public event TextEditEndEventHandler TextEditEnd
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ TextEditEndEventHandlerDelegate = (TextEditEndEventHandler)Delegate.Combine(TextEditEndEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ TextEditEndEventHandlerDelegate = (TextEditEndEventHandler)Delegate.Remove(TextEditEndEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [group selected].
        /// </summary>
        [Category("NotateXpress")]
		public event GroupSelectedEventHandler GroupSelected
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ GroupSelectedEventHandlerDelegate = (GroupSelectedEventHandler)Delegate.Combine(GroupSelectedEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ GroupSelectedEventHandlerDelegate = (GroupSelectedEventHandler)Delegate.Remove(GroupSelectedEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [dropped].
        /// </summary>
        [Category("NotateXpress")]
        public event DroppedEventHandler Dropped
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ DroppedEventHandlerDelegate = (DroppedEventHandler)Delegate.Combine(DroppedEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ DroppedEventHandlerDelegate = (DroppedEventHandler)Delegate.Remove(DroppedEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [mapping input].
        /// </summary>
        [Category("NotateXpress")]
        public event MappingInputEventHandler MappingInput
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ MappingInputEventHandlerDelegate = (MappingInputEventHandler)Delegate.Combine(MappingInputEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ MappingInputEventHandlerDelegate = (MappingInputEventHandler)Delegate.Remove(MappingInputEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [mapping output].
        /// </summary>
        [Category("NotateXpress")]
        public event MappingOutputEventHandler MappingOutput
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ MappingOutputEventHandlerDelegate = (MappingOutputEventHandler)Delegate.Combine(MappingOutputEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ MappingOutputEventHandlerDelegate = (MappingOutputEventHandler)Delegate.Remove(MappingOutputEventHandlerDelegate, value); }
		}

        /// <summary>
        /// Occurs when [group deselected].
        /// </summary>
        [Category("NotateXpress")]
		public event GroupDeselectedEventHandler GroupDeselected
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{ GroupDeselectedEventHandlerDelegate = (GroupDeselectedEventHandler)Delegate.Combine(GroupDeselectedEventHandlerDelegate, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{ GroupDeselectedEventHandlerDelegate = (GroupDeselectedEventHandler)Delegate.Remove(GroupDeselectedEventHandlerDelegate, value); }
		}
        #endregion 

        #region Delegate Handlers 

        /// <summary>
        /// Handles on design run.
        /// </summary>
        /// <param name="pNotate">The p notate.</param>
        /// <returns></returns>
        private bool OnDesignRun(IntPtr pNotate)
		{
			// True tells the worker it is running in the designer, and false that it is at run
			// time.
			if (DesignMode)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Single entry point for all runmode events from the worker. Handlers are raised only when
		/// events are not refused and a client window is connected. The layer and element
		/// collections are updated regardless, so they stay in step with the worker even when
		/// handlers are not raised.
		/// </summary>
		private void OnRunMode(int Instance, int Type, int Layer, int SequenceNumber, int Parm1, int Parm2, int Parm3, int Parm4)
		{
			bool refuseEvents;
			EventType etype = (EventType)Type;
			// The refuse flag is read again from the worker on every event, so it can change
			// between events without managed state having to track it.
			WorkerImports.WrkrGetIsRefuseEvents(NotateId, out refuseEvents);
			// if we are not supposed to refuse events, and we are connected, set the events
			if (!refuseEvents && connected)
			{
				#region Events
				// Type is the raw EventType sent by the worker. Values not listed here fall
				// through and are handled in the second switch below, or not at all.
				switch (etype )
				{
					case EventType.Click: // user clicked
					{
						if(ClickEventHandlerDelegate!=null)
						{
							ClickEventArgs e =new ClickEventArgs();
							e.Layer =Layers.FindLayerID(Layer);
							e.Element =e.Layer.Elements.FindElementID(SequenceNumber);
							ClickEventHandlerDelegate(this,e);
						}
					}
					break;
					case EventType.DoubleClick:
					{
						if(DoubleClickEventHandlerDelegate!=null)
						{
							DoubleClickEventArgs e =new DoubleClickEventArgs();
							e.Layer =Layers.FindLayerID(Layer);
							e.Element =e.Layer.Elements.FindElementID(SequenceNumber);
							DoubleClickEventHandlerDelegate(this,e);
						}
					}
					break;
					case EventType.MouseDown:
					{
						if(MouseDownEventHandlerDelegate!=null)
						{
							MouseDownEventArgs e =new MouseDownEventArgs();
							e.Layer =Layers.FindLayerID(Layer) ;
							e.Element =e.Layer.Elements.FindElementID(SequenceNumber);
							e.MouseButtons =System.Windows.Forms.MouseButtons.None;
							// Parm1 holds exactly one button code: 1 is left, 2 is right and 4 is
							// middle. Any other value leaves MouseButtons as None.
							if (Parm1 ==1)
							{
								e.MouseButtons |=System.Windows.Forms.MouseButtons.Left;
								}
							if (Parm1 ==2)
							{
								e.MouseButtons |=System.Windows.Forms.MouseButtons.Right;
								}
							if (Parm1 ==4)
							{
								e.MouseButtons |=System.Windows.Forms.MouseButtons.Middle;
								}
							// Parm2 is passed through as the shift state, and Parm3 and Parm4 are
							// the pointer coordinates, all unconverted.
							e.Shift =Parm2;
							e.X =Parm3;
							e.Y =Parm4;
							MouseDownEventHandlerDelegate(this,e);
						}
					}
					break;
					case EventType.MouseUp:
					{
						if(MouseUpEventHandlerDelegate!=null)
						{
							MouseUpEventArgs e =new MouseUpEventArgs();
							e.Layer =Layers.FindLayerID(Layer);
							e.Element =e.Layer.Elements.FindElementID(SequenceNumber) ;
							e.MouseButtons =System.Windows.Forms.MouseButtons.None;
							if (Parm1 ==1)
							{
								e.MouseButtons |=System.Windows.Forms.MouseButtons.Left;
								}
							if (Parm1 ==2)
							{
								e.MouseButtons |=System.Windows.Forms.MouseButtons.Right;
								}
							if (Parm1 ==4)
							{
								e.MouseButtons |=System.Windows.Forms.MouseButtons.Middle;
								}
							e.Shift =Parm2;
							e.X =Parm3;
							e.Y =Parm4;
							MouseUpEventHandlerDelegate(this,e);
						}
					}
					break;
					case EventType.MouseMove:
					{
						if(MouseMoveEventHandlerDelegate!=null)
						{
							MouseMoveEventArgs e =new MouseMoveEventArgs(); 
							e.Layer =Layers.FindLayerID(Layer);
							e.Element =e.Layer.Elements.FindElementID(SequenceNumber);
							MouseMoveEventHandlerDelegate(this,e);
						}
					}
					break;
					// A right click from the worker is exposed as the ContextMenu event.
					case EventType.RightClick:
					{
						if(ContextMenuEventHandlerDelegate!=null)
						{
							ContextMenuEventArgs e =new ContextMenuEventArgs();
							e.Layer =Layers.FindLayerID(Layer);
							e.Element =e.Layer.Elements.FindElementID(SequenceNumber);
							ContextMenuEventHandlerDelegate(this,e);
						}
					}
					break;
					default:
					break;
				}
				#endregion
			}
			#region LayersCollection Business Logic
			// keep the internal layer and element collections in step with the worker
			Layer AnnEventCurrentLayer =null;
			// Collection upkeep only runs when a layer is selected. With no selected layer,
			// create, delete and layer-change notices leave the managed collections unchanged.
			AnnEventCurrentLayer= Layers.Selected();
			if (AnnEventCurrentLayer !=null)
			{
				//if someone deleted an annotation, try to kill instances in the internal collection
				if(Type ==(int)EventType.ObjectRemove )
				{
					// The deleted element is looked up before it is removed, so AnnotationDeleted
					// handlers still see the element and its layer.
					AnnotationDeletedEventArgs e_AnnotationDeleted = new AnnotationDeletedEventArgs();
					e_AnnotationDeleted.Layer =null;
					e_AnnotationDeleted.Element =null;
					Element tempElem =null;
					e_AnnotationDeleted.Layer = Layers.FindLayerID(Layer) ;
					e_AnnotationDeleted.Element = e_AnnotationDeleted.Layer.Elements.FindElementID(SequenceNumber );
					tempElem = e_AnnotationDeleted.Element;
					AnnEventCurrentLayer = e_AnnotationDeleted.Layer;
					// Handlers for the delete event require events not refused and a connected
					// client, but the removal below happens whether or not a handler ran.
					if(AnnotationDeletedEventHandlerDelegate!=null && !refuseEvents && connected)
					{
						AnnotationDeletedEventHandlerDelegate(this,e_AnnotationDeleted);
					}
					if(tempElem !=null)
					{
						// The ids are set again on the found element before RemoveInternal, so
						// removal matches on the worker's current ids for this layer and sequence
						// number.
						tempElem.SetNotateID(NotateId);
						tempElem.SetLayerID(AnnEventCurrentLayer.LayerID);
						tempElem.SetElementID(SequenceNumber);
						AnnEventCurrentLayer.Elements.RemoveInternal(tempElem);
						// Groups are reloaded because removing an element may change group
						// membership in the worker.
						AnnEventCurrentLayer.Groups.Reload(AnnEventCurrentLayer);
					}
				}
				if(Type ==(int)EventType.LayerChange )
				{
					// A layer the worker reports but the managed side does not yet know is added
					// with only its ids. Its elements are not loaded here.
					Layer retLayer=Layers.FindLayerID(Layer);
					if(retLayer ==null)
					{
						Layer newLayer =new Layer();
						newLayer.SetNotateID(NotateId);
						newLayer.SetLayerID(Layer);
						Layers.AddInternal(newLayer);
					}
				}
				if(Type ==(int)EventType.ObjectCreate)
				{
					// A new element is created only when no managed element exists for this
					// sequence number. A repeated create notice therefore does not add a
					// duplicate.
					Element tempElem =null;
					AnnEventCurrentLayer =Layers.FindLayerID(Layer);
					tempElem = AnnEventCurrentLayer.Elements.FindElementID(SequenceNumber);
					if(tempElem ==null)
					{
						long annotationType;
						// The worker is asked for the annotation type so that CreateAnElement can
						// build the matching managed subclass.
						int RetVal=WorkerImports.WrkrGetObjectAttributeLong(NotateId,Layer,SequenceNumber,(int)NotateTrait.AnnotationType,out annotationType);
						if(RetVal !=0)
						{ErrorHandler.HandleNotateError(RetVal);}
						CreateAnElement((int)annotationType,AnnEventCurrentLayer,SequenceNumber);
					}
				}
			}
			#endregion
			// The second switch runs after collection upkeep, so AnnotationAdded handlers find the
			// newly created element in its layer.
			if (!refuseEvents && connected)
			{
				#region Inner Annotation Events
				switch(Type)
				{
					case (int)EventType.ObjectCreate:// annotation created
					{
						if(AnnotationAddedEventHandlerDelegate!=null)
						{
							AnnotationAddedEventArgs e =new AnnotationAddedEventArgs();
							e.Layer =null;
							e.Element =null;
							e.Layer =Layers.FindLayerID(Layer);
							// Break exits the switch, so AnnotationAdded is not raised when the
							// layer or element cannot be found.
							if(e.Layer ==null) {break;}
							e.Element =e.Layer.Elements.FindElementID(SequenceNumber) ;
							if (e.Element==null) {break;}
							AnnotationAddedEventHandlerDelegate(this,e);
						}
					}
					break;
					case (int)EventType.ObjectMove:// annotation moved
					{
						if(AnnotationMovedEventHandlerDelegate!=null)
						{
							AnnotationMovedEventArgs e =new AnnotationMovedEventArgs();
							e.Layer =null;
							e.Element =null;
							e.Layer =Layers.FindLayerID(Layer);
							e.Element =e.Layer.Elements.FindElementID(SequenceNumber) ;
							AnnotationMovedEventHandlerDelegate(this,e);
						}
					}
					break;
					case (int)EventType.ObjectSelect:	// annotation selected
					{
						// the annotation collection has already been updated
						if(AnnotationSelectedEventHandlerDelegate!=null)
						{
							AnnotationSelectedEventArgs e =new AnnotationSelectedEventArgs();
							e.Layer =null;
							e.Element =null;
							e.Layer =Layers.FindLayerID(Layer);
							e.Element =e.Layer.Elements.FindElementID(SequenceNumber);
							AnnotationSelectedEventHandlerDelegate(this,e);
						}
					}
					break;
					// End of selection carries no layer or element. Handlers receive plain
					// EventArgs.
					case (int)EventType.ObjEndSelect:
					{
						if(AnnotationEndSelectedEventHandlerDelegate!=null)
						{
							System.EventArgs e =new System.EventArgs();
							AnnotationEndSelectedEventHandlerDelegate(this,e);
						}
					}
					break;
					case (int)EventType.TextEdit:
					{
						if(TextEditStartEventHandlerDelegate!=null)
						{
							TextEditStartEventArgs e = new TextEditStartEventArgs();
							e.Layer =null;
							e.Element =null;
							e.Layer =Layers.FindLayerID(Layer);
							e.Element =e.Layer.Elements.FindElementID(SequenceNumber);
							TextEditStartEventHandlerDelegate(this,e);
						}
					}
					break;
					case (int)EventType.TextEditEnd:
					{
						if(TextEditEndEventHandlerDelegate!=null)
						{
							TextEditEndEventArgs e = new TextEditEndEventArgs();
							e.Layer =null;
							e.Element =null;
							e.Layer =Layers.FindLayerID(Layer);
							e.Element =e.Layer.Elements.FindElementID(SequenceNumber);
							TextEditEndEventHandlerDelegate(this,e);
						}
					}
					break;
					case (int)EventType.GroupSelect:
					{ 
						// For GroupSelect, a sequence number of zero means deselection and raises
						// GroupDeselected. Any other value is the group id that was selected.
						if((GroupSelectedEventHandlerDelegate!=null) && (SequenceNumber !=0))
						{
							// if the sequence number is 0, then this is a deselection. Call appropriately
							GroupSelectedEventArgs e = new GroupSelectedEventArgs();
							e.Group =null;
							Layer retLayer=Layers.FindLayerID(Layer);
							e.Group =retLayer.Groups.FindGroupID(SequenceNumber);
							GroupSelectedEventHandlerDelegate(this,e);
						}
						else if (GroupDeselectedEventHandlerDelegate!=null && SequenceNumber ==0)
						{
							System.EventArgs e = new System.EventArgs();
							GroupDeselectedEventHandlerDelegate(this,e);
						}
					}
					break;
				}
				#endregion
			}
		}

		/// <summary>
		/// The worker receives an empty password when no handler is attached or a handler leaves
		/// LayerPassword unset.
		/// </summary>
		private void OnGetLayerPassword(int Instance, string LayerName, ref string Password)
		{
			Password="";
			if(GetLayerPasswordEventHandlerDelegate!=null)
			{
				GetLayerPasswordEventArgs e =new GetLayerPasswordEventArgs();
				e.LayerName=LayerName;
				e.LayerPassword ="";
				GetLayerPasswordEventHandlerDelegate(this,e);
				Password=e.LayerPassword;
			}
		}

		/// <summary>
		/// The device context, bounds and UserLong are passed to the handler as raw values for
		/// custom drawing of the given element.
		/// </summary>
		private void OnUserDraw(int Instance, int hdc, int X, int Y, int Width, int Height, int LayerHandle, int SequenceNumber, int UserLong)
		{
			if(UserDrawEventHandlerDelegate!=null)
			{
				UserDrawEventArgs e = new UserDrawEventArgs();
				e.HandleDeviceContext =hdc;
				e.X =X;
				e.Y =Y;
				e.Width =Width;
				e.Height =Height;
				e.Layer =Layers.FindLayerID(LayerHandle);
				e.Element =e.Layer.Elements.FindElementID(SequenceNumber);
				e.UserLong =UserLong;
				UserDrawEventHandlerDelegate(this,e);
			}
		}

		private void OnStamping(int Instance)
		{
			if(StampingEventHandlerDelegate!=null)
			{
				System.EventArgs e = new System.EventArgs();
				StampingEventHandlerDelegate(this,e);
			}
		}

		/// <summary>
		/// This callback checks the refuse flag but not whether a client window is connected,
		/// unlike the runmode events.
		/// </summary>
		internal void OnCurrentLayerChange(int Instance, int LayerHandle)
		{
			bool refuseEvents;
			WorkerImports.WrkrGetIsRefuseEvents(NotateId, out refuseEvents);

			if(!refuseEvents && CurrentLayerChangeEventHandlerDelegate!=null)
			{
				CurrentLayerChangeEventArgs e= new CurrentLayerChangeEventArgs();
				e.Layer = Layers.FindLayerID(LayerHandle);
				CurrentLayerChangeEventHandlerDelegate(this,e);
			}
		}

		private void OnItemChanged(int Instance, int LayerHandle, int SequenceNumber, int Attribute)
		{
			if(ItemChangedEventHandlerDelegate!=null)
			{
				ItemChangedEventArgs e = new ItemChangedEventArgs();
				e.Layer =Layers.FindLayerID(LayerHandle);
				e.Element =e.Layer.Elements.FindElementID(SequenceNumber);
				e.Attribute =(NotateTrait)Attribute;
				ItemChangedEventHandlerDelegate(this,e);
			}
		}

		/// <summary>
		/// A group announced by the worker that the managed side lacks is added to its layer first,
		/// so the handler receives a Group object and not null.
		/// </summary>
		private void OnUserGroupCreated(int Instance, int LayerHandle, int GroupId)
		{
			if(UserGroupCreatedEventHandlerDelegate!=null)
			{
				UserGroupCreatedEventArgs e =new UserGroupCreatedEventArgs();
				e.Layer =Layers.FindLayerID(LayerHandle);
				e.Group =e.Layer.Groups.FindGroupID(GroupId);
				// The group is added only when it is missing, so a repeated notice does not add a
				// duplicate.
				if (e.Group ==null)
				{
					Group tempGroup = new Group();
					tempGroup.SetNotateID(NotateId);
					tempGroup.SetLayerID(LayerHandle);
					tempGroup.SetGroupID(GroupId);
					e.Layer.Groups.AddInternal(tempGroup);
					// The group is looked up again after AddInternal, so the event carries the
					// instance that is stored in the collection.
					e.Group=e.Layer.Groups.FindGroupID(GroupId);
				}
				UserGroupCreatedEventHandlerDelegate(this,e);
			}
		}

		private void OnUserGroupDestroyed(int Instance, int LayerHandle, int GroupId)
		{
			if(UserGroupDestroyedEventHandlerDelegate!=null)
			{
				UserGroupDestroyedEventArgs e= new UserGroupDestroyedEventArgs();
				e.Layer=Layers.FindLayerID(LayerHandle);
				e.Group=e.Layer.Groups.FindGroupID(GroupId);
				UserGroupDestroyedEventHandlerDelegate(this,e);
			}
		}

		private void OnMenuSelect(int Instance, int Menu, int Tool, int TopMenuId, int SubMenuId, int User1, int User2, int LayerHandle, int SequenceNumber)
		{
			if(MenuEventHandlerDelegate!=null)
			{
				MenuEventArgs e = new MenuEventArgs();
				e.Menu =(MenuType)Menu ;
				e.Tool =(AnnotationTool)Tool ;
				e.TopMenuId =TopMenuId ;
				e.SubMenuId =SubMenuId ;
				e.User1 =User1 ;
				e.User2 =User2 ;
				// Layer and element are resolved only for context menus. For other menu types they
				// are null, since the worker's layer and sequence values are not used for them.
				if(e.Menu==MenuType.Context)
				{
					e.Layer =Layers.FindLayerID(LayerHandle);
					e.Element =e.Layer.Elements.FindElementID(SequenceNumber);
				}
				else
				{
					e.Layer=null;
					e.Element=null;
				}
				MenuEventHandlerDelegate(this,e);
			}
		}

		private void OnToolbarSelect(int Instance, int Tool, int LayerHandle)
		{
			if(ToolbarEventHandlerDelegate!=null)
			{
				ToolbarEventArgs e= new ToolbarEventArgs();
				e.Tool =(AnnotationTool)Tool ;
				e.Layer =Layers.FindLayerID(LayerHandle);
				ToolbarEventHandlerDelegate(this,e);
			}
		}

		private void OnLayerRestored(int Instance, int LayerHandle)
		{
			if(LayerRestoredEventHandlerDelegate!=null)
			{
				LayerRestoredEventArgs e= new LayerRestoredEventArgs();
				e.Layer =Layers.FindLayerID(LayerHandle);;
				LayerRestoredEventHandlerDelegate(this,e);
			}
		}

		private void OnDropped(int Instance, string DroppedData)
		{
			if (DroppedEventHandlerDelegate != null)
			{
				DroppedEventArgs e = new DroppedEventArgs();
				e.DroppedData = DroppedData;
				DroppedEventHandlerDelegate(this, e);
			}
		}

		/// <summary>
		/// The worker passes the target coordinates in pointer-sized slots. They are narrowed to
		/// int for the handler and widened back afterwards. The values written back are the
		/// handler's, or the originals when the handler leaves them unchanged.
		/// </summary>
		private void OnMappingInput(int Instance, double X, double Y, [In, Out] ref IntPtr NewX, [In, Out] ref IntPtr NewY)
		{
			if (MappingInputEventHandlerDelegate != null)
			{
				MappingInputEventArgs e = new MappingInputEventArgs();
				e.X = X;
				e.Y = Y;
				e.NewX = NewX.ToInt32();
				e.NewY = NewY.ToInt32();
				MappingInputEventHandlerDelegate(this, e);
				// With no handler attached, NewX and NewY are not written, so the worker keeps the
				// values it passed in.
				NewX = new IntPtr(e.NewX);
				NewY = new IntPtr(e.NewY);
			}
		}

		/// <summary>
		/// Reverse mapping: integer coordinates in, double results out. The current values are
		/// passed in as defaults so that a handler which changes nothing returns them unchanged.
		/// </summary>
		private void OnMappingOutput(int Instance, int X, int Y, [In, Out] ref double NewX, [In, Out] ref double NewY)
		{
			if (MappingOutputEventHandlerDelegate != null)
			{
				MappingOutputEventArgs e = new MappingOutputEventArgs();
				e.X = X;
				e.Y = Y;
				e.NewX = NewX;
				e.NewY = NewY;
				MappingOutputEventHandlerDelegate(this, e);
				NewX = e.NewX;
				NewY = e.NewY;
			}
		}
        #endregion

		/// <summary>
		/// Builds the managed subclass for a worker annotation type and adds it to the layer. Data
		/// is the worker's sequence number and becomes the element id. An unlisted type adds
		/// nothing.
		/// </summary>
		internal void CreateAnElement(int AnnType, Layer AnnEventCurrentLayer,int Data)
		{
			switch(AnnType)
			{
				case (int)AnnotationType.Text: // TEXT TOOL
				{
					// Every branch sets the ids and the parent before AddInternal, so the element
					// is fully bound when it becomes visible in the collection.
					Element newTemp =new TextTool();
					newTemp.SetNotateID(NotateId) ;
					newTemp.SetLayerID(AnnEventCurrentLayer.LayerID);
					newTemp.SetElementID(Data);
					newTemp.SetParent(AnnEventCurrentLayer.Elements);
					AnnEventCurrentLayer.Elements.AddInternal(newTemp);
				}
				break;
				case (int)AnnotationType.Rectangle: // RECTANGLE TOOL
				{
					Element newTemp =new RectangleTool();
					newTemp.SetNotateID(NotateId) ;
					newTemp.SetLayerID(AnnEventCurrentLayer.LayerID);
					newTemp.SetElementID(Data);
					newTemp.SetParent(AnnEventCurrentLayer.Elements);
					AnnEventCurrentLayer.Elements.AddInternal(newTemp);
				}
				break;
				case (int)AnnotationType.Ellipse: // ELLIPSE TOOL
				{
					Element newTemp =new EllipseTool();
					newTemp.SetNotateID(NotateId) ;
					newTemp.SetLayerID(AnnEventCurrentLayer.LayerID);
					newTemp.SetElementID(Data);
					newTemp.SetParent(AnnEventCurrentLayer.Elements);
					AnnEventCurrentLayer.Elements.AddInternal(newTemp);
				}
				break;
				case (int)AnnotationType.Polygon: // POLYGON TOOL
				{
					Element newTemp =new PolygonTool();
					newTemp.SetNotateID(NotateId) ;
					newTemp.SetLayerID(AnnEventCurrentLayer.LayerID);
					newTemp.SetElementID(Data);
					newTemp.SetParent(AnnEventCurrentLayer.Elements);
					AnnEventCurrentLayer.Elements.AddInternal(newTemp);
				}
				break;
				case (int)AnnotationType.Polyline: // POLYLINE TOOL
				{
					Element newTemp =new PolyLineTool();
					newTemp.SetNotateID(NotateId) ;
					newTemp.SetLayerID(AnnEventCurrentLayer.LayerID);
					newTemp.SetElementID(Data);
					newTemp.SetParent(AnnEventCurrentLayer.Elements);
					AnnEventCurrentLayer.Elements.AddInternal(newTemp);
				}
				break;
				case (int)AnnotationType.Line: // LINE TOOL
				{
					Element newTemp =new LineTool();
					newTemp.SetNotateID(NotateId) ;
					newTemp.SetLayerID(AnnEventCurrentLayer.LayerID);
					newTemp.SetElementID(Data);
					newTemp.SetParent(AnnEventCurrentLayer.Elements);
					AnnEventCurrentLayer.Elements.AddInternal(newTemp);
				}
				break;
				case (int)AnnotationType.Freehand: // FREEHAND TOOL
				{
					Element newTemp =new FreeHandTool();
					newTemp.SetNotateID(NotateId) ;
					newTemp.SetLayerID(AnnEventCurrentLayer.LayerID);
					newTemp.SetElementID(Data);
					newTemp.SetParent(AnnEventCurrentLayer.Elements);
					AnnEventCurrentLayer.Elements.AddInternal(newTemp);
				}
				break;
				case (int)AnnotationType.Stamp: // STAMP TOOL
				{
					Element newTemp =new StampTool();
					newTemp.SetNotateID(NotateId) ;
					newTemp.SetLayerID(AnnEventCurrentLayer.LayerID);
					newTemp.SetElementID(Data);
					newTemp.SetParent(AnnEventCurrentLayer.Elements);
					AnnEventCurrentLayer.Elements.AddInternal(newTemp);
				}
				break;
				case (int)AnnotationType.Image: // IMAGE TOOL
				{
					Element newTemp =new ImageTool();
					newTemp.SetNotateID(NotateId) ;
					newTemp.SetLayerID(AnnEventCurrentLayer.LayerID);
					newTemp.SetElementID(Data);
					newTemp.SetParent(AnnEventCurrentLayer.Elements);
					AnnEventCurrentLayer.Elements.AddInternal(newTemp);
				}
				break;
				case (int)AnnotationType.Button: // BUTTON TOOL
				{
					Element newTemp =new ButtonTool();
					newTemp.SetNotateID(NotateId) ;
					newTemp.SetLayerID(AnnEventCurrentLayer.LayerID);
					newTemp.SetElementID(Data);
					newTemp.SetParent(AnnEventCurrentLayer.Elements);
					AnnEventCurrentLayer.Elements.AddInternal(newTemp);
				}
				break;
				case (int)AnnotationType.Ruler: // RULER TOOL
				{
					Element newTemp =new RulerTool();
					newTemp.SetNotateID(NotateId) ;
					newTemp.SetLayerID(AnnEventCurrentLayer.LayerID);
					newTemp.SetElementID(Data);
					newTemp.SetParent(AnnEventCurrentLayer.Elements);
					AnnEventCurrentLayer.Elements.AddInternal(newTemp);
				}
				break;
				case (int)AnnotationType.BlockHighlight: // HIGHLIGHT TOOL
				{
					Element newTemp =new BlockHighlightTool();
					newTemp.SetNotateID(NotateId) ;
					newTemp.SetLayerID(AnnEventCurrentLayer.LayerID);
					newTemp.SetElementID(Data);
					newTemp.SetParent(AnnEventCurrentLayer.Elements);
					AnnEventCurrentLayer.Elements.AddInternal(newTemp);
				}
				break;
				case (int)AnnotationType.NotateXelNote: // NOTE TOOL
				{
					Element newTemp =new NoteTool();
					newTemp.SetNotateID(NotateId) ;
					newTemp.SetLayerID(AnnEventCurrentLayer.LayerID);
					newTemp.SetElementID(Data);
					newTemp.SetParent(AnnEventCurrentLayer.Elements);
					AnnEventCurrentLayer.Elements.AddInternal(newTemp);
				}
				break;
			}
		}

		#region Properties

		/// <summary>
		/// Gets or sets the debug.
		/// </summary>
		/// <value>The debug.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Boolean Debug
		{
			get
			{
				Boolean val;
				int ret = WorkerImports.WrkrGetDebug(NotateId, out val);
				if(ret!=0)
				{ErrorHandler.HandleNotateError(ret);}
				return val;
			}
			set
			{
				int ret = WorkerImports.WrkrSetDebug (NotateId,value);
				if(ret!=0)
				{ErrorHandler.HandleNotateError(ret);}
			}
		}
		/// <summary>
		/// Gets or sets the debug log file.
		/// </summary>
		/// <value>The debug log file.</value>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DebugLogFile
		{
			get 
			{
				int ret =0;
				string val="";
				ret= WorkerImports.WrkrGetDebugLogFile(NotateId, out val);
				if(ret!=0)
				{ErrorHandler.HandleNotateError(ret);}
				return val;
			}
			set 
			{
				int ret=0;
				ret=WorkerImports.WrkrSetDebugLogFile(NotateId,value);
				if(ret!=0)
				{ErrorHandler.HandleNotateError(ret);}
			}
		}
		/// <summary>
		/// Gets or sets the error level.
		/// </summary>
		/// <value>The error level.</value>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Please use DebugErrorLevel instead")]
		public ErrorLevelInfo ErrorLevel
		{
			get
			{
				int ret;
				int val;
				ret= WorkerImports.WrkrGetErrorLevel(NotateId, out val);
				if(ret!=0)
				{ErrorHandler.HandleNotateError(ret);}
				// ErrorLevel and DebugErrorLevel read and write the same worker setting and differ
				// only in the enum they cast to.
				return (ErrorLevelInfo)val;
			}
			set
			{
				int ret= WorkerImports.WrkrSetErrorLevel(NotateId, (int)value);
				if(ret!=0)
				{ErrorHandler.HandleNotateError(ret);}
			}
		}

		/// <summary>
		/// Gets or sets the debug error level.
		/// </summary>
		/// <value>The debug error level.</value>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DebugErrorLevelInfo DebugErrorLevel
		{
			get
			{
				int ret;
				int val;
				ret= WorkerImports.WrkrGetErrorLevel(NotateId, out val);
				if(ret!=0)
				{ErrorHandler.HandleNotateError(ret);}
				return (DebugErrorLevelInfo)val;
			}
			set
			{
				int ret= WorkerImports.WrkrSetErrorLevel(NotateId, (int)value);
				if(ret!=0)
				{ErrorHandler.HandleNotateError(ret);}
			}
		}
        /// <summary>
        /// Notate Window Handle.  Setting this to an HWND of a Win32 Panel will
        /// draw annotations to that panel. Setting the window to null or 0 will cause
        /// annotations to be drawn to nowhere.  All Active X controls must set this 
        /// property at runtime before they will display annotations. 
        /// </summary>
        /// <returns>The Window on which Notate draws.  It may be null.</returns>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IntPtr ClientWindow
		{
			get
			{
				return new IntPtr(0);
			}
			// A non-zero handle marks the component connected, which allows runmode handlers to
			// run. Zero disconnects it, and the collections still keep updating without handlers
			// being raised.
			set
			{
				connected = true;
				if (value.ToInt32() == 0) connected = false;
				// The handle is narrowed to 32 bits before it is passed to the worker.
				WorkerImports.WrkrSetClientWindow (NotateId,value.ToInt32());
			}
		}
		// End Client Window
 
		/// <summary>
		/// Gets or sets the allow paint.
		/// </summary>
		/// <value>The allow paint.</value>
        [Category("NotateXpress"),
        Description("Inidciates whether annotations are painted and rendered to the display"),
        Browsable(true)]
		public Boolean AllowPaint
		{
			get 
			{
				int ret;
				bool retval;
				ret = WorkerImports.WrkrGetAllowPaint(NotateId,out retval);
				if(ret!=0) 
				{ErrorHandler.HandleNotateError(ret);}
				return retval;
			}
			set 
			{
				int ret;
				ret = WorkerImports.WrkrSetAllowPaint(NotateId,value);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
			}
		}
		/// <summary>
		/// Gets or sets the update.
		/// </summary>
		/// <value>The update.</value>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Boolean Update
		{
			get 
			{
				int ret;
				bool retval;
				ret = WorkerImports.WrkrGetUpdate(NotateId,out retval); 
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
				return retval;
			}
			set 
			{
				int ret = WorkerImports.WrkrSetUpdate(NotateId,value);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
			}
		}
		/// <summary>
		/// Gets or sets the interact mode.
		/// </summary>
		/// <value>The interact mode.</value>
        [Browsable(true),
        Description("Inidciates whether the annotations are in interactive mode or edit mode."),
        Category("NotateXpress")]
        public AnnotationMode InteractMode
		{
			get 
			{
				int ret;
				long retval;
				ret = WorkerImports.WrkrGetDefaultAttribute(NotateId,(int)NotateTrait.NotateAnnInteractMode,out retval); 
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
				return (AnnotationMode)retval;
			}
			set 
			{
				int ret = WorkerImports.WrkrSetDefaultAttribute(NotateId,(int)NotateTrait.NotateAnnInteractMode,(int)value); 
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
			}
		}
		/// <summary>
		/// Gets or sets the font scaling.
		/// </summary>
		/// <value>The font scaling.</value>
        [Browsable(true), 
        Category("NotateXpress"),
        Description("Inidciates how a font is scaled relative to an image’s vertical resolution")]
        public FontScaling FontScaling 
		{
			get 
			{
				int ret;
				long retval;
				ret = WorkerImports.WrkrGetDefaultAttribute(NotateId,(int)NotateTrait.NotateFontScaling,out retval);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
				return (FontScaling)retval;
			}
			set 
			{
				int ret = WorkerImports.WrkrSetDefaultAttribute(NotateId,(int)NotateTrait.NotateFontScaling,(int)value);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
			}
		}
		/// <summary>
		/// Gets or sets the line scaling.
		/// </summary>
		/// <value>The line scaling.</value>
        [Description("Inidciates how all lines are scaled relative to an image’s vertical resolution."),
        Category("NotateXpress"),
        Browsable(true)]
        public LineScaling LineScaling 
		{
			get 
			{
				int ret;
				long retval;
				ret = WorkerImports.WrkrGetDefaultAttribute(NotateId,(int)NotateTrait.NotateLineScaling,out retval);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
				return (LineScaling)retval;
			}
			set 
			{
				int ret = WorkerImports.WrkrSetDefaultAttribute(NotateId,(int)NotateTrait.NotateLineScaling,(int)value);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
			}
		}
		/// <summary>
		/// Gets or sets the image x load.
		/// </summary>
		/// <value>The image x load.</value>
        [Browsable(true),
        Category("NotateXpress"),
        Description("Inidciates whether annotations are loaded from a Tiff file")]
        public Boolean ImagXpressLoad
		{
			get 
			{
				int ret;
				long retval;
				ret = WorkerImports.WrkrGetDefaultAttribute(NotateId,(int)NotateTrait.NotateImagXpressLoad,out retval);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
				// The worker stores booleans as 64-bit attribute values, converted through
				// HelperNX in both directions.
				return HelperNX.Int642Bool(retval);
			}
			set 
			{
				int ret = WorkerImports.WrkrSetDefaultAttribute(NotateId,(int)NotateTrait.NotateImagXpressLoad,HelperNX.Bool2Int64(value));
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
			}
		}
		/// <summary>
		/// Gets or sets the image x save.
		/// </summary>
		/// <value>The image x save.</value>
        [Description("Inidciates whether annotations are saved into a Tiff file"),
        Category("NotateXpress"),
        Browsable(true)]
        public Boolean ImagXpressSave
		{
			get 
			{
				int ret;
				long retval;
				ret = WorkerImports.WrkrGetDefaultAttribute(NotateId,(int)NotateTrait.NotateImagXpressSave,out retval);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
				return HelperNX.Int642Bool(retval);
			}
			set 
			{
				int ret = WorkerImports.WrkrSetDefaultAttribute(NotateId,(int)NotateTrait.NotateImagXpressSave,HelperNX.Bool2Int64(value));
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether [multi line edit].
		/// </summary>
		/// <value><c>true</c> if [multi line edit]; otherwise, <c>false</c>.</value>
        [Description("Inidciates whether the TextTool uses a standard Multi-line edit control to edit text."),
        Browsable(true),
        Category("NotateXpress")]
        public Boolean MultiLineEdit
		{
			get 
			{
				int ret;
				long retval;
				ret = WorkerImports.WrkrGetDefaultAttribute(NotateId,(int)NotateTrait.NotateMultiLineEdit,out retval);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
				return HelperNX.Int642Bool(retval);
			}
			set 
			{
				int ret = WorkerImports.WrkrSetDefaultAttribute(NotateId,(int)NotateTrait.NotateMultiLineEdit,HelperNX.Bool2Int64(value));
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
			}
		}
		/// <summary>
		/// Gets or sets the recalibrate xdpi.
		/// </summary>
		/// <value>The recalibrate xdpi.</value>
        [Browsable(true),
        Category("NotateXpress"),
        Description("Inidciates the x DPI if the user should need to scale the ruler.")]
        public int RecalibrateXdpi
		{
			get 
			{
				int retval;
				long ret;
				retval = WorkerImports.WrkrGetDefaultAttribute(NotateId,(int)NotateTrait.NotateRecalibrateXdpi,out ret);
				if(retval!=0) {ErrorHandler.HandleNotateError(retval);}
				// The attribute is read as 64 bits and cut to int. A value outside the int range
				// wraps.
				return (int)ret;
			}
			set 
			{
				int retval = WorkerImports.WrkrSetDefaultAttribute(NotateId,(int)NotateTrait.NotateRecalibrateXdpi,value);
				if(retval!=0) {ErrorHandler.HandleNotateError(retval);}
			}
		}
		/// <summary>
		/// Gets or sets the recalibrate ydpi.
		/// </summary>
		/// <value>The recalibrate ydpi.</value>
        [Category("NotateXpress"),
        Browsable(true),
        Description("Inidciates the y dpi if the user should need to scale the ruler.")]
        public int RecalibrateYdpi
		{
			get 
			{
				int retval;
				long ret;
				retval = WorkerImports.WrkrGetDefaultAttribute(NotateId,(int)NotateTrait.NotateRecalibrateYdpi,out ret);
				if(retval!=0) {ErrorHandler.HandleNotateError(retval);}
				return (int)ret;
			}
			set 
			{
				int retval = WorkerImports.WrkrSetDefaultAttribute(NotateId,(int)NotateTrait.NotateRecalibrateYdpi,value);
				if(retval!=0) {ErrorHandler.HandleNotateError(retval);}
			}
		}
		/// <summary>
		/// Gets or sets the note icon.
		/// </summary>
		/// <value>The note icon.</value>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IntPtr NoteIcon
		{
			get 
			{
				int ret;
				long retval;
				ret = WorkerImports.WrkrGetDefaultAttribute(NotateId,(int)NotateTrait.NotateUISharedDefaultNoteIcon,out retval);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
				return new System.IntPtr(retval);
			}
			set 
			{
				// The icon handle is stored as a 64-bit attribute, so the full pointer width
				// round-trips through the getter.
				int ret = WorkerImports.WrkrSetDefaultAttribute(NotateId,(int)NotateTrait.NotateUISharedDefaultNoteIcon,value.ToInt64());
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
			}
		}
		/// <summary>
		/// Gets or sets the tool tip time edit.
		/// </summary>
		/// <value>The tool tip time edit.</value>
        [Category("NotateXpress"),
        Browsable(true),
        Description("Inidciates the amount of time a ToolTip window remains visible if the pointer is stationary within a tool's bounding rectangle in Edit mode.")]
        public int ToolTipTimeEdit
		{
			get 
			{
				int ret;
				long retval;
				ret = WorkerImports.WrkrGetDefaultAttribute(NotateId,(int)NotateTrait.NotateUISharedDefaultTipShowTimeEdit ,out retval);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
				return (int)retval;
			}
			set 
			{
				int ret = WorkerImports.WrkrSetDefaultAttribute(NotateId,(int)NotateTrait.NotateUISharedDefaultTipShowTimeEdit ,value);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
			}
		}
		/// <summary>
		/// Gets or sets the tool tip time interactive.
		/// </summary>
		/// <value>The tool tip time interactive.</value>
        [Browsable(true),
        Category("NotateXpress"),
        Description("Inidciates the amount of time a ToolTip window remains visible if the pointer is stationary within a tool's bounding rectangle in Interactive mode.")]
        public int ToolTipTimeInteractive
		{
			get 
			{
				int ret;
				long retval;
				ret = WorkerImports.WrkrGetDefaultAttribute(NotateId,(int)NotateTrait.NotateUISharedDefaultTipShowTimeInteractive ,out retval);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
				return (int)retval;
			}
			set 
			{
				int ret = WorkerImports.WrkrSetDefaultAttribute(NotateId,(int)NotateTrait.NotateUISharedDefaultTipShowTimeInteractive ,value);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
			}
		}
		/// <summary>
		/// Gets the layers.
		/// </summary>
		/// <value>The layers.</value>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LayerCollection Layers
		{
			get
			{
				return lclLayers;
			}
		}
		/// <summary>
		/// Gets or sets the toolbar defaults.
		/// </summary>
		/// <value>The toolbar defaults.</value>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolbarDefaults ToolbarDefaults
		{
			get
			{
				return lclToolbarDefaults;
			}
			// The replacement object is stored as given. It is not bound to this instance's id
			// here, unlike the object created in Initialize.
			set
			{
				lclToolbarDefaults=value;
			}
		}
		/// <summary>
		/// Gets the page numer.
		/// </summary>
		/// <value>The page numer.</value>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int PageNumber
		{
			get
			{
				int ret;
				long retval;
				// The page number uses a user trait id in the same attribute space as the built-in
				// defaults.
				ret = WorkerImports.WrkrGetDefaultAttribute(NotateId,(int)NotateUserTraits.PageNumber ,out retval);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
				return (int)retval;
			}
			set
			{
				int ret = WorkerImports.WrkrSetDefaultAttribute(NotateId,(int)NotateUserTraits.PageNumber ,value);
				if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
			}
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Abouts the box.
		/// </summary>
		public void AboutBox()
		{
			Common.Net.AboutBox ab = new Common.Net.AboutBox();
			ab.ShowDialog();
			// The dialog is disposed only after ShowDialog returns, and it is not disposed if
			// ShowDialog throws.
			ab.Dispose();
		}
		/// <summary>
		/// Sets the image mapping dimensions.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public void SetImageMappingDimensions(int width, int height)
		{
			int ret = WorkerImports.WrkrSetImageMappingDimensions(NotateId, width, height);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret); }
		}
		// End Set Image Mapping Dimensions
		/// <summary>
		/// Gets the image mapping dimensions.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		public void GetImageMappingDimensions(out int width, out int height)
		{
			int ret = WorkerImports.WrkrGetImageMappingDimensions(NotateId, out width, out height);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret); }
		}
		// End Get Image Mapping Dimensions
		/// <summary>
		/// Sets the type of the use cursor.
		/// </summary>
		/// <param name="cursorType">Type of the cursor.</param>
		/// <param name="use">if set to <c>true</c> [use].</param>
		public void SetUseCursorType(CursorSelection cursorType, bool use)
		{
			// The flag is sent to the worker as an int, 1 or 0, through HelperNX.
			int ret = WorkerImports.WrkrSetUseCursorType(NotateId, (int)cursorType, HelperNX.Bool2Int32(use));
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
		}
		// End Set Use Cursor Type
		/// <summary>
		/// Gets the type of the use cursor.
		/// </summary>
		/// <param name="cursorType">Type of the cursor.</param>
		/// <returns></returns>
		public bool GetUseCursorType(CursorSelection cursorType)
		{
			int val,ret;
			ret = WorkerImports.WrkrGetUseCursorType(NotateId, (int)cursorType, out val);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
			return HelperNX.Int322Bool(val);
		}
		// End Get Use Cursor Type
		/// <summary>
		/// Sets the type of the use custom cursor.
		/// </summary>
		/// <param name="cursorType">Type of the cursor.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="customCursor">The custom cursor.</param>
		public void SetUseCustomCursorType(CursorSelection cursorType, AnnotationTool tool, IntPtr customCursor)
		{
			// The cursor handle is narrowed to 32 bits for the worker, and the getter widens it
			// back.
			int ret = WorkerImports.WrkrSetUseCustomCursorType(NotateId, (int)cursorType, (int)tool, customCursor.ToInt32());
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
		}
		// End Set Use Custom Cursor Type
		/// <summary>
		/// Gets the type of the use custom cursor.
		/// </summary>
		/// <param name="cursorType">Type of the cursor.</param>
		/// <param name="tool">The tool.</param>
		/// <returns></returns>
		public IntPtr GetUseCustomCursorType(CursorSelection cursorType, AnnotationTool tool)
		{
			int val,ret;
			ret = WorkerImports.WrkrGetUseCustomCursorType(NotateId, (int)cursorType, (int)tool, out val);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
			return new System.IntPtr(val);
		}
		// End Get Use Custom Cursor Type
		/// <summary>
		/// Fors the all update.
		/// </summary>
		public void ForceAllUpdate() 
		{
			int ret = WorkerImports.WrkrForceAllUpdate(NotateId);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
		}
		// End Force All Update
		/// <summary>
		/// Clients the disconnect.
		/// </summary>
		public void ClientDisconnect()
		{
			// The flag is cleared before the worker call, so runmode handlers stop even if the
			// call reports an error.
			connected = false;
			int ret = WorkerImports.WrkrSetClientWindow(NotateId, 0);
			if(ret!=0) {ErrorHandler.HandleNotateError(ret);}
		}
		// End ClientDisconnect
		/// <summary>
		/// Menus the get enabled.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <returns></returns>
		public bool MenuGetEnabled(MenuType menuType, AnnotationTool tool)
		{
			int ret;
			bool val;
			ret = WorkerImports.WrkrMenuGetEnabled(NotateId, (int)menuType, (int)tool, out val);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
			return val;
		}
		// End Menu Get Enabled
		/// <summary>
		/// Menus the set enabled.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="enabled">if set to <c>true</c> [enabled].</param>
		public void MenuSetEnabled(MenuType menuType, AnnotationTool tool, bool enabled)
		{
			int ret = WorkerImports.WrkrMenuSetEnabled(NotateId, (int)menuType, (int)tool, enabled);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
		}
		// End Menu Set Enabled
		/// <summary>
		/// Menus the add item.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="topMenuId">The top menu id.</param>
		/// <param name="subMenuId">The sub menu id.</param>
		/// <param name="menuText">The menu text.</param>
		/// <param name="user1">The user1.</param>
		/// <param name="user2">The user2.</param>
		public void MenuAddItem(MenuType menuType, AnnotationTool tool, int topMenuId, int subMenuId, String menuText, int user1, int user2)
		{
			int ret = WorkerImports.WrkrMenuAddItem(NotateId, (int)menuType, (int)tool, topMenuId, subMenuId, menuText, user1, user2);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
		}
		// End Menu Add Item
		/// <summary>
		/// Menus the delete item.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="topMenuId">The top menu id.</param>
		/// <param name="subMenuId">The sub menu id.</param>
		/// <returns></returns>
		public bool MenuDeleteItem(MenuType menuType, AnnotationTool tool, int topMenuId, int subMenuId)
		{
			int ret;
			bool val;
			ret =WorkerImports.WrkrMenuDeleteItem(NotateId, (int)menuType, (int)tool, topMenuId, subMenuId, out val);
			if(ret!=0)
			{ErrorHandler.HandleNotateError(ret);}
			return val;
		}
		// End Menu Delete Item
		/// <summary>
		/// Menus the change item.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="topMenuId">The top menu id.</param>
		/// <param name="subMenuId">The sub menu id.</param>
		/// <param name="menuText">The menu text.</param>
		/// <returns></returns>
		public bool MenuChangeItem(MenuType menuType, AnnotationTool tool, int topMenuId, int subMenuId, String menuText)
		{
			int ret;
			bool val;
			ret =WorkerImports.WrkrMenuChangeItem (NotateId, (int)menuType, (int)tool, topMenuId, subMenuId, menuText, out val);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
			return val;
		}
		// End Menu Change Item
		/// <summary>
		/// Menus the get item.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="topMenuId">The top menu id.</param>
		/// <param name="subMenuId">The sub menu id.</param>
		/// <returns></returns>
		public String MenuGetItem(MenuType menuType, AnnotationTool tool, int topMenuId, int subMenuId)
		{
			int ret;
			string val ;
			ret = WorkerImports.WrkrMenuGetItem (NotateId, (int)menuType, (int)tool, topMenuId, subMenuId, out val);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
			return val;
		}
		// End Menu Get Item
		/// <summary>
		/// Menus the get first item id.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="topMenuId">The top menu id.</param>
		/// <param name="subMenuId">The sub menu id.</param>
		public void MenuGetFirstItemId(MenuType menuType, AnnotationTool tool, out int topMenuId, out int subMenuId)
		{
			// Menu items are walked with a first/next cursor kept in the worker for the given menu
			// and tool. The ids of each item come back through the out parameters.
			int ret = WorkerImports.WrkrMenuGetFirstItemID (NotateId, (int)menuType, (int)tool, out topMenuId, out subMenuId);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
		}
		// End Menu Get First Item Id
		/// <summary>
		/// Menus the get next item id.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="topMenuId">The top menu id.</param>
		/// <param name="subMenuId">The sub menu id.</param>
		public void MenuGetNextItemId(MenuType menuType, AnnotationTool tool, out int topMenuId, out int subMenuId)
		{
			int ret = WorkerImports.WrkrMenuGetNextItemID(NotateId, (int)menuType, (int)tool, out topMenuId, out subMenuId);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
		}
		// End Menu Get Next Item Id
		/// <summary>
		/// Menus the get item checked.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="topMenuId">The top menu id.</param>
		/// <param name="subMenuId">The sub menu id.</param>
		/// <returns></returns>
		public bool MenuGetItemChecked(MenuType menuType, AnnotationTool tool, int topMenuId, int subMenuId)
		{
			int ret;
			bool val;
			ret = WorkerImports.WrkrMenuGetItemChecked (NotateId, (int)menuType, (int)tool, topMenuId, subMenuId, out val);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
			return val;
		}
		// End Menu Get Item Checked
		/// <summary>
		/// Menus the set item checked.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="topMenuId">The top menu id.</param>
		/// <param name="subMenuId">The sub menu id.</param>
		/// <param name="checkedItem">if set to <c>true</c> [checked item].</param>
		/// <param name="exclusive">if set to <c>true</c> [exclusive].</param>
		public void MenuSetItemChecked(MenuType menuType, AnnotationTool tool, int topMenuId, int subMenuId, bool checkedItem, bool exclusive)
		{
			// With exclusive set, the change is applied to this item in relation to its siblings.
			// Its exact effect is determined by the worker.
			int ret = WorkerImports.WrkrMenuSetItemChecked (NotateId, (int)menuType, (int)tool, topMenuId, subMenuId, checkedItem, exclusive);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
		}
		// End Menu Set Item Checked
		/// <summary>
		/// Menus the get item enabled.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="topMenuId">The top menu id.</param>
		/// <param name="subMenuId">The sub menu id.</param>
		/// <returns></returns>
		public bool MenuGetItemEnabled(MenuType menuType, AnnotationTool tool, int topMenuId, int subMenuId)
		{
			int ret;
			bool val;
			ret = WorkerImports.WrkrMenuGetItemEnabled (NotateId, (int)menuType, (int)tool, topMenuId, subMenuId, out val);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
			return val;
		}
		// End Menu Get Item Enbaled
		/// <summary>
		/// Menus the set item enabled.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="topMenuId">The top menu id.</param>
		/// <param name="subMenuId">The sub menu id.</param>
		/// <param name="enabled">if set to <c>true</c> [enabled].</param>
		/// <param name="exclusive">if set to <c>true</c> [exclusive].</param>
		public void MenuSetItemEnabled(MenuType menuType, AnnotationTool tool, int topMenuId, int subMenuId, bool enabled, bool exclusive)
		{
			int ret = WorkerImports.WrkrMenuSetItemEnabled (NotateId, (int)menuType, (int)tool, topMenuId, subMenuId, enabled, exclusive);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
		}
		// End Menu Set Item Enabled
		/// <summary>
		/// Menus the get item visible.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="topMenuId">The top menu id.</param>
		/// <param name="subMenuId">The sub menu id.</param>
		/// <returns></returns>
		public bool MenuGetItemVisible(MenuType menuType, AnnotationTool tool, int topMenuId, int subMenuId)
		{
			int ret;
			bool val;
			ret = WorkerImports.WrkrMenuGetItemVisible(NotateId, (int)menuType, (int)tool, topMenuId, subMenuId, out val);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
			return val;
		}
		// End Menu Get Item Visible
		/// <summary>
		/// Menus the set item visible.
		/// </summary>
		/// <param name="menuType">Type of the menu.</param>
		/// <param name="tool">The tool.</param>
		/// <param name="topMenuId">The top menu id.</param>
		/// <param name="subMenuId">The sub menu id.</param>
		/// <param name="visible">if set to <c>true</c> [visible].</param>
		/// <param name="exclusive">if set to <c>true</c> [exclusive].</param>
		public void MenuSetItemVisible(MenuType menuType, AnnotationTool tool, int topMenuId, int subMenuId, bool visible, bool exclusive)
		{
			int ret = WorkerImports.WrkrMenuSetItemVisible(NotateId, (int)menuType, (int)tool, topMenuId, subMenuId, visible, exclusive);
			if (ret != 0)
			{ErrorHandler.HandleNotateError(ret);}
		}
		// End Menu Set Item Visible
		#region UserData
		/// <summary>
		/// Finds the specified key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public string UserDataFind(string key)
		{
			int ret;
			string retVal = "";
			// Page user data is a key/value store in the worker for the current instance. Every
			// failure is reported through the error handler rather than returned.
			ret=WorkerImports.WrkrPageUserDataFind(NotateId, key, out retVal);
			if(ret!=0)
				ErrorHandler.HandleNotateError(ret);
			return retVal;
		}
		// End UserDataFind
		/// <summary>
		/// Finds the first.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public string UserDataFindFirst(out string key)
		{
			// The out key starts empty so callers have a defined value even when the worker call
			// fails.
			key="";
			int ret;
			string retVal="";
			// FindFirst begins a cursor in the worker and FindNext continues it. The key of each
			// entry is returned through the out parameter and the value as the result.
			ret=WorkerImports.WrkrPageUserDataFindFirst(NotateId, out key, out retVal);
			if(ret!=0)
				ErrorHandler.HandleNotateError(ret);
			return retVal;
		}
		// End UserDataFindFirst
		/// <summary>
		/// Finds the next.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public string UserDataFindNext(out string key)
		{
			key="";
			int ret;
			string retVal="";
			ret=WorkerImports.WrkrPageUserDataFindNext(NotateId, out key, out retVal);
			if(ret!=0)
				ErrorHandler.HandleNotateError(ret);	
			return retVal;
		}
		// End UserDataFindNext
		/// <summary>
		/// Users the data add.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="newVal">The new val.</param>
		public void UserDataAdd(string key, string newVal)
		{
			// Whether an existing key is replaced or rejected is decided by the worker. A refusal
			// arrives as a non-zero code and goes to the error handler.
			int ret = WorkerImports.WrkrPageUserDataAdd(NotateId, key, newVal);
			if(ret!=0)
				ErrorHandler.HandleNotateError(ret);
		}
		// End UserDataAdd
		/// <summary>
		/// Users the data delete.
		/// </summary>
		/// <param name="key">The key.</param>
		public void UserDataDelete(string key)
		{
			int ret = WorkerImports.WrkrPageUserDataDelete(NotateId, key);
			if(ret!=0)
				ErrorHandler.HandleNotateError(ret);
		}
		#endregion UserData

		#endregion Methods
		#region Delegates
		/// <summary>
		/// delegate that describes the method to add to the AnnotationAdded event
		/// </summary>
        public delegate void AnnotationAddedEventHandler(object sender, AnnotationAddedEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the AnnotationDeleted event
		/// </summary>
        public delegate void  AnnotationDeletedEventHandler(object sender, AnnotationDeletedEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the AnnotationEndSelected event
		/// </summary>
        public delegate void AnnotationEndSelectedEventHandler(object sender, System.EventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the AnnotationMoved event
		/// </summary>
        public delegate void  AnnotationMovedEventHandler(object sender, AnnotationMovedEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the AnnotationSelected event
		/// </summary>
        public delegate void  AnnotationSelectedEventHandler(object sender, AnnotationSelectedEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the Click event
		/// </summary>
        public delegate void ClickEventHandler(object sender, ClickEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the ContextMenu event
		/// </summary>
        public delegate void ContextMenuEventHandler(object sender, ContextMenuEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the CurrentLayerChange event
		/// </summary>
        public delegate void  CurrentLayerChangeEventHandler(object sender, CurrentLayerChangeEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the DoubleClick event
		/// </summary>
        public delegate void DoubleClickEventHandler(object sender, DoubleClickEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the Dropped event
		/// </summary>
        public delegate void DroppedEventHandler(object sender, DroppedEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the GetLayerPassword event
		/// </summary>
        public delegate void  GetLayerPasswordEventHandler(object sender, GetLayerPasswordEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the GroupDeselected event
		/// </summary>
        public delegate void GroupDeselectedEventHandler(object sender, System.EventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the GroupSelected event
		/// </summary>
        public delegate void  GroupSelectedEventHandler(object sender, GroupSelectedEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the ItemChanged event
		/// </summary>
        public delegate void  ItemChangedEventHandler(object sender, ItemChangedEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the LayerRestored event
		/// </summary>
        public delegate void  LayerRestoredEventHandler(object sender, LayerRestoredEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the MappingInput event
		/// </summary>
        public delegate void  MappingInputEventHandler(object sender, MappingInputEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the MappingOutput event
		/// </summary>
        public delegate void MappingOutputEventHandler(object sender, MappingOutputEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the MenuSelect event
		/// </summary>
        public delegate void MenuEventHandler(object sender, MenuEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the MouseDown event
		/// </summary>
        public delegate void MouseDownEventHandler(object sender, MouseDownEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the MouseMove event
		/// </summary>
        public delegate void  MouseMoveEventHandler(object sender, MouseMoveEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the MouseUp event
		/// </summary>
        public delegate void MouseUpEventHandler(object sender, MouseUpEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the Stamping event
		/// </summary>
        public delegate void StampingEventHandler(object sender, System.EventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the TextEditEnd event
		/// </summary>
        public delegate void  TextEditEndEventHandler(object sender, TextEditEndEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the TextEditStart event
		/// </summary>
        public delegate void  TextEditStartEventHandler(object sender, TextEditStartEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the ToolbarSelect event
		/// </summary>
        public delegate void ToolbarEventHandler(object sender, ToolbarEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the UserDraw event
		/// </summary>
        public delegate void  UserDrawEventHandler(object sender, UserDrawEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the UserGroupCreated event
		/// </summary>
        public delegate void  UserGroupCreatedEventHandler(object sender, UserGroupCreatedEventArgs e);
		/// <summary>
		/// delegate that describes the method to add to the UserGroupDestroyed event
		/// </summary>
        public delegate void  UserGroupDestroyedEventHandler(object sender, UserGroupDestroyedEventArgs e);
		#endregion Delegates
	}
}
