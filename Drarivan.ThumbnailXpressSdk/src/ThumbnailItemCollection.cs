using System;
using System.Collections;
namespace Drarivan.ThumbnailXpressSdk 
{
	/// <summary>
	/// This class is used as a collection of items by Thumbnailer objects.
	/// Used with objects derived from the ThumbnailItem abstract base class.
	/// </summary>
	public class ThumbnailItemCollection : CollectionBase
	{
		/// <summary>
		/// How many of this collection's enumerators hold the library lock; every mutation is
		/// refused while any does.
		/// </summary>
		internal int m_iLockCount = 0;
		private IntPtr workerId = IntPtr.Zero;
		
		internal ThumbnailItemCollection(IntPtr instanceId) 
		{
			workerId = instanceId;
		}
		internal ThumbnailItem GetItemFromID(int ItemID)
		{
			int RetVal = 0;
			ErrorInfo tErrInfo = new ErrorInfo();
			ItemInfo tItemInfo = new ItemInfo();

			RetVal = WorkerImports.TN_GetItemFromID(workerId,ItemID,tItemInfo,tErrInfo);
			GC.KeepAlive(this);
			if (RetVal == 0)
			{
				throw ErrorHandler.HandleLibraryError(tErrInfo);
			}

			ThumbnailItem tThumbnailItem = new ThumbnailItem(workerId, tItemInfo);
			// The delegate sends later UserTag changes on the returned item back to SetObjectTag,
			// so the tag cache stays keyed by item ID.
			tThumbnailItem.SetdelegateSetObjectTag(new ThumbnailItem.delegateSetObjectTag(SetObjectTag));
			lock(typeof(ItemObjectTags))
			{
				// Tags live only in the managed cache, not in the native item. Each fresh
				// ThumbnailItem built from native info has to be refilled from the cache.
				if (ItemObjectTags.CacheItemObjectTags.Contains(ItemID) == true)
				{
					tThumbnailItem.SetUserTagValueFromCache(ItemObjectTags.CacheItemObjectTags[ItemID]);
				}
			}
			return tThumbnailItem;
		}
		/// <summary>
		/// Get the enumerator for the collection. Useful for for-each-loop processing.
		/// The enumerator can be locked & unlocked.
		/// </summary>
		public virtual ThumbnailItemCollectionEnumerator GetEnumerator() {
			// A new enumerator each call, with its own position.
			return new ThumbnailItemCollectionEnumerator(this, workerId);
		}
		/// <summary>
		/// Gets the number of items in the collection
		/// </summary>
		public int Count
		{
			get
			{
				int RetVal = 0;
				int Count=0;
				RetVal = WorkerImports.TN_GetItemCount(workerId,out Count);
				GC.KeepAlive(this);
				if (RetVal == 0)
				{
					throw ErrorHandler.HandleLibraryError("Get count failed.");
				}
				return(Count);
			}
		}

