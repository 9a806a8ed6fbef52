using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Drarivan.ThumbnailXpressSdk
{	
	/// <summary>
	/// <FILTERSUMMARY>FilterCollection is a collection of Filter objects. The default 
	/// collection of Filter objects can be accessed by calling the <A HREF="Drarivan_ThumbnailXpressSdk_ThumbnailXpress_GetFilterCollection.htm">
	/// ThumbnailXpress.GetFilterCollection()</A> method, which retrieves the filter collection associated with the current instance of the ThumbnailXpress class. 
	/// Once you get a reference to the FilterCollection object belonging to a class instance, you're ready to apply filters during an enumeration.</FILTERSUMMARY>
	/// </summary>
	public class FilterCollection : CollectionBase
	{
		/// <summary>
		/// Native instance handle. The filters themselves live in the library, and the
		/// CollectionBase list is not used to store them.
		/// </summary>
		private IntPtr workerId = IntPtr.Zero;
		/// <summary>
		/// How many of this collection's enumerators hold the library lock. Adding, inserting,
		/// removing or clearing is refused while any does.
		/// </summary>
		internal int m_iLockCount = 0;
		
		/// <summary>
		/// Creates a new FilterCollection-class object.
		/// </summary>
		internal FilterCollection ( IntPtr instanceId )
		{
			workerId = instanceId;
		}


		/// <summary>
		/// Returns the enumerator for the filter collection.
		/// </summary>
		/// <remarks>The <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollection_GetEnumerator.htm">GetEnumerator</A> method returns   
		/// a <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator.htm">FilterCollectionEnumerator</A> object,  
		/// which will be set up to iterate through the collection. </remarks>
		/// <returns>The <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator.htm">FilterCollectionEnumerator</A>.</returns>
		public virtual FilterCollectionEnumerator GetEnumerator()
		{
			// Each call gets an enumerator of its own, so nested or repeated enumerations keep
			// their own positions.
			return new FilterCollectionEnumerator(this, workerId);
		}


		/// <summary>
		/// The number of Filter objects in a Filter collection, when you iterate through all the hierarchies of
		/// directories that have been designated to include a filter.
		/// </summary>
		/// <remarks><A HREF="Drarivan_ThumbnailXpressSdk_FilterCollection_Count.htm">Count</A> returns the number of Filters in a 
		/// <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollection.htm">FilterCollection</A> for a given ThumbnailXpress class instance.</remarks>
		/// <value>The <see cref="int"/> specifying the number of filter items in the collection.</value>
		public int Count
		{ 
			get 
			{
				int       retVal = 0;
				int       Value = 0;

				// Every read goes to the library. A loop that uses Count as its bound makes one
				// native call per check.
				retVal = WorkerImports.TN_GetFilterCount(workerId, out Value);
				GC.KeepAlive(this);
				if (0 == retVal)
				{
					throw ErrorHandler.HandleLibraryError("Get filter count failed.");
					
				}
				return Value;
			}
		}


		/// <summary>
		/// Specifies whether the collection is synchronized.
		/// </summary>
		/// <value>Always returns false.</value>
		public virtual bool IsSynchronized
		{
			get
			{
				// Not Thread Safe
				return false;
			}
		}


		/// <summary>
		/// Gets an object that can be used to synchronize access to the collection.
		/// </summary>
		public virtual object SyncRoot
		{
			get
			{
				// Returns the SyncRoot of CollectionBase's inner list, which is not tied to the
				// library's own lock.
				return List.SyncRoot;
			}
		}


		/// <summary>
		/// Copies the filter collection to the specified array.
		/// </summary>
		/// <remarks>The <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollection_CopyTo.htm">CopyTo</A> method copies 
		/// all the <see cref="Filter"/> objects in a 
		/// <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollection.htm">FilterCollection</A> to the specified array.</remarks>
		/// <param name="array">The <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter[]</A> array.</param>
		/// <param name="index">The array's index.</param>
		public virtual void CopyTo(Filter[] array, int index)
		{
			//retrieve each item down and add to array
			for (int i = 0; i < Count; ++i)
			{				
				ErrorInfo errInfo = new ErrorInfo();
				FilterItemInfo FilterCollectionItem = new FilterItemInfo();
				int retVal = 0;
	
				retVal = WorkerImports.TN_GetFilterItem(workerId, i, FilterCollectionItem, errInfo);
				GC.KeepAlive(this);

				if (0 == retVal)
				{
					throw ErrorHandler.HandleLibraryError(errInfo);						
				}
				
				// Each copied Filter is a new wrapper around a snapshot of the library's item at
				// that position.
				array[index + i] = new Filter(workerId, FilterCollectionItem, this);
			}
			
		}


		/// <summary>
		/// Specifies whether the collection is fixed in size.
		/// </summary>
		/// <remarks>Always false</remarks>
		public virtual bool IsFixedSize
		{
			get
			{
				//CollectionBase
				return false;
			}
		}


		/// <summary>
		/// Specifies whether collection can be changed by the user.
		/// </summary>
		/// <remarks>Always return false.</remarks>
		public virtual bool IsReadOnly
		{
			get
			{
				//CollectionBase
				return false;
			}
		}


		/// <summary>
		/// Indexer for the filter collection.
		/// </summary>
		public virtual Filter this[int collectionIndex] 
		{ 
			get 
			{
				int       retVal;
				ErrorInfo errInfo = new ErrorInfo();
				FilterItemInfo FilterCollectionItem = new FilterItemInfo();
								
				// An out-of-range index is not checked here. The library's failure becomes a
				// library exception, not an ArgumentOutOfRangeException.
				retVal = WorkerImports.TN_GetFilterItem(workerId, collectionIndex, FilterCollectionItem, errInfo);
				GC.KeepAlive(this);

				if (0 == retVal)
				{
					throw ErrorHandler.HandleLibraryError(errInfo);			
				}			

				return new Filter(workerId, FilterCollectionItem, this);
			}
		}


		/// <summary>
		/// Adds a filter to the filter collection.
		/// </summary>
		/// <remarks>The <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollection_Add.htm">Add</A> method lets you add 
		/// a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> to an existing Filter collection. You specify the item in the Filter 
		/// that should be added to the collection.
		/// <para>If using this method, you must be sure to set the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter's</A> FilterName 
		/// property to something besides an empty <A HREF="System.String.htm">String</A> or the collection will not contain it properly.</para></remarks>
		/// <param name="item">The <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> being added to the list.</param>
		/// <returns>An <see cref="int"/> value specifying the number of filters in the collection after the filter was added.</returns>
		public virtual int Add(Filter item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item", "Filter");
			}
			
			// Adding, inserting, removing or clearing is refused while an enumerator holds the
			// library lock.
			if (0 < m_iLockCount)
			{
				throw new InvalidOperationException("FilterCollectionEnumerator is Locked");
			}

			int retVal = 0;
			int index = Filter.FILTER_NOT_IN_COLLECTION_INDEX;
			ErrorInfo errInfo = new ErrorInfo();
			// Sends a copy of the item's state. The added entry is independent of the Filter
			// object passed in.
			FilterItemInfo filterItemInfo = item.GetFilterItemInfo();

			// Passing the not-found index, -1, as the position presumably appends. The index the
			// library returns is ignored.
			retVal = WorkerImports.TN_AddFilterItem(workerId, Filter.FILTER_NOT_IN_COLLECTION_INDEX, filterItemInfo, out index, errInfo);
			GC.KeepAlive(this);
			
			if (0 == retVal)
			{
				throw ErrorHandler.HandleLibraryError(errInfo);
			}
			
			// Returns the new Count, not the index of the new item, unlike IList.Add.
			return Count;
		}


		/// <summary>
		/// Determines if the filter collection contains the specified filter.
		/// </summary>
		/// <param name="item">The Filter for which you want to compare existing filter items in the collection.</param>
		/// <returns>Whether the filter collection already contains the specified filter.</returns>
		public virtual bool Contains(Filter item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item", "Filter");
			}

			int retVal = 0;
			int index = Filter.FILTER_NOT_IN_COLLECTION_INDEX;
			FilterItemInfo filterItemInfo = item.GetFilterItemInfo();
					
			// Matches by the filter's whole state through the library, not by object reference.
			// Any Filter with equal state counts as contained.
			retVal = WorkerImports.TN_FindFilterItemIndex(workerId, filterItemInfo, out index);
			GC.KeepAlive(this);
			
			if (0 == retVal)
			{
				throw ErrorHandler.HandleLibraryError("FindFilterItemIndex failed.");
			}
			
			// Only -1 means absent. Any other value, including other negative values, is treated
			// as present.
			return (Filter.FILTER_NOT_IN_COLLECTION_INDEX == index) ? false : true;
		}


		/// <summary>
		/// <see cref="System.Collections.IList.IndexOf"/>
		/// </summary>
		public virtual int IndexOf(Filter item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item", "Filter");
			}
			int retVal = 0;
			int index = Filter.FILTER_NOT_IN_COLLECTION_INDEX;
			FilterItemInfo filterItemInfo = item.GetFilterItemInfo();
					
			retVal = WorkerImports.TN_FindFilterItemIndex(workerId, filterItemInfo, out index);
			GC.KeepAlive(this);
			
			if (0 == retVal)
			{
				throw ErrorHandler.HandleLibraryError("FindFilterItemIndex failed.");
			}
			// Returns -1 when the filter is absent.
			return index;	
		}


		/// <summary>
		/// <see cref="System.Collections.IList.Insert"/> 
		/// </summary>
		public virtual void Insert(int collectionIndex, Filter item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item", "Filter");
			}

			if (0 < m_iLockCount)
			{
				throw new InvalidOperationException("FilterCollectionEnumerator is Locked");
			}

			int retVal = 0;
			int index = Filter.FILTER_NOT_IN_COLLECTION_INDEX;
			ErrorInfo errInfo = new ErrorInfo();
			FilterItemInfo filterItemInfo = item.GetFilterItemInfo();
			
			// Same call as Add, but with the caller's position.
			retVal = WorkerImports.TN_AddFilterItem(workerId, collectionIndex, filterItemInfo, out index, errInfo);
			GC.KeepAlive(this);
			
			if (0 == retVal)
			{
				throw ErrorHandler.HandleLibraryError(errInfo);
			}		
		}


		/// <summary>
		/// Removes the specified filter from the Filter collection.
		/// </summary>
		/// <remarks>In case a filter is removed from the Filter collection, we alert the
		/// library so it knows the item is no longer a part of the collection. The next item in
		/// the collection moves up by one.</remarks>
		/// <param name="item">The <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> to remove.</param>
		public virtual void Remove(Filter item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item", "Filter");
			}

			if (0 < m_iLockCount)
			{
				throw new InvalidOperationException("FilterCollectionEnumerator is Locked");
			}

			int retVal = 0;
			ErrorInfo errInfo = new ErrorInfo();
			FilterItemInfo filterItemInfo = item.GetFilterItemInfo();
					
			// Removes by matching state. A Filter whose cached state no longer matches the
			// library's entry may not be found.
			retVal = WorkerImports.TN_RemoveFilterItem(workerId, filterItemInfo, errInfo);
			GC.KeepAlive(this);
			
			if (0 == retVal)
			{
				throw ErrorHandler.HandleLibraryError(errInfo);
			}		
		}


		/// <summary>
		/// Removes the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> at the specified filter collection index.
		/// </summary>
		/// <remarks>The <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollection_RemoveAt.htm">RemoveAt</A> method allows 
		/// you to remove a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> from the Filter collection. 
		/// You must specify the item in the filter collection that should be removed.</remarks>
		/// <param name="collectionIndex">The index of the filter in the collection.</param>
		public virtual void RemoveAt(int collectionIndex)
		{
			if (0 < m_iLockCount)
			{
				throw new InvalidOperationException("FilterCollectionEnumerator is Locked");
			}

			int retVal = 0;
			ErrorInfo errInfo = new ErrorInfo();
			
			retVal = WorkerImports.TN_RemoveFilterItemByIndex(workerId, collectionIndex, errInfo);
			GC.KeepAlive(this);
			
			if (0 == retVal)
			{
				throw ErrorHandler.HandleLibraryError(errInfo);
			}			
		}


		/// <summary>
		/// Clears the filter collection.
		/// </summary>
		/// <remarks>Even if you have never added any filters to the filter collection, you may need 
		/// to use the <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollection_Clear.htm">Clear</A> method to clear the collection. In some cases, 
		/// the Filter collection may need to be cleared to ensure that all of the files in a directory are found.
		/// </remarks>
		public void Clear ()
		{
			if (0 < m_iLockCount)
			{
				throw new InvalidOperationException("FilterCollectionEnumerator is Locked");
			}

			int retVal = 0;
					
			// This call takes no ErrorInfo, so a failure is reported by message.
			retVal = WorkerImports.TN_ClearFilters(workerId);
			GC.KeepAlive(this);
			
			if (0 == retVal)
			{
				throw ErrorHandler.HandleLibraryError("Clear filters failed.");
			}			
		}
	}
}
