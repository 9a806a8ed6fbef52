using System;
using System.Collections;


namespace Drarivan.ThumbnailXpressSdk
{
    /// <summary>
    /// A class containing a collection of ThumbnailItem objects that 
    /// returns any selected thumbnails.
    /// </summary>
    /// 
    /// <remarks>
    /// A ThumbnailItem is considered selected if the '<b>selected</b>' 
    /// property of the ThumbnailItem is set to <b>true</b>. The SelectedThumbnailItemCollection 
    /// class is used to return a collection of thumbnails that have been marked as selected 
    /// via the '<b>selected</b>' property of the ThumbnailItem contained within 
    /// the ThumbnailCollection object.
    /// </remarks>
    /// 
    public class SelectedThumbnailItemCollection : CollectionBase
    {
        /// <summary>
        /// How many of this collection's enumerators hold the engine lock; the mutating methods
        /// check it before changing the selection.
        /// </summary>
        internal int m_iLockCount = 0;

        /// <summary>
        /// The native engine owns the real selection list; this class holds no items itself and the
        /// inherited list stays empty.
        /// </summary>
        private IntPtr workerId = IntPtr.Zero;

        #region Internal and Private member functions

        /// <summary>
        /// Constructor for the SelectedThumbnailItemCollection class.
        /// </summary>
        internal SelectedThumbnailItemCollection(System.IntPtr instanceId)
        {
            workerId = instanceId;
        }

        #endregion

        #region Public member functions

        /// <summary>
        /// Gets an enumerator to iterate over the elements in this collection.
        /// </summary>
        /// 
        /// <returns>An enumerator to iterate over the elements in this collection.
        /// </returns>
        /// 
        /// <remarks>
        /// <para>
        /// This member function is present to provide compatability with the System.Collections.IEnumerable
        /// interface, which allows the usage of the <b>foreach</b> keyword in C#.
        /// </para>
        /// <para>
        /// Applications already using the typed accessors generally
        /// realize better performance with the enumerator returned from this member function. The enumerator
        /// returned from this member function does require locking before and unlocking after
        /// as with the typed version.
        /// </para>
        /// </remarks>
        /// 
        public virtual SelectedThumbnailItemCollectionEnumerator GetEnumerator()
        {
            // A new enumerator each call, so nested enumerations keep their own index. A caller
            // must Lock an enumerator before foreach and Unlock it afterwards.
            return new SelectedThumbnailItemCollectionEnumerator(this, workerId);
        }

        #endregion

        #region Implementation of IEnumerator

        /// <summary>
        /// The number of <see cref="ThumbnailItem">ThumbnailItems</see> contained in the current collection.
        /// </summary>
        /// 
        /// <remarks>
        /// This member function calls the appropriate TN_GetSelectedItemCount function of the native 
        /// Thumbnail Engine.
        /// </remarks>
        /// 
        /// <seealso cref="ThumbnailItem">ThumbnailItem Class</seealso>
        ///
        public new int Count
        {
            get
            {
                // Hides CollectionBase.Count, whose inner list is always empty here, and asks the
                // engine instead.
                int iReturn = 0;
                int iCount = 0;

                iReturn = WorkerImports.TN_GetSelectedItemCount(
                                                   this.workerId,
                                                   out iCount
                                                   );
                // Prevents collection while the native call still uses workerId.
                System.GC.KeepAlive(this);

                if (0 == iReturn)
                {
                    throw ErrorHandler.HandleLibraryError("Get count failed.");
                }

                return iCount;
            }
        }

        /// <summary>
        /// <b>True</b> if the collection can be synchronized, <b>false</b> otherwise. 
        /// </summary>
        /// 
        public virtual bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Used to retrieve the SyncRoot for this object. The SyncRoot object
        /// is used internally to lock this collection in a thread-safe manner.
        /// </summary>
        ///
        public virtual object SyncRoot
        {
            get
            {
                // Returns the inherited empty list's SyncRoot; locking on it does not stop the
                // engine's selection list from changing.
                return this.List.SyncRoot;
            }
        }