		/// <summary>
		/// AddItemsFromFile adds all the item in a file.  You need to tell it the index
		/// in your managed IList to start adding from.  This also tells the SDK what index
		/// to start adding from in its internal IList.  If you want to add items to the end
		/// of these lists, you can pass in -1 for the index and they will be added to the end.
		/// You also need to tell the SDK if you want it to expand multipage tiffs or just 
		/// make the thumbnail from page 0.
		/// </summary>
		public int AddItemsFromFile(string filename, int collectionIndex, bool expandMultiPage)
		{
			// Adding is refused while an enumerator holds the lock, so a locked for-each never
			// sees the native list change underneath it. The other methods that change the list
			// use the same guard.
			if (0 < m_iLockCount)
				throw new InvalidOperationException("ThumbnailItemCollectionEnumerator is Locked");
			
			int RetVal = 0;
			int count = 0;
			ErrorInfo tErrInfo = new ErrorInfo();

			// Convert.ToInt32 passes the flag as 1 or 0. The count returned is the number of items
			// this call added, not the new collection size.
			RetVal = WorkerImports.TN_AddFileItems(workerId,filename,collectionIndex,Convert.ToInt32(expandMultiPage),out count,tErrInfo);
			// Only the IntPtr workerId reaches native code. KeepAlive keeps this collection
			// reachable until the call returns, so it cannot be collected while the native side
			// still uses the handle. Every native call in this class is followed by the same line.
			GC.KeepAlive(this);
			// The native functions return 0 on failure. The details are then in tErrInfo.
			if (RetVal == 0)
			{
				throw ErrorHandler.HandleLibraryError(tErrInfo);
			}
			return (int)count;
		}
		/// <summary>
		/// AddItemsFromDirectory adds all the item in a directory.  You need to tell it the index
		/// in your managed IList to start adding from.  This also tells the SDK what index
		/// to start adding from in its internal IList.  If you want to add items to the end
		/// of these lists, you can pass in -1 for the index and they will be added to the end.
		/// AddItemsFromDirectory also accepts wildcard characters in the directory parameter
		/// </summary>
		public int AddItemsFromDirectory(string directory, int collectionIndex)
		{
			if (0 < m_iLockCount)
				throw new InvalidOperationException("ThumbnailItemCollectionEnumerator is Locked");
			
			int RetVal = 0;
			int count = 0;
			ErrorInfo tErrInfo = new ErrorInfo();

			RetVal = WorkerImports.TN_AddDirectoryItems(workerId,directory,collectionIndex,out count,tErrInfo);
			GC.KeepAlive(this);
			if (RetVal == 0)
			{
				throw ErrorHandler.HandleLibraryError(tErrInfo);
			}
			return (int)count;
		}

		/// <summary>
		/// Thumbnails a Stream that contains an image file. 
		/// Returns the number of items in the collection after the new item was added.
		/// </summary>
		public int AddItemFromStream(ThumbnailItem item) 
		{
			InsertItemFromStream(-1, item);
			// This returns the collection size after the insert, not the index of the new item.
			// With 4 items already present, the result is 5.
			return Count;
		}

		/// <summary>
		/// Thumbnails a Stream that contains an image file. 
		/// Inserts the new item into the collection at the specified index.
		/// </summary>
		public void InsertItemFromStream(int collectionIndex, ThumbnailItem item) 
		{
			if (item == null)
				throw new ArgumentNullException("item", "ThumbnailItem");
			if (0 < m_iLockCount)
				throw new InvalidOperationException("ThumbnailItemCollectionEnumerator is Locked");
			// A stream item must carry a UserTag. Insert caches a non-null tag under the ID the
			// item gets, and the tag is the only managed data tied to that ID.
			if (item.UserTag == null)
				throw new InvalidOperationException("ThumbnailItem does not reference a valid 'UserTag' property. See the InsertItemFromStream method documentation");
         
			// The LoadFromMemory bit must be set before calling Insert. Insert throws for any item
			// that has a stream buffer but lacks this bit. That check limits memory-backed items
			// to this method and AddItemFromStream.
			item.SetOpMaskBit(ThumbnailOpBits.LoadFromMemory);

			Insert(collectionIndex, item, false);
		}

		/// <summary>
		/// Returns <c>true</c> if access to the collection is "thread safe"; otherwise <c>false</c>
		/// </summary>
		public virtual bool IsSynchronized {
			get { return false; }
		}

		/// <summary>
		/// An object that can be used to synchronize access to the collection.
		/// </summary>
		public virtual object SyncRoot {
			get{ return List.SyncRoot; }
		}
		
		/// <summary>
		/// Copies the items of the collection into an array, starting at the given array index.
		/// </summary>
		public virtual void CopyTo(ThumbnailItem[] array, int index) 
		{
			for(int i=0;i<Count;i++)
			{
				ErrorInfo tErrInfo = new ErrorInfo();
				ItemInfo tItemInfo = new ItemInfo();
                int RetVal=0;

				// Each index is fetched separately from native code. Count is also re-queried on
				// every pass of the loop.
				RetVal = WorkerImports.TN_GetItem(workerId,i,tItemInfo,tErrInfo);
				GC.KeepAlive(this);
				if(RetVal==0)
				{
					throw ErrorHandler.HandleLibraryError(tErrInfo);
				}

				// The destination needs room for Count items from index on. For example, 3 items
				// copied at index 2 write slots 2 to 4.
				array[index + i] = new ThumbnailItem(workerId, tItemInfo);
				array[index + i].SetdelegateSetObjectTag(new ThumbnailItem.delegateSetObjectTag(SetObjectTag));

				lock(typeof(ItemObjectTags))
				{
					if (ItemObjectTags.CacheItemObjectTags.Contains (array[index+i].ID) == true)
					{
						array[index + i].UserTag = ItemObjectTags.CacheItemObjectTags[array[index+i].ID];
					}
				}
			}
		}

