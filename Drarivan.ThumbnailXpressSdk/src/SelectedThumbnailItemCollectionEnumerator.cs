using System;
using System.Collections;


namespace Drarivan.ThumbnailXpressSdk
{
	/// <summary>
	/// The enumerator for the SelectedThumbnailItemCollection class.
	/// </summary>
	/// 
	public class SelectedThumbnailItemCollectionEnumerator : IEnumerator
	{
		/// <summary>
		/// The enumerator reads items by index from the collection, so each Current call queries
		/// the native engine rather than a local list. It can be used while any enumerator of the
		/// collection holds the lock.
		/// </summary>
		private SelectedThumbnailItemCollection m_collection;
		/// <summary>
		/// Set only after the native lock call succeeds and cleared only after the native unlock
		/// succeeds, so it mirrors the engine's lock state.
		/// </summary>
		private bool m_bLocked;
		private IntPtr	m_workerId = IntPtr.Zero;
		/// <summary>
		/// -1 means "before the first item"; Current throws while the index is here, so MoveNext
		/// must be called first.
		/// </summary>
		private int m_iIndex = -1;

		#region Internal and Private member functions

		/// <summary>
		/// Constructor for the SelectedThumbnailItemCollectionEnumerator class.
		/// </summary>
		/// 
		/// <param name="collection">The SelectedThumbnailItemCollection to be associated with the SelectedThumbnailItemCollectionEnumerator.
		/// </param>
		/// 
		/// <param name="workerId">The internal Thumbnail Engine worker ID for this enumerator.
		/// </param>
		/// 
		internal SelectedThumbnailItemCollectionEnumerator(SelectedThumbnailItemCollection collection, System.IntPtr workerId)
		{
			// The collection makes a new enumerator for every GetEnumerator call, so each has its
			// own index; the collection counts the ones that hold the lock.
			this.m_collection = collection;
			this.m_workerId = workerId;
		}

		#endregion

		#region IEnumerator Members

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
					throw new System.InvalidOperationException("SelectedThumbnailItemCollectionEnumerator is not Locked");
				}

				// Make sure the internal index has been initialized or has
				// been incremented to a valid position
				if (-1 == m_iIndex)
				{
					throw new System.InvalidOperationException("SelectedThumbnailItemCollectionEnumerator index is invalid");
				}

				// The index is checked only against -1 here; if the selection shrank after
				// MoveNext, the native lookup is what fails.
				return this.m_collection[this.m_iIndex];
			}
		}

		/// <summary>
		/// The return value of the SelectedThumbnailItemCollectionEnumerator.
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
					throw new System.InvalidOperationException("SelectedThumbnailItemCollectionEnumerator is not Locked");
				}
				
				// Make sure the internal index has been initialized or has
				// been incremented to a valid position
				if (-1 == m_iIndex)
				{
					throw new System.InvalidOperationException("SelectedThumbnailItemCollectionEnumerator index is invalid");
				}
				
				// Same path as the untyped Current, but returns the item without boxing it as
				// object.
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
				throw new System.InvalidOperationException("SelectedThumbnailItemCollectionEnumerator is not Locked");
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
				throw new System.InvalidOperationException("SelectedThumbnailItemCollectionEnumerator is not Locked");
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
			// Lock may be called again while already locked; the flag is simply set again after
			// the native call.
			iReturn = WorkerImports.TN_EnumeratorLockSelectedItemList(this.m_workerId);
			// Keeps this object reachable until the native call returns, so a finalizer cannot run
			// while the engine is still using the worker ID.
			System.GC.KeepAlive(this);
			if (0 == iReturn)
			{
				throw ErrorHandler.HandleLibraryError("TN_EnumeratorLockSelectedItemList failed");
			}
			// The flag is set only after success, so a failed native lock leaves the enumerator
			// unlocked and unusable.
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
			// Unlocking without a prior Lock throws before the engine is called, so the native
			// lock and unlock calls stay paired.
			if (false == this.m_bLocked)
			{
				throw new System.InvalidOperationException("SelectedThumbnailItemCollectionEnumerator is not Locked");
			}
			int iReturn = 0;
			iReturn = WorkerImports.TN_EnumeratorUnlockSelectedItemList(this.m_workerId);
			System.GC.KeepAlive(this);
			if (0 == iReturn)
			{
				throw ErrorHandler.HandleLibraryError("TN_EnumeratorUnlockSelectedItemList failed");
			}
			// If the native unlock fails, the exception leaves the flag true and Add, Insert,
			// Remove and Clear stay blocked.
			this.m_bLocked = false;
			this.m_collection.m_iLockCount--;
		}

		#endregion
	}
}