        /// <summary>
        /// Copies the entire SelectedThumbnailItemCollection to a one-dimensional array, 
        /// starting at the specified index of the target array.
        /// </summary>
        /// 
        /// <param name="array">
        /// The one-dimensional array to copy the contents of the current SelectedThumbnailItemCollection.
        /// </param>
        /// 
        /// <param name="index">
        /// The zero-based index of the current SelectedThumbnailItemCollection where copying begins.
        /// </param>
        /// 
        /// <remarks>
        /// Care should be taken to allocate enough space in the array to contain the 
        /// <et>ThumbnailItem</et> objects with overwriting any existing elements.
        /// </remarks>
        /// 
        /// <seealso cref="ThumbnailItem">ThumbnailItem class</seealso>
        ///
        public virtual void CopyTo(ThumbnailItem[] array, int index)
        {
            // Loop over all selected ThumbnailItems (using TN_GetSelectedItemCount to
            // determine how many ThumbnailItems there are in the collection).
            // Convert the ItemInfo object to a ThumbnailItem object
            // and add to the collection.
            for (int i = 0; i < this.Count; i++)
            {
                // A fresh ErrorInfo and ItemInfo per item, so a failure reports only that item's
                // error.
                ErrorInfo errorInfo = new ErrorInfo();
                ItemInfo itemInfo = new ItemInfo();

                int iReturn = 0;
                iReturn = WorkerImports.TN_GetSelectedItem(this.workerId,
                                              i,
                                              itemInfo,
                                              errorInfo
                                              );
                System.GC.KeepAlive(this);

                if (0 == iReturn)
                {
                    throw ErrorHandler.HandleLibraryError(errorInfo);
                }

                // No bounds check is made: the array must have room for index + Count elements, or
                // the assignment throws IndexOutOfRangeException.
                array[index + i] = new ThumbnailItem(this.workerId, itemInfo);
                // Wiring the delegate lets a later UserTag assignment on the copied item update
                // the shared tag cache.
                array[index + i].SetdelegateSetObjectTag(new ThumbnailItem.delegateSetObjectTag(this.SetObjectTag));
                // The cache is a shared static, so every read and write of it locks on the same
                // type object.
                lock (typeof(ItemObjectTags))
                {
                    if (ItemObjectTags.CacheItemObjectTags.Contains(array[index + i].ID))
                    {
                        // This goes through the UserTag setter and so calls back into SetObjectTag
                        // and writes the same tag into the cache again. The indexer uses
                        // SetUserTagValueFromCache, which does not.
                        array[index + i].UserTag = ItemObjectTags.CacheItemObjectTags[array[index + i].ID];
                    }
                }
            }
        }
        
        /// <summary>
        /// <b>True</b> if the collection has a fixed size, <b>false</b> otherwise.
        /// </summary>
        /// 
        /// <remarks>
        /// <para>This property always returns false.</para>
        /// </remarks>
        /// 
        public virtual bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// <b>True</b> if the collection is read-only, <b>false</b> otherwise.
        /// </summary>
        /// 
        /// <remarks>
        /// This property always returns false.
        /// </remarks>
        ///
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// The thumbnail item at the specified index in the selected 
        /// ThumbnailItem collection.
        /// </summary>
        /// 
        /// <param name="collectionIndex">
        /// The index of the ThumbnailItem to be retrieved.
        /// </param>
        /// 
        /// <returns>
        /// The ThumbnailItem at the specified collectionIndex position in the SelectedThumbnailItemCollection.
        /// </returns>
        /// 
        /// <remarks>
        /// Use this member function to get a specific ThumbnailItem using it's index in the SelectedThumbnailItemCollection
        /// object.
        /// </remarks>
        /// 
        /// <seealso cref="ThumbnailItem">ThumbnailItem class</seealso>
        ///
        public virtual ThumbnailItem this[int collectionIndex]
        {
            get
            {
                int iReturn = 0;
                ErrorInfo errorInfo = new ErrorInfo();
                ItemInfo itemInfo = new ItemInfo();

                // The native engine checks the index; an out-of-range index surfaces as a library
                // error, not ArgumentOutOfRangeException.
                iReturn = WorkerImports.TN_GetSelectedItem(this.workerId,
                                              collectionIndex,
                                              itemInfo,
                                              errorInfo
                                              );
                System.GC.KeepAlive(this);

                if (0 == iReturn)
                {
                    throw ErrorHandler.HandleLibraryError(errorInfo);
                }

                // Create a ThumbnailItem object from the ItemInfo object
                ThumbnailItem ThumbnailItem = new ThumbnailItem(this.workerId, itemInfo);

                // Hook up the SetObjectTag delegate so that the ThumbnailItem can
                // use it to cache it's UserTag
                ThumbnailItem.SetdelegateSetObjectTag(new ThumbnailItem.delegateSetObjectTag(this.SetObjectTag));

                lock (typeof(ItemObjectTags))
                {
                    if (ItemObjectTags.CacheItemObjectTags.Contains(ThumbnailItem.ID))
                    {
                        // Restores the tag without going through the UserTag setter, which would
                        // write the same value back into the cache.
                        ThumbnailItem.SetUserTagValueFromCache(ItemObjectTags.CacheItemObjectTags[ThumbnailItem.ID]);
                    }
                }

                return ThumbnailItem;
            }
        }