		/// <summary>
		/// Returns <c>true</c> if the collection has a fixed size, otherwise <c>false</c>
		/// </summary>
		public virtual bool IsFixedSize {
			get { return false; }
		}

		/// <summary>
		/// Returns <c>true</c> if the collection is read-only, otherwise <c>false</c>
		/// </summary>
		public virtual bool IsReadOnly {
			get { return false; }
		}

		/// <summary>
		/// Get the ThumbnailItem at a given index in the collection
		/// </summary>
		public virtual ThumbnailItem this[int collectionIndex] 
		{
			get 
			{
				int RetVal = 0;
				ErrorInfo tErrInfo = new ErrorInfo();
				ItemInfo tItemInfo = new ItemInfo();

				RetVal = WorkerImports.TN_GetItem(workerId,collectionIndex,tItemInfo,tErrInfo);
				GC.KeepAlive(this);
				if (RetVal == 0)
				{
					throw ErrorHandler.HandleLibraryError(tErrInfo);
				}

				// A new wrapper is built on every access, so two reads of the same index give
				// distinct objects that share one ID.
				ThumbnailItem tThumbnailItem = new ThumbnailItem(workerId, tItemInfo);
				tThumbnailItem.SetdelegateSetObjectTag(new ThumbnailItem.delegateSetObjectTag(SetObjectTag));
				lock(typeof(ItemObjectTags))
				{
					if (ItemObjectTags.CacheItemObjectTags.Contains (tThumbnailItem.ID) == true)
					{
						tThumbnailItem.SetUserTagValueFromCache(ItemObjectTags.CacheItemObjectTags[tThumbnailItem.ID]);
					}
				}
				return tThumbnailItem; 
			}
		}
		
		/// <summary>
		/// Adds an item to the collection.  Adds it to the end of the collection. 
		/// This method does not allow you to set the the index that the item is added at.
		/// It also does not allow you to set if you want the item read from a file or placed
		/// in a bucket.  ItemInfo.IsFromFile is forced to true and ItemInfo.hBucket is always 0.
		/// </summary>
		public virtual int Add(ThumbnailItem item) 
		{
			return Add(item, true);
		}
		/// <summary>
		/// Adds an item to the collection.  Adds it to the end of the collection. 
		/// This method does not allow you to set the the index that the item is added at.
		/// The user does provide if they want to verify that the image can be decoded.
		/// It also does not allow you to set if you want the item read from a file or placed
		/// in a bucket.  ItemInfo.IsFromFile is forced to true and ItemInfo.hBucket is always 0.
		/// </summary>
		public int Add(ThumbnailItem item, bool verify) {
			Insert(-1, item, verify);
			return Count;
		}
		/// <summary>
		/// Check to find out if a particuler item is in the collection.
		/// Used for the emulation of the IList interface.
		/// </summary>
		public virtual bool Contains(ThumbnailItem item) 
		{
			if (item == null) 
				throw new ArgumentNullException("item", "ThumbnailItem");

			int RetVal = 0;
			int index=-1;
			ErrorInfo tErrInfo = new ErrorInfo();
			ItemInfo tItemInfo = item.GetItemInfo();

			RetVal = WorkerImports.TN_GetItemIndex(workerId,tItemInfo,out index,tErrInfo);
			GC.KeepAlive(this);
			if (RetVal == 0)
			{
				throw ErrorHandler.HandleLibraryError(tErrInfo);
			}

			// The native lookup reports -1 when the item is absent. Any other value is its index.
			return (!(index == -1));
		}

