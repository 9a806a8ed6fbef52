using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Drarivan.ThumbnailXpressSdk
{
	/// <summary>
	/// <FILTERSUMMARY>The FilterCollectionEnumerator class is used to control the iteration of the <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollection.htm">FilterCollection</A>,
	/// which is returned by the <A HREF="Drarivan_ThumbnailXpressSdk_ThumbnailXpress_GetFilterCollection.htm">ThumbnailXpress.GetFilterCollection()</A> method.</FILTERSUMMARY>
	/// </summary>
	public class FilterCollectionEnumerator : IEnumerator
	{
		/// <summary>
		/// The collection that Current and MoveNext index into. Every GetEnumerator call on it
		/// makes a new enumerator, which can be used while any enumerator holds the lock, as in a
		/// foreach between Lock and Unlock.
		/// </summary>
		private FilterCollection m_collection;
		/// <summary>
		/// Tracked here as well as in the library, and counted in the collection, so that
		/// FilterCollection's mutators can refuse changes while an enumeration is locked.
		/// </summary>
		private bool m_bLocked = false;
		private IntPtr m_workerId = IntPtr.Zero;
		/// <summary>
		/// -1 means "before the first item". Current throws at -1, so MoveNext must be called after
		/// Lock or Reset.
		/// </summary>
		private int m_iIndex = -1;		

		/// <summary>
		/// Create a new FilterCollectionEnumerator instance.
		/// </summary>
		internal FilterCollectionEnumerator(FilterCollection collection, IntPtr workerId)
		{
			m_collection = collection;
			m_workerId = workerId;
		}


		/// <summary>
		/// <see cref="System.Collections.IEnumerator.Current"/>
		/// </summary>
		object IEnumerator.Current
		{
			get
			{
				if (0 == m_collection.m_iLockCount)
				{
					throw new InvalidOperationException("FilterCollectionEnumerator is not Locked");
				}

				if ((-1) == m_iIndex)
				{
					throw new InvalidOperationException("FilterCollectionEnumerator index is invalid");
				}

				// Each access builds a new Filter from the library's item at this index. Two reads
				// of Current return different objects with the same state.
				return m_collection[m_iIndex];
			}
		}


		/// <summary>
		/// The Filter item indicated by the enumeration index.
		/// </summary>
		/// <remarks>This property will return a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> Item from the collection enumeration. In order 
		/// to use this property you must first call <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_Lock.htm">Lock</A>, then, 
		/// <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_MoveNext.htm">MoveNext</A> to iterate through the collection, 
		/// <b>AND</b> use <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_Unlock.htm">Unlock</A> before any changes can be made to 
		/// the collection.</remarks>
		/// <value>The <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> at the specified index.</value>
		public Filter Current
		{
			get
			{
				if (0 == m_collection.m_iLockCount)
				{
					throw new InvalidOperationException("FilterCollectionEnumerator is not Locked");
				}

				if ((-1) == m_iIndex)
				{
					throw new InvalidOperationException("FilterCollectionEnumerator index is invalid");
				}

				return m_collection[m_iIndex];
			}
		}


		/// <summary>
		/// Move the iterator to the next item in the Filter collection.
		/// </summary>
		/// <remarks>The <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_MoveNext.htm">MoveNext</A> method will advance the index by one for 
		/// iteration of the <see cref="Filter"/> collection. In order 
		/// to use this method you must first call <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_Lock.htm">Lock</A>, then 
		/// <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_MoveNext.htm">MoveNext</A> 
		/// to iterate through the collection, <b>AND</b> use <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_Unlock.htm">
		/// Unlock</A> before any changes can be made to the collection.</remarks>
		/// <returns>A value indicating whether or not there are any more filter items in the Filter collection.</returns>
		public bool MoveNext()
		{
			if (0 == m_collection.m_iLockCount)
			{
				throw new InvalidOperationException("FilterCollectionEnumerator is not Locked");
			}
			// Count is read from the library on every step. Because the list is locked, it should
			// not change during the loop. On an empty collection this returns false straight away.
			if (m_iIndex < (m_collection.Count - 1))
			{
				m_iIndex++;
				return true;
			}

			return false;
		}


		/// <summary>
		/// Move the iterator back to before the first item in the filter collection.
		/// </summary>
		/// <remarks>The <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_Reset.htm">Reset</A>  method will set the index back 
		/// to the top of the Filter collection. In order to use this method you must first call 
		/// <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_Lock.htm">Lock</A> before invoking 
		/// <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_Reset.htm">Reset</A>, and call 
		/// <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_Unlock.htm">Unlock</A> after.</remarks>
		public void Reset()
		{
			if (0 == m_collection.m_iLockCount)
			{
				throw new InvalidOperationException("FilterCollectionEnumerator is not Locked");
			}
			// Reset only moves the index. It leaves the lock in place.
			m_iIndex = -1;
		}		


		/// <summary>
		/// Locks the enumerator preventing the underlying library from changing during enumeration.
		/// </summary>
		/// <remarks>The <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_Lock.htm">Lock</A> method is used when enumerating through the 
		/// <see cref="FilterCollection"/> using a <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator.htm">FilterCollectionEnumerator</A> class. 
		/// You must call  <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_Unlock.htm">Unlock</A> before any changes can be made to 
		/// the collection once the iteration is complete. There are exceptions for changes made to the  
		/// properties of the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> object that do not affect the collection, such as the 
		/// Enabled property and FilterType.</remarks>
		public void Lock()
		{
			int       retVal = 0;
			
			// The library is locked before the local flag is set, so a failed lock never leaves
			// the enumerator marked as locked.
			retVal = WorkerImports.TN_EnumeratorLockFilterList(m_workerId);
			GC.KeepAlive(this);
			if (0 == retVal)
			{
				throw ErrorHandler.HandleLibraryError("TN_LockFilterList failed");
			}
			// Lock can be called twice without an Unlock in between. The shown code does not count
			// nested locks.
			if (false == m_bLocked)
			{
				m_collection.m_iLockCount++;
			}
			m_bLocked = true;
			// Each Lock starts a new pass from before the first item.
			m_iIndex = -1;
		}
		
		
		/// <summary>
		/// Unlocks the enumerator so that the underlying library can be written to.
		/// </summary>
		/// <remarks>The <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_Unlock.htm">Unlock</A> method is used when enumerating through the 
		/// <see cref="FilterCollection"/> using a <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator.htm">FilterCollectionEnumerator</A> class. 
		/// You must use <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollectionEnumerator_Lock.htm">Lock</A> before any changes can be made to the 
		/// collection once iterating through it. There are exceptions for changes made to the properties of 
		/// the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> object that do not affect the collection, such as the 
		/// Enabled property and FilterType.</remarks>
		public void Unlock()
		{
			// Calling Unlock without a Lock throws here, before the library is called.
			if (false == m_bLocked)
			{
				throw new InvalidOperationException("FilterCollectionEnumerator is not Locked");
			}
			int       retVal = 0;
			
			retVal = WorkerImports.TN_EnumeratorUnlockFilterList(m_workerId);
			GC.KeepAlive(this);
			if (0 == retVal)
			{
				throw ErrorHandler.HandleLibraryError("TN_UnlockFilterList failed");
			}
			// The flag is cleared only after the library unlock succeeds. If the unlock throws,
			// mutators stay blocked.
			m_bLocked = false;
			m_collection.m_iLockCount--;
		}		
	}
}
