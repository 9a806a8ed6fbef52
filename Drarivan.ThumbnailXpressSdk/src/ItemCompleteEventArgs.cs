using System;

namespace Drarivan.ThumbnailXpressSdk
{
    /// <summary>
    /// Provides data for the ItemComplete event
    /// </summary>
    public class ItemCompleteEventArgs : EventArgs
    {
        /// <summary>
        /// Holds only the index; the native struct itself is not kept.
        /// </summary>
        private int itemCompleteIndex;
        /// <summary>
        /// Copies the index once, so the args stay valid after the native buffer is gone.
        /// </summary>
        internal ItemCompleteEventArgs(ItemCompleteEventInfo itemCompleteInfo)
        {
            itemCompleteIndex=itemCompleteInfo.ItemIndex;
        }

        /// <summary>
        /// Gets the index of the item that is completed.
        /// </summary>
        public int ItemIndex
        {
            get{return itemCompleteIndex;}
            set{itemCompleteIndex = value;}
        }
    }
}