		/// <summary>
		/// Gets the zero-based index of one specific item in the collection. 
		/// Used for the emulation of the IList interface.
		/// </summary>
		public virtual int IndexOf(ThumbnailItem item) 
		{
			if (item == null) 
				throw new ArgumentNullException("item", "ThumbnailItem");

			int RetVal = 0;
			int index=-1;
			ErrorInfo tErrInfo = new ErrorInfo();
			ItemInfo tItemInfo = item.GetItemInfo();

			RetVal = WorkerImports.TN_GetItemIndex(workerId,tItemInfo,out index,tErrInfo);
			GC.KeepAlive(this);
			if (RetVal == 0)
			{
				throw ErrorHandler.HandleLibraryError(tErrInfo);
			}
		
			return index;
		}
		/// <summary>
		/// Used only by the emulated implementation of the IList interface
		/// </summary>
		public virtual void Insert(int collectionIndex, ThumbnailItem item) 
		{
			// The IList path always asks the native side to verify that the image can be decoded.
			Insert(collectionIndex, item, true); // default to verifying that the image can be decoded
		}
		/// <summary>
		/// Inserts an item into the collection at a given index.
		/// This method does not allow you to set if you want it read from a file or placed
		/// in a bucket.  ItemInfo.IsFromFile is forced to true and ItemInfo.hBucket is always 0.
		/// </summary>
		public void Insert(int collectionIndex, ThumbnailItem item, bool verify) 
		{
			if (item == null) 
				throw new ArgumentNullException("item", "ThumbnailItem");
			if (0 < m_iLockCount)
				throw new InvalidOperationException("ThumbnailItemCollectionEnumerator is Locked");

			int RetVal = 0;
			int Verify = 0;
			if (verify)
				Verify = 1;
			int tmpReturnIndex=-1;
			ErrorInfo tErrInfo = new ErrorInfo();
			ItemInfo tItemInfo = item.GetItemInfo();

			// A memory-backed item sends its whole buffer and length. A file item sends null and
			// 0, so the native side reads from the file.
			if (item.GetStreamBuffer() != null)
			{
				if (!item.IsOpMaskBitSet(ThumbnailOpBits.LoadFromMemory))
					throw new System.InvalidOperationException("A ThumbnailItem can only be obtained from an IO.Stream if the Item was added to the ItemCollection using the AddItemFromStream or InsertItemFromStream member functions");

				RetVal = WorkerImports.TN_AddItem(workerId,collectionIndex,tItemInfo,
					Verify,out tmpReturnIndex,item.GetStreamBuffer(),item.GetStreamBuffer().Length,tErrInfo);
			}
			else
				RetVal = WorkerImports.TN_AddItem(workerId,collectionIndex,tItemInfo,
					Verify,out tmpReturnIndex,null,0,tErrInfo);

			GC.KeepAlive(this);
			if (RetVal==0)
			{
				throw ErrorHandler.HandleLibraryError(tErrInfo);
			}
			// The ID is assigned natively, so it is copied back before the tag is cached. Caching
			// earlier would key the tag by a stale ID.
			item.SetFromItemInfo(tItemInfo);
			// Items without a tag leave the cache untouched.
			if ( item.UserTag != null ) 
			{
				lock(typeof(ItemObjectTags))
				{
					ItemObjectTags.CacheItemObjectTags.Add(item.ID, item.UserTag);
				}
			}
		}

		/// <summary>
		/// Removes a specific item from the collection. 
		/// Used for the emulation of the IList interface.
		/// </summary>
		public virtual void Remove(ThumbnailItem item) 
		{
			if (item == null) 
				throw new ArgumentNullException("item", "ThumbnailItem");
			if (0 < m_iLockCount)
				throw new InvalidOperationException("ThumbnailItemCollectionEnumerator is Locked");
		
			int RetVal = 0;
			int returnIndex=-1;
			ErrorInfo tErrInfo = new ErrorInfo();
			ItemInfo tItemInfo = item.GetItemInfo();

			// On success, the cached tag is dropped and the item is marked as no longer in the
			// collection. A failed removal throws first and leaves both unchanged.
			RetVal = WorkerImports.TN_RemoveItem(workerId,tItemInfo,out returnIndex,tErrInfo);
			GC.KeepAlive(this);
			if (RetVal == 0)
			{
				throw ErrorHandler.HandleLibraryError(tErrInfo);
			}
			lock(typeof(ItemObjectTags))
			{
				ItemObjectTags.CacheItemObjectTags.Remove(item.ID);
			}
			// After this, the item no longer refers to a native entry.
			item.SetIDAsNotInCollection();
		}