        /// <summary>
        /// Adds a ThumbnailItem object to the end of the selected 
        /// ThumbnailItem collection.
        /// </summary>
        /// 
        /// <param name="item">
        /// The ThumbnailItem to be added to the selected ThumbnailItemCollection.
        /// </param>
        /// 
        /// <returns>
        /// The number of items in the SelectedThumbnailItemCollection object.
        /// </returns>
        /// 
        /// <remarks>
        /// This member function calls the TN_AddSelectedItem function in the Thumbnail Engine.
        /// </remarks>
        /// 
        /// <seealso cref="Insert">Insert member function</seealso>
        ///
        public virtual int Add(ThumbnailItem item)
        {
            if (null == item)
            {
                throw new System.ArgumentNullException("item", "ThumbnailItem");
            }
            // Changes to the selection are refused while an enumerator holds the lock, so an
            // index walk cannot see the list change under it.
            if (0 < m_iLockCount)
            {
                throw new System.InvalidOperationException("SelectedThumbnailItemCollectionEnumerator is Locked");
            }
            int iReturn = 0;
            int iItemIndex = -1;
            ErrorInfo errorInfo = new ErrorInfo();
            ItemInfo itemInfo = item.GetItemInfo();

            // An index of -1 asks the engine to append; Insert passes a real position through the
            // same call.
            iReturn = WorkerImports.TN_AddSelectedItem(this.workerId,
                                          -1,
                                          itemInfo,
                                          out iItemIndex,
                                          errorInfo
                                          );
            System.GC.KeepAlive(this);

            if (0 == iReturn)
            {
                throw ErrorHandler.HandleLibraryError(errorInfo);
            }

            // Returns the new count, not the index of the added item as IList.Add does; iItemIndex
            // is discarded.
            return this.Count;
        }

        /// <summary>
        /// Tests whether the ThumbnailItem object exists within the selected ThumbnailItemCollection. 
        /// </summary>
        /// 
        /// <param name="item">
        /// The ThumbnailItem object to be located in the collection.
        /// </param>
        /// 
        /// <returns>
        /// <b>True</b> if the ThumbnailItem resides in the collection, <b>false</b> otherwise.
        /// </returns>
        /// 
        /// <remarks>
        /// This member function calls the TN_GetSelectedItemIndex function in the Thumbnail Engine API
        /// and returns <b>True</b> if the returned value is not equal to <b>-1</b>.
        /// </remarks>
        ///
        public virtual bool Contains(ThumbnailItem item)
        {
            if (null == item)
            {
                throw new System.ArgumentNullException("item", "ThumbnailItem");
            }

            int iReturn = 0;
            // Starts at the not-in-collection value; the engine overwrites it through the out
            // parameter.
            int iItemIndex = ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_INDEX;
            ErrorInfo errorInfo = new ErrorInfo();
            ItemInfo itemInfo = item.GetItemInfo();

            iReturn = WorkerImports.TN_GetSelectedItemIndex(this.workerId,
                                               itemInfo,
                                               out iItemIndex,
                                               errorInfo
                                               );
            System.GC.KeepAlive(this);

            if (0 == iReturn)
            {
                throw ErrorHandler.HandleLibraryError(errorInfo);
            }

            // Membership is decided only by whether the engine returned a real index.
            return (iItemIndex != ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_INDEX);
        }


