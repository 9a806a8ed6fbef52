using System;
using System.Collections;


namespace Drarivan.ThumbnailXpressSdk
{
    /// <summary>
    /// The enumerator for the ThumbnailItemCollection class.
    /// </summary>
    /// 
    /// <remarks>
    /// The recommended approach for iterating over the thumbnail items in a collection is to use
    /// the <b>foreach</b> construct in C# or <b>For Each</b> construct in VB.
    /// </remarks>
    /// 
    /// <example>
    /// <para>Enumeration of a ThumbnailItemCollection example (easier to use, but slower since there is a new <b>Enumerator</b> object created):</para>
    /// <code lang="C#">
    ///     foreach(ThumbnailItem item in thumbnailXpress.Items)
    ///     {
    ///         // Do something
    ///     }
    /// </code>
    /// </example>
    /// 
    /// <example>
    /// <para>Custom enumeration of a ThumbnailItemCollection example (faster, but more complicated):</para>
    /// 
    /// <code lang="C#">
    ///     // Get a custom enumerator for this ThumbnailItemCollection
    ///     ThumbnailItemCollectionEnumerator enumerator = this.thumbnailXpress.Items.GetEnumerator();
    /// 
    ///     // Lock the ThumbnailItemCollection with the custom enumerator
    ///     enumerator.Lock();
    /// 
    ///     // Iterate through the items in the Collection.
    ///     while (enumerator.MoveNext())
    ///     {
    ///         // Do something
    ///     }
    ///
    ///     // Reset the enumerator
    ///     enumerator.Reset();
    ///          
    ///     // Iterate through the items in the Collection.
    ///     while (enumerator.MoveNext())
    ///     {
    ///         // Do something
    ///     }
    ///
    ///     // Unlock the ThumbnailItemCollection
    ///     enumerator.Unlock();
    /// </code>
    /// </example>
    public class ThumbnailItemCollectionEnumerator : IEnumerator
    {
        /// <summary>
        /// The enumerator reads items by index from this collection on every Current call. It can
        /// be used while any enumerator of the collection holds the lock.
        /// </summary>
        private ThumbnailItemCollection m_collection;
        /// <summary>
        /// Set only after the native lock call succeeds and cleared only after unlock succeeds.
        /// </summary>
        private bool m_bLocked = false;
        private IntPtr m_workerId = IntPtr.Zero;

        #region Internal and Private member functions

        /// <summary>
        /// Constructor for the ThumbnailItemCollectionEnumerator class.
        /// </summary>
        /// 
        /// <param name="collection">The ThumbnailItemCollection to be associated with the ThumbnailItemCollectionEnumerator.
        /// </param>
        /// 
        /// <param name="workerId">The internal Thumbnail Engine worker ID for this enumerator.
        /// </param>
        /// 
        internal ThumbnailItemCollectionEnumerator(ThumbnailItemCollection collection, System.IntPtr workerId)
        {
            this.m_collection = collection;
            this.m_workerId = workerId;
        }

        #endregion

        #region IEnumerator Members

        /// <summary>
        /// -1 means "before the first item"; Current throws until MoveNext has moved the index off
        /// it.
        /// </summary>
        int m_iIndex = -1;

        /// <summary>
        /// The return value of the custom IEnumerator interface, implemented as System.Object.
        /// </summary>
        /// 
        /// <remarks>
        /// This member function is required for applications that want to use the IEnumerator
        /// interface. Applications using the typed function <see cref="Current">
        /// Current</see> get better performance.
        /// </remarks>
        ///
        object IEnumerator.Current
        {
            get
            {
                // Make sure this object has been locked before use.
                if (0 == this.m_collection.m_iLockCount)
                {
                    throw new InvalidOperationException("ThumbnailItemCollectionEnumerator is not Locked");
                }

                // Make sure the internal index has been initialized or has
                // been incremented to a valid position
                if (-1 == m_iIndex)
                {
                    throw new System.InvalidOperationException("ThumbnailItemCollectionEnumerator index is invalid");
                }

                // Only -1 is checked here; an index past a shrunken collection fails inside the
                // collection lookup.
                return this.m_collection[this.m_iIndex];


            }
        }

