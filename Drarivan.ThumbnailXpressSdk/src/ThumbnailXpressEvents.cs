/*
 * Routes events from the native thumbnail worker to the managed ThumbnailXpress control.
 * Constructing ThumbnailXpressEvents creates an EventCallbackClass bound to the control, wraps its
 * OnEventCallback in an EventCallback delegate and registers that delegate with the worker through
 * WorkerImports.TN_SetEventCallback. On each callback, OnEventCallback turns the integer code into
 * EventType and reads the native structure behind EventInfo where the event has one. It then
 * builds the matching .NET event arguments and calls the control's Generate...Event method. The
 * three drag cases also copy dragged data out of an OLE data object and release its storage medium
 * once handlers return.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Drarivan.ThumbnailXpressSdk
{
    /// <summary>
    /// Internal class to provide Events functionality.
    /// </summary>
    internal class EventCallbackClass
    {
        /// <summary>
        /// The control that every handled event is forwarded to. It stays null until
        /// SetThumbnailInstance runs, and OnEventCallback dereferences it without a check, so it
        /// must be set before the callback is registered.
        /// </summary>
        private ThumbnailXpress txCtl = null;

        internal void SetThumbnailInstance(ThumbnailXpress tx)
        {
            txCtl = tx;
        }
        /// <summary>
        /// Receives an integer event code and a pointer to that event's data; Dummy is never read.
        /// Where there is data, Marshal.PtrToStructure copies it into a managed structure, so the
        /// event arguments hold copied field values rather than pointers into native memory.
        /// </summary>
        internal void OnEventCallback(int EventType, IntPtr Dummy, IntPtr EventInfo)
        {
            // A cast from int never fails, so an unknown code such as 7 or 99 simply matches no
            // case and falls to default, where it is dropped without raising any event.
            ThumbnailXpressEvents.EventType type = (ThumbnailXpressEvents.EventType)EventType;
            switch(type)
            {
                case ThumbnailXpressEvents.EventType.SelectedIndexChange:
                    // SelectedIndexChange carries no data, so EventInfo is not read.
                    EventArgs selectParams = new EventArgs();
                    txCtl.GenerateIndexChangedEvent(selectParams);
                    // Handlers are raised first; SelectedItems.SelectionChange runs only after all
                    // of them have returned.
                    txCtl.SelectedItems.SelectionChange();
                    break;
                case ThumbnailXpressEvents.EventType.Paint:
                    // PaintEventInfo supplies the device context handle and the area to repaint.
                    PaintEventInfo paintInfo = (PaintEventInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(EventInfo, typeof(PaintEventInfo));
                    // The native area arrives as origin plus size, which is what Rectangle's
                    // constructor takes: left 10, top 20, width 100, height 50 gives a rectangle
                    // whose Right is 110 and Bottom is 70.
                    Rectangle paintRect = new Rectangle(paintInfo.left, paintInfo.top, paintInfo.width, paintInfo.height);
                    // The Graphics wraps the native HDC. It is handed to handlers and disposed
                    // once they have run.
                    using (Graphics paintGraphics = Graphics.FromHdc(paintInfo.hDC))
                    {
                        PaintEventArgs paintParams = new PaintEventArgs(paintGraphics, paintRect);
                        txCtl.GeneratePaintEvent(paintParams);
                    }
                    break;
                case ThumbnailXpressEvents.EventType.Error:
                    ErrorEventInfo errorInfo = (ErrorEventInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(EventInfo, typeof(ErrorEventInfo));
                    // ErrorEventArgs copies ItemIndex, Number and Message out of the marshalled
                    // structure.
                    ErrorEventArgs errorParams = new ErrorEventArgs(errorInfo);
                    txCtl.GenerateErrorEvent(errorParams);
                    break;
                case ThumbnailXpressEvents.EventType.ItemComplete:
                    ItemCompleteEventInfo itemCompleteInfo = (ItemCompleteEventInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(EventInfo, typeof(ItemCompleteEventInfo));
                    // Only the completed item's index is passed on to handlers.
                    ItemCompleteEventArgs itemCompleteParams = new ItemCompleteEventArgs(itemCompleteInfo);
                    txCtl.GenerateItemCompleteEvent(itemCompleteParams);
                    break;
                case ThumbnailXpressEvents.EventType.LoadFromStream:
                    LoadFromMemoryEventInfo info = (LoadFromMemoryEventInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(EventInfo, typeof(LoadFromMemoryEventInfo));
                    // The worker identifies the item by ID, so the item is looked up in the
                    // control's Items collection before handlers see it.
                    ThumbnailItem item = txCtl.Items.GetItemFromID(info.ItemID);
                    LoadFromStreamEventArgs streamParams = new LoadFromStreamEventArgs(item);
                    txCtl.GenerateLoadFromStreamEvent(streamParams);
                    break;
                case ThumbnailXpressEvents.EventType.DragLeave:
                    // DragLeave carries no data, so EventInfo is not read.
                    EventArgs dragLeaveParams = new EventArgs();
                    txCtl.GenerateDragLeaveChangedEvent(dragLeaveParams);            
                    break;
                case ThumbnailXpressEvents.EventType.DragDrop:
                    // DragDrop, DragEnter and DragOver follow the same steps. First, format 8 is
                    // requested as an HGLOBAL; if the data object answers S_OK (0), the returned
                    // handle is stored as DataFormats.Dib. Otherwise the request is retried with
                    // format 15 and the handle is stored as DataFormats.FileDrop. At most one
                    // format ends up in the DataObject handed to handlers.
                    DragEventInfo dragDropInfo = (DragEventInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(EventInfo, typeof(DragEventInfo));
                    DataObject dragDropObj = new DataObject();
                    System.Runtime.InteropServices.ComTypes.FORMATETC objDropFormatETC = new System.Runtime.InteropServices.ComTypes.FORMATETC();
                    objDropFormatETC.cfFormat = 8;
                    // A zero ptd asks for device-independent data, DVASPECT_CONTENT asks for the
                    // content itself, lindex -1 asks for all of it, and TYMED_HGLOBAL asks for a
                    // global memory handle.
                    objDropFormatETC.ptd = new IntPtr(0);
                    objDropFormatETC.dwAspect = System.Runtime.InteropServices.ComTypes.DVASPECT.DVASPECT_CONTENT;
                    objDropFormatETC.lindex = -1;
                    objDropFormatETC.tymed = System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL;
                    System.Runtime.InteropServices.ComTypes.STGMEDIUM objDropSTGMEDIUM = new System.Runtime.InteropServices.ComTypes.STGMEDIUM();      
                    // QueryGetData only asks whether the format is available. Any non-zero
                    // HRESULT, including a success code other than S_OK, takes the else branch.
                    int hresult = dragDropInfo.DataObject.QueryGetData(ref objDropFormatETC);
                    if (hresult == 0)
                    {
                        // Exceptions from GetData or SetData are discarded, so a failed transfer
                        // leaves the DataObject empty and the event is still raised.
                        try
                        {
                            dragDropInfo.DataObject.GetData(ref objDropFormatETC, out objDropSTGMEDIUM);
                            // unionmember is the raw HGLOBAL handle, so handlers receive that
                            // IntPtr under the Dib format rather than a decoded bitmap.
                            dragDropObj.SetData(DataFormats.Dib, objDropSTGMEDIUM.unionmember);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        // The same FORMATETC is reused with only cfFormat changed, this time to
                        // 15, whose data is stored under FileDrop.
                        objDropFormatETC.cfFormat = 15;
                        hresult = dragDropInfo.DataObject.QueryGetData(ref objDropFormatETC);
                        if (hresult == 0)
                        {
                            try
                            {
                                dragDropInfo.DataObject.GetData(ref objDropFormatETC, out objDropSTGMEDIUM);
                                // As with Dib, the FileDrop entry holds the handle itself rather
                                // than a list of paths.
                                dragDropObj.SetData(DataFormats.FileDrop, objDropSTGMEDIUM.unionmember);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    // AllowedEffect and Effect are cast straight to DragDropEffects, so their
                    // native bit values must line up with that enum.
                    DragEventArgs dragDropParams = new DragEventArgs(dragDropObj, dragDropInfo.KeyState, dragDropInfo.X, dragDropInfo.Y, (DragDropEffects)dragDropInfo.AllowedEffect, (DragDropEffects)dragDropInfo.Effect);
                    txCtl.GenerateDragDropChangedEvent(dragDropParams);
                    // The medium is freed only after handlers return. The handle stored in the
                    // DataObject is therefore usable during the handler call and must not be kept
                    // beyond it.
                    ReleaseStgMedium(ref objDropSTGMEDIUM);
                    break;
                // Same format negotiation as DragDrop; only the raised event differs.
                case ThumbnailXpressEvents.EventType.DragEnter:
                    DragEventInfo dragEnterInfo = (DragEventInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(EventInfo, typeof(DragEventInfo));
                    DataObject dragEnterObj = new DataObject();
                    System.Runtime.InteropServices.ComTypes.FORMATETC objEnterFormatETC = new System.Runtime.InteropServices.ComTypes.FORMATETC();
                    objEnterFormatETC.cfFormat = 8;
                    objEnterFormatETC.ptd = new IntPtr(0);
                    objEnterFormatETC.dwAspect = System.Runtime.InteropServices.ComTypes.DVASPECT.DVASPECT_CONTENT;
                    objEnterFormatETC.lindex = -1;
                    objEnterFormatETC.tymed = System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL;
                    System.Runtime.InteropServices.ComTypes.STGMEDIUM objEnterSTGMEDIUM = new System.Runtime.InteropServices.ComTypes.STGMEDIUM(); 
                    int hresult2 = dragEnterInfo.DataObject.QueryGetData(ref objEnterFormatETC);
                    if (hresult2 == 0)
                    {
                        try
                        {
                            dragEnterInfo.DataObject.GetData(ref objEnterFormatETC, out objEnterSTGMEDIUM);
                            dragEnterObj.SetData(DataFormats.Dib, objEnterSTGMEDIUM.unionmember);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        objEnterFormatETC.cfFormat = 15;
                        hresult2 = dragEnterInfo.DataObject.QueryGetData(ref objEnterFormatETC);
                        if (hresult2 == 0)
                        {
                            try
                            {
                                dragEnterInfo.DataObject.GetData(ref objEnterFormatETC, out objEnterSTGMEDIUM);
                                dragEnterObj.SetData(DataFormats.FileDrop, objEnterSTGMEDIUM.unionmember);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    DragEventArgs dragEnterParams = new DragEventArgs(dragEnterObj, dragEnterInfo.KeyState, dragEnterInfo.X, dragEnterInfo.Y, (DragDropEffects)dragEnterInfo.AllowedEffect, (DragDropEffects)dragEnterInfo.Effect);
                    txCtl.GenerateDragEnterChangedEvent(dragEnterParams);
                    // Released after handlers run, for the same reason as in DragDrop.
                    ReleaseStgMedium(ref objEnterSTGMEDIUM);
                    break;
                // Same format negotiation as DragDrop and DragEnter, raised as DragOver.
                case ThumbnailXpressEvents.EventType.DragOver:
                    DragEventInfo dragOverInfo = (DragEventInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(EventInfo, typeof(DragEventInfo));
                    DataObject dragOverObj = new DataObject();
                    System.Runtime.InteropServices.ComTypes.FORMATETC objOverFormatETC = new System.Runtime.InteropServices.ComTypes.FORMATETC();
                    objOverFormatETC.cfFormat = 8;
                    objOverFormatETC.ptd = new IntPtr(0);
                    objOverFormatETC.dwAspect = System.Runtime.InteropServices.ComTypes.DVASPECT.DVASPECT_CONTENT;
                    objOverFormatETC.lindex = -1;
                    objOverFormatETC.tymed = System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL;
                    System.Runtime.InteropServices.ComTypes.STGMEDIUM objOverSTGMEDIUM = new System.Runtime.InteropServices.ComTypes.STGMEDIUM();           
                    int hresult3 = dragOverInfo.DataObject.QueryGetData(ref objOverFormatETC);
                    if (hresult3 == 0)
                    {
                        try
                        {
                            dragOverInfo.DataObject.GetData(ref objOverFormatETC, out objOverSTGMEDIUM);
                            dragOverObj.SetData(DataFormats.Dib, objOverSTGMEDIUM.unionmember);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        objOverFormatETC.cfFormat = 15;
                        hresult3 = dragOverInfo.DataObject.QueryGetData(ref objOverFormatETC);
                        if (hresult3 == 0)
                        {
                            try
                            {
                                dragOverInfo.DataObject.GetData(ref objOverFormatETC, out objOverSTGMEDIUM);
                                dragOverObj.SetData(DataFormats.FileDrop, objOverSTGMEDIUM.unionmember);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    DragEventArgs dragOverParams = new DragEventArgs(dragOverObj, dragOverInfo.KeyState, dragOverInfo.X, dragOverInfo.Y, (DragDropEffects)dragOverInfo.AllowedEffect, (DragDropEffects)dragOverInfo.Effect);
                    txCtl.GenerateDragOverChangedEvent(dragOverParams);
                    // Released after handlers run, for the same reason as in DragDrop.
                    ReleaseStgMedium(ref objOverSTGMEDIUM);
                    break;
                case ThumbnailXpressEvents.EventType.GiveFeedback:
                    // Here EventInfo points at a single int, which is read as a DragDropEffects
                    // value.
                    DragDropEffects giveFeedbackEffect = (DragDropEffects)System.Runtime.InteropServices.Marshal.PtrToStructure(EventInfo, typeof(int));
                    // Passing true starts handlers with UseDefaultCursors set, so the default drag
                    // cursors apply unless a handler changes it.
                    GiveFeedbackEventArgs giveFeedbackParams = new GiveFeedbackEventArgs(giveFeedbackEffect, true);
                    txCtl.GenerateGiveFeedbackChangedEvent(giveFeedbackParams);
                    break;
                case ThumbnailXpressEvents.EventType.QueryContinueDrag:
                    QueryContinueDragEventInfo QueryContinueInfo = (QueryContinueDragEventInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(EventInfo, typeof(QueryContinueDragEventInfo));
                    // KeyState and EscapePressed are passed through unchanged. Action is cast to
                    // DragAction, so its native values must match that enum.
                    QueryContinueDragEventArgs queryContinueParams = new QueryContinueDragEventArgs(QueryContinueInfo.KeyState, QueryContinueInfo.EscapePressed, (DragAction)QueryContinueInfo.Action);
                    txCtl.GenerateQueryContinueDragChangedEvent(queryContinueParams);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Standard OLE call that frees the storage held by an STGMEDIUM, such as the global memory
        /// handle GetData returned.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ole32.dll")]
        private static extern void ReleaseStgMedium(ref System.Runtime.InteropServices.ComTypes.STGMEDIUM pmedium);
    }

    /// <summary>
    /// Contains events and delegates for the ThumbnailXpress control.
    /// </summary>
    public class ThumbnailXpressEvents
    {
        /// <summary>
        /// Keeping the delegate in this field keeps it reachable for as long as this object is. A
        /// delegate reachable only from native code can be garbage collected while the worker still
        /// calls through it.
        /// </summary>
        internal EventCallback ptrEventCallback;
        /// <summary>
        /// Worker handle; it starts at IntPtr.Zero and is set by InitializeData before
        /// registration.
        /// </summary>
        private IntPtr workerId=IntPtr.Zero;
        private ThumbnailXpress txCtl;
        /// <summary>
        /// Dispatcher created per instance, so callbacks registered for this worker reach only this
        /// control.
        /// </summary>
        private EventCallbackClass eventCallbackClass;

        /// <summary>
        /// Constructing the object registers the callback straight away through InitializeData.
        /// </summary>
        internal ThumbnailXpressEvents(IntPtr tnWorkerID, ThumbnailXpress tx)
        {
            InitializeData(tnWorkerID, tx);
        }

        /// <summary>
        /// The ThumbnailXpress OnSelectedIndexChanged event delegate.
        /// </summary>
        public delegate void SelectedIndexChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// The ThumbnailXpress OnPaint event delegate.
        /// </summary>
        public delegate void PaintEventHandler(object sender, PaintEventArgs e);

        /// <summary>
        /// The ThumbnailXpress OnItemComplete event delegate.
        /// </summary>
        public delegate void ItemCompleteEventHandler(object sender, ItemCompleteEventArgs e);

        /// <summary>
        /// The ThumbnailXpress OnError event delegate.
        /// </summary>
        public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

        /// <summary>
        /// The ThumbnailXpress OnLoadFromstream event delegate.
        /// </summary>
        public delegate void LoadFromStreamEventHandler(object sender, LoadFromStreamEventArgs e );

        /// <summary>
        /// The ThumbnailXpress OnDragEnter event delegate.
        /// </summary>
        public delegate void DragEnterEventHandler(object sender, DragEventArgs e);

        /// <summary>
        /// The ThumbnailXpress OnDragDrop event delegate.
        /// </summary>
        public delegate void DragDropEventHandler(object sender, DragEventArgs e);

        /// <summary>
        /// The ThumbnailXpress OnDragLeave event delegate.
        /// </summary>
        public delegate void DragLeaveEventHandler(object sender, EventArgs e);

        /// <summary>
        /// The ThumbnailXpress OnDragOver event delegate.
        /// </summary>
        public delegate void DragOverEventHandler(object sender, DragEventArgs e);

        /// <summary>
        /// The ThumbnailXpress OnGiveFeedback event delegate.
        /// </summary>
        public delegate void GiveFeedbackEventHandler(object sender, GiveFeedbackEventArgs e);

        /// <summary>
        /// The ThumbnailXpress OnQueryContinueDrag event delegate.
        /// </summary>
        public delegate void QueryContinueDragEventHandler(object sender, QueryContinueDragEventArgs e);


        /// <summary>
        /// Integer codes that OnEventCallback receives from the worker. The first five take 0 to 4;
        /// DragLeave restarts at 100, so DragDrop is 101 and QueryContinueDrag is 105. Changing any
        /// value breaks the mapping from the codes the worker sends.
        /// </summary>
        internal enum EventType 
	    {
            SelectedIndexChange,
            Paint,
            ItemComplete,
            Error,
            LoadFromStream,
            DragLeave = 100,
		    DragDrop,
		    DragEnter,
		    DragOver,
		    GiveFeedback,
		    QueryContinueDrag
	    };
    
        private void InitializeData(IntPtr tnWorkerID, ThumbnailXpress tx)
        {
            workerId = tnWorkerID;            
            txCtl = tx;
            eventCallbackClass = new EventCallbackClass();
            // SetThumbnailInstance runs before registration so that txCtl is already set when any
            // callback arrives through the delegate.
            eventCallbackClass.SetThumbnailInstance(tx);
            ptrEventCallback = new EventCallback(eventCallbackClass.OnEventCallback);
            // The second argument is passed as IntPtr.Zero, and OnEventCallback ignores its own
            // Dummy pointer.
            WorkerImports.TN_SetEventCallback(workerId, IntPtr.Zero, ptrEventCallback);
        }    
    }
}