        /// <summary>
        /// Determines the index of a specific item in the selected ThumbnailItemCollection.
        /// </summary>
        /// 
        /// <param name="item">
        /// The ThumbnailItem object to locate in the SelectedThumbnailItemCollection.
        /// </param>
        /// 
        /// <returns>
        /// The index of the ThumbnailItem in the collection if the ThumbnailItem exists
        /// in the collection, <b>-1</b> otherwise.
        /// </returns>
        /// 
        /// <remarks>
        /// This member function calls the TN_GetSelectedItemIndex function in the Thumbnail Engine API.
        /// </remarks>
        /// 
        /// <seealso cref="ThumbnailItem">ThumbnailItem class</seealso>
        ///
        public virtual int IndexOf(ThumbnailItem item)
        {
            if (null == item)
            {
                throw new System.ArgumentNullException("item", "ThumbnailItem");
            }

            int iReturn = 0;
            int iItemIndex = ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_INDEX;
            ErrorInfo errorInfo = new ErrorInfo();
            ItemInfo itemInfo = item.GetItemInfo();

            iReturn = WorkerImports.TN_GetSelectedItemIndex(this.workerId,
                                               itemInfo,
                                               out iItemIndex,
                                               errorInfo
                                               );
            System.GC.KeepAlive(this);

            if (0 == iReturn)
            {
                throw ErrorHandler.HandleLibraryError(errorInfo);
            }

            // -1 means not selected, matching THUMBNAILITEM_NOT_IN_COLLECTION_INDEX.
            return iItemIndex;
        }

        /// <summary>
        /// Inserts a ThumbnailItem object into the selected ThumbnailItemCollection
        /// at the supplied index.
        /// </summary>
        /// 
        /// <param name="collectionIndex">
        /// The index at which to insert the thumbnail item object.
        /// </param>
        /// 
        /// <param name="item">
        /// The ThumbnailItem object to be inserted into the collection.
        /// </param>
        /// 
        /// <remarks>
        /// This member function calls the TN_AddSelectedItem function of the native 
        /// Thumbnail Engine API.
        /// </remarks>
        /// 
        /// <seealso cref="Add">Add member function</seealso>
        ///
        public virtual void Insert(int collectionIndex, ThumbnailItem item)
        {
            if (null == item)
            {
                throw new System.ArgumentNullException("item", "ThumbnailItem");
            }
            if (0 < m_iLockCount)
            {
                throw new System.InvalidOperationException("SelectedThumbnailItemCollectionEnumerator is Locked");
            }

            int iReturn = 0;
            int iItemIndex = ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_INDEX;
            ErrorInfo errorInfo = new ErrorInfo();
            ItemInfo itemInfo = item.GetItemInfo();

            // Same native call as Add, but with the caller's position instead of the -1 append
            // marker.
            iReturn = WorkerImports.TN_AddSelectedItem(this.workerId,
                                          collectionIndex,
                                          itemInfo,
                                          out iItemIndex,
                                          errorInfo
                                          );
            System.GC.KeepAlive(this);

            if (0 == iReturn)
            {
                throw ErrorHandler.HandleLibraryError(errorInfo);
            }

        }