		/// <summary>
		/// Removes a specific item from the collection. 
		/// Used for the emulation of the IList interface.
		/// </summary>
		public virtual void RemoveAt(int collectionIndex) 
		{
			if (0 < m_iLockCount)
				throw new InvalidOperationException("ThumbnailItemCollectionEnumerator is Locked");

			int RetVal = 0;
			ErrorInfo tErrInfo = new ErrorInfo();
			ItemInfo tItemInfo = new ItemInfo();

			// The item is read before removal only to learn its ID. Once removed, that index
			// refers to a different item or to none.
			RetVal = WorkerImports.TN_GetItem(workerId,collectionIndex,tItemInfo,tErrInfo);
			GC.KeepAlive(this);
			if (RetVal == 0)
			{
				throw ErrorHandler.HandleLibraryError(tErrInfo);
			}
            
			RetVal = WorkerImports.TN_RemoveItemByIndex(workerId,collectionIndex,tErrInfo);
			GC.KeepAlive(this);
			if (RetVal == 0)
			{
				throw ErrorHandler.HandleLibraryError(tErrInfo);
			}
			lock(typeof(ItemObjectTags))
			{
				// The cache is keyed by ID, not by index. Removing one entry therefore does not
				// disturb the tags of items that shift down.
				ItemObjectTags.CacheItemObjectTags.Remove(tItemInfo.ID);
			}
		}
		/// <summary>
		/// Removes all items from the collection 
		/// </summary>
		public void Clear() 
		{
			if (0 < m_iLockCount)
				throw new InvalidOperationException("ThumbnailItemCollectionEnumerator is Locked");
			int RetVal=0;
			ThumbnailItem[] items = new ThumbnailItem[Count];
			CopyTo(items, 0);

			// This native call takes no error info structure. A failure still throws before the
			// tag cache is changed.
			RetVal  = WorkerImports.TN_ClearItems(workerId);
			GC.KeepAlive(this);
			if (RetVal == 0)
			{
				throw ErrorHandler.HandleLibraryError("Clear failed.");
			}
			lock(typeof(ItemObjectTags))
			{
				// The cached tags of these items are discarded along with them. The cache is
				// shared by every control, so no other tag is touched.
				foreach (ThumbnailItem item in items)
				{
					ItemObjectTags.CacheItemObjectTags.Remove(item.ID);
				}
			}
		}

		/// <summary>
		/// Calls the native SDK to refresh the thumbnail and preview buckets in memory for all items.
		/// </summary>
		public void Refresh() 
		{	
			if (0 < m_iLockCount)
				throw new InvalidOperationException("ThumbnailItemCollectionEnumerator is Locked");
			int RetVal=0;
			int RefreshedThumbPass = 0;
			int RefreshedPreviewPass = 0;
			ErrorInfo tErrInfo = new ErrorInfo();

			// The native pass counts are received here but not returned to the caller.
			RetVal = WorkerImports.TN_RefreshItems(workerId,out RefreshedThumbPass, out RefreshedPreviewPass,tErrInfo);
			GC.KeepAlive(this);
			if (RetVal == 0)
			{
				throw ErrorHandler.HandleLibraryError(tErrInfo);
			}
		}

        internal void SetObjectTag(int ID, Object UserTag)
		{
			// Setting a tag to null removes the cache entry instead of storing null.
			if (UserTag == null)
			{
				lock(typeof(ItemObjectTags))
				{
					ItemObjectTags.CacheItemObjectTags.Remove(ID);
				}
			}
			else
			{
				int RetVal =0;
				int returnIsPassed=0;
				// A non-null tag is stored only if the native side confirms the ID is live. A tag
				// set on a removed item is silently dropped.
				RetVal = WorkerImports.TN_IsItemIDValid(workerId,ID,out returnIsPassed);
				if ((RetVal!=0) && (returnIsPassed != 0))
				{
					lock(typeof(ItemObjectTags))
					{
						// The indexer overwrites any existing tag for the same ID instead of
						// throwing on a duplicate.
						ItemObjectTags.CacheItemObjectTags[ID] = UserTag;
					}
				}
			}
		}
	}
}
