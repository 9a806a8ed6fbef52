using System;

namespace Drarivan.ThumbnailXpressSdk
{
    /// <summary>
    /// Provides data for the LoadFromStream event
    /// </summary>
    public class LoadFromStreamEventArgs : EventArgs
    {
        private ThumbnailItem m_objItem;
        /// <summary>
        /// Item is whatever GetItemFromID returned for the native item ID, so it may be null if the
        /// ID is unknown.
        /// </summary>
        internal LoadFromStreamEventArgs(ThumbnailItem item)
        {
            m_objItem = item;
        }

        /// <summary>
        /// The item that the stream is being load into.
        /// </summary>
        public ThumbnailItem Item
        {
            get
            {
                return m_objItem;
            }

        }
    }
}