        /// <summary>
        /// The return value of the ThumbnailItemCollectionEnumerator.
        /// </summary>
        /// 
        /// <remarks>
        /// <para>
        /// This member function is faster than calling the associated assigned
        /// IEnumerator.Current member function for any application that already uses
        /// ThumbnailItem objects.
        /// </para>
        /// <para>
        /// Unless you specify the <b>Locked</b> property to false, you should call the 
        /// <see cref="Lock">Lock</see> member function prior to accessing this property.
        /// </para>
        /// </remarks>
        /// 
        /// <seealso cref="Lock">Lock</seealso>
        /// 
        public ThumbnailItem Current
        {
            get
            {
                // Make sure this object has been locked before use.
                if (0 == this.m_collection.m_iLockCount)
                {
                    throw new InvalidOperationException("ThumbnailItemCollectionEnumerator is not Locked");
                }

                // Make sure the internal index has been initialized or has
                // been incremented to a valid position
                if (-1 == m_iIndex)
                {
                    throw new System.InvalidOperationException("ThumbnailItemCollectionEnumerator index is invalid");
                }

                return this.m_collection[this.m_iIndex];
            }
        }

        /// <summary>
        /// Advances the internal index to the next position in the collection.
        /// </summary>
        /// 
        /// <returns><b>True</b> if the internal index has been incremented to valid position, 
        /// <b>False</b> otherwise.
        /// </returns>
        /// 
        /// <remarks>
        /// Usually used in conjunction with a <b>WHILE</b> statement.
        /// </remarks>
        ///
        /// 
        public bool MoveNext()
        {
            // Make sure this object has been locked before use.
            if (0 == this.m_collection.m_iLockCount)
            {
                throw new InvalidOperationException("ThumbnailItemCollectionEnumerator is not Locked");
            }

            //Increment the internal index only if there are additional items in the collection
            if (this.m_iIndex < this.m_collection.Count - 1)
            {
                this.m_iIndex = this.m_iIndex + 1;
                return true;
            }

            return false;

        }

        /// <summary>
        /// Resets the internal index to the initial position in the collection.
        /// </summary>
        /// 
        /// <remarks>
        /// <para>
        /// Call this member function to reset the Enumerator to the initial position in 
        /// the collection.
        /// </para>
        /// <para>
        /// This member function is faster than calling the equivalent assigned
        /// IEnumerator member function.
        /// </para>
        /// </remarks>
        ///
        public void Reset()
        {
            // Make sure this object has been locked before use.
            if (0 == this.m_collection.m_iLockCount)
            {
                throw new InvalidOperationException("ThumbnailItemCollectionEnumerator is not Locked");
            }

            // Back to -1, so the next MoveNext yields index 0.
            this.m_iIndex = -1;
        }
        #endregion

        #region Public member functions

        /// <summary>
        /// Prepares the collection for iteration.
        /// </summary>
        /// 
        /// <remarks>
        /// All ThumbnailItem objects within the collection must visited before the 
        /// <see cref="Unlock">Unlock</see> member function is called.
        /// </remarks>
        /// 
        /// <seealso cref="Unlock">Unlock member function</seealso>
        ///
        public void Lock()
        {
            int iReturn = 0;
            // Lock does not check whether it is already locked; calling it twice makes two native
            // lock calls.
            iReturn = WorkerImports.TN_EnumeratorLockItemList(this.m_workerId);
            // Keeps this object alive until the native call returns.
            System.GC.KeepAlive(this);
            if (0 == iReturn)
            {
                throw ErrorHandler.HandleLibraryError("TN_EnumeratorLockItemList failed");
            }
            // The flag is set only after success, so a failed lock leaves the enumerator unusable.
            // The collection counts each enumerator that holds the lock once.
            if (false == this.m_bLocked)
            {
                this.m_collection.m_iLockCount++;
            }
            this.m_bLocked = true;
            // Each Lock starts a new pass from before the first item.
            this.m_iIndex = -1;
        }


         /// <summary>
        /// Unlocks the collection once the enumeration is complete.
        /// </summary>
        /// 
        /// <remarks>
        /// This member function should always be called after enumeration.
        /// </remarks>
        /// 
        /// <seealso cref="Lock">Lock member function</seealso>
        ///
        public void Unlock()
        {
            // An Unlock without a matching Lock is refused before any native call.
            if (false == this.m_bLocked)
            {
                throw new InvalidOperationException("ThumbnailItemCollectionEnumerator is not Locked");
            }
            int iReturn = 0;
            iReturn = WorkerImports.TN_EnumeratorUnlockItemList(this.m_workerId);
            System.GC.KeepAlive(this);
            if (0 == iReturn)
            {
                throw ErrorHandler.HandleLibraryError("TN_EnumeratorUnlockItemList failed");
            }
            // If the native unlock fails, the exception leaves the flag set.
            this.m_bLocked = false;
            this.m_collection.m_iLockCount--;
        }

        #endregion
    }
}