        /// <summary>
        /// Removes a ThumbnailItem object from the selected ThumbnailItemCollection.
        /// </summary>
        /// 
        /// <param name="item">
        /// The ThumbnailItem object to be removed from the selected ThumbnailItemCollection.
        /// </param>
        /// 
        /// <remarks>
        /// This member function calls the TN_RemoveSelectedItemByUniqueID function in the Thumbnail
        /// Engine API.
        /// </remarks>
        /// 
        public virtual void Remove(ThumbnailItem item)
        {
            if (null == item)
            {
                throw new System.ArgumentNullException("item", "ThumbnailItem");
            }
            if (0 < m_iLockCount)
            {
                throw new System.InvalidOperationException("SelectedThumbnailItemCollectionEnumerator is Locked");
            }

            int iReturn = 0;
            int iItemIndex = ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_INDEX;
            ErrorInfo errorInfo = new ErrorInfo();
            ItemInfo itemInfo = item.GetItemInfo();

            // Removal is by the engine's unique item ID, not by comparing ItemInfo, so a copy of
            // an item removes the original selection entry.
            iReturn = WorkerImports.TN_RemoveSelectedItemByUniqueID(this.workerId,
                                                       item.ID,
                                                       out iItemIndex,
                                                       errorInfo
                                                       );
            System.GC.KeepAlive(this);

            if (0 == iReturn)
            {
                throw ErrorHandler.HandleLibraryError(errorInfo);
            }

        }


        /// <summary>
        /// Removes a ThumbnailItem object from a specific position in the selected 
        /// ThumbnailItemCollection.
        /// </summary>
        /// 
        /// <param name="collectionIndex">
        /// The index of the ThumbnailItem to be removed.
        /// </param>
        /// 
        /// <remarks>
        /// This member function calls the TN_RemoveSelectedItemByIndex function of the Thumbnail Engine
        /// API.
        /// </remarks>
        ///
        public virtual void RemoveAt(int collectionIndex)
        {
            if (0 < m_iLockCount)
            {
                throw new System.InvalidOperationException("SelectedThumbnailItemCollectionEnumerator is Locked");
            }

            int iReturn = 0;
            ErrorInfo errorInfo = new ErrorInfo();

            // Removes by position; the engine rejects an out-of-range index, which surfaces as a
            // library error.
            iReturn = WorkerImports.TN_RemoveSelectedItemByIndex(this.workerId,
                                                collectionIndex,
                                                errorInfo
                                                );
            System.GC.KeepAlive(this);
            if (0 == iReturn)
            {
                throw ErrorHandler.HandleLibraryError(errorInfo);
            }

        }


        /// <summary>
        /// Removes all ThumbnailItem objects contained within this ThumbnailItemCollection.
        /// </summary>
        /// 
        /// <remarks>
        /// This member function calls the TN_ClearSelectedItems function in the Thumbnail Engine API.
        /// </remarks>
        /// 
        public new void Clear()
        {
            if (0 < m_iLockCount)
            {
                throw new System.InvalidOperationException("SelectedThumbnailItemCollectionEnumerator is Locked");
            }

            int iReturn = 0;

            // This native call takes no ErrorInfo, so a failure is reported by message.
            iReturn = WorkerImports.TN_ClearSelectedItems(this.workerId);
            System.GC.KeepAlive(this);

            if (0 == iReturn)
            {
                throw ErrorHandler.HandleLibraryError("Clear failed.");
            }
        }

        #endregion

        #region Internal and Private member functions
        
        /// <summary>
        /// Obsolete member function.
        /// </summary>
        /// 
        internal void SelectionChange()
        {
        }
        
        /// <summary>
        /// Store the UserTag member function.
        /// </summary>
        /// 
        internal void SetObjectTag(int ID, object UserTag)
        {
            // If the UserTag is null then remove the item's cache
            if (null == UserTag)
            {
                lock (typeof(ItemObjectTags))
                {
                    ItemObjectTags.CacheItemObjectTags.Remove(ID);
                }
            }
            else
            {
                int iReturn = 0;
                int iIsValidThumbnailID = 0;

                // A tag is cached only for IDs the engine still recognizes, so tags for stale or
                // removed items are silently dropped.
                iReturn = WorkerImports.TN_IsItemIDValid(this.workerId,
                                            ID,
                                            out iIsValidThumbnailID
                                            );

                // Both the call and the validity flag must be non-zero; if the native call fails,
                // the tag is not cached.
                if (0 != iReturn && 0 != iIsValidThumbnailID)
                {
                    lock (typeof(ItemObjectTags))
                    {
                        ItemObjectTags.CacheItemObjectTags[ID] = UserTag;
                    }
                }
            }
        }
        #endregion
    }
}
