using System;
using System.Text;
using System.Drawing;
using System.IO;

namespace Drarivan.ThumbnailXpressSdk
{
	/// <summary>
	/// A ThumbnailItem object corresponds to a single file in a file system directory.
	/// It defines an image being handled by the ThumbnailXpress Engine.
    /// It specifies regions of the image, a source image for adjustment operations, 
    /// and information about rendering the image into a thumbnail.
	/// </summary>
	public class ThumbnailItem
	{
		/// <summary>
		/// Set by the owning collection so the item can write its UserTag into the shared tag
		/// cache.
		/// </summary>
		internal delegate void delegateSetObjectTag(int ID, object UserTag);

        /// <summary>
        /// Returned by index lookups for items that are not in the collection.
        /// </summary>
        internal const int THUMBNAILITEM_NOT_IN_COLLECTION_INDEX = -1;
        /// <summary>
        /// An ID of 0 marks an item not attached to the engine. Members then work on the local
        /// ItemInfo copy instead of calling native code.
        /// </summary>
        internal const int THUMBNAILITEM_NOT_IN_COLLECTION_ID = 0;

		object tag = null;
		/// <summary>
		/// Holds stream data only until it is handed to the engine; it is cleared after a
		/// successful transfer.
		/// </summary>
		private byte[] m_StreamBuffer;
		internal ThumbnailItem.delegateSetObjectTag m_SetObjectTag = null;

		private IntPtr	 workerId = IntPtr.Zero;

		// ItemInfo object.
		private ItemInfo item = new ItemInfo();

		#region Internal and Private Member functions
		/// <summary>
		/// Internal constructor for the ThumbnailItem class.
		/// </summary>
		/// 
		/// <param name="instanceId">The instance ID for the Thumbnail Engine.</param>
		/// <param name="itemInfo">The internal ItemInfo object.</param>
		/// 
		internal ThumbnailItem(System.IntPtr instanceId, ItemInfo itemInfo)
		{
			// Copies the values in, so later changes to the caller's ItemInfo do not affect this
			// item.
			item.SetFromItemInfo(itemInfo);
			workerId = instanceId;
		}

		/// <summary>
		/// The internal unique ID of a ThumbnailItem object.
		/// </summary>
		/// 
		/// <remarks>
		/// This ID corresponds to the unique ID created by the Thumbnail Engine
		/// at the time of the item's creation.
		/// </remarks>
		/// 
		internal int ID
		{
			get
			{
                return this.item.ID;
			}
		}

        /// <summary>
        /// Allows internal clean-up of the relationship between this object
        /// and the ThumbnailCollection object that may have created it.
        /// </summary>
        /// 
        /// <remarks>
        /// The item's ID is set to the stated constant value instead of 0 because
        /// a non-zero value is used to determine object validity. We don't want to
        /// confuse the two.
        /// </remarks>
        /// 
        internal void SetIDAsNotInCollection()
        {
            // After this, every property treats the item as detached and stops calling the engine.
            this.item.ID = ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_ID;
        }

		/// <summary>
		/// A function to set the members of the internal object 
		/// from an existing ItemInfo object.
		/// </summary>
		/// 
		/// <param name="ItemInfo">
		/// The ItemInfo object to be copied to the current ThumbnailItem.
		/// </param>
		/// 
		/// <remarks>
		/// Use this member when the values of an ItemInfo object have been determined.
		/// </remarks>
		/// 
		internal void SetFromItemInfo(ItemInfo ItemInfo)
		{
			item.SetFromItemInfo(ItemInfo);
		}

		/// <summary>
		/// A function to retrieve an ItemInfo object from this object.
		/// </summary>
		/// 
		/// <returns>
		/// This member function returns a copy of the ItemInfo object used
		/// internally.
		/// </returns>
		/// 
		/// <remarks>
		/// Use this member when you need an ItemInfo object to pass to a 
		/// member function of the Thumbnail Engine API.
		/// </remarks>
		/// 
		internal ItemInfo GetItemInfo()
		{
			// Returns a copy so that native calls that fill in an ItemInfo cannot change this
			// item's cached state.
			return new ItemInfo(item);
		}

		/// <summary>
		/// Sets the item's cached <b>OpMask</b> bits.
		/// </summary>
		/// 
		/// <param name="SetBit">
		/// A constant corresponding to a specific bit in the queue (<b>OpMask</b>).
		/// </param>
		/// 
		/// <remarks>
		/// See TN_ITEM_OP_MASK for more information.
		/// </remarks>
		///
		internal void SetOpMaskBit(ThumbnailOpBits SetBit)
		{
			// OR only adds the bit; other queued bits are kept.
			item.OpMask = item.OpMask | (int)SetBit;
		}

		/// <summary>
		/// Clears the item's cached <b>OpMask</b> bits.
		/// </summary>
		/// 
		/// <param name="ClearBit">
		/// A constant corresponding to a specific bit in the queue (<b>OpMask</b>).
		/// </param>
		/// 
		/// <remarks>
		/// See TN_ITEM_OP_MASK for more information.
		/// </remarks>
		///
		internal void ClearOpMaskBit(ThumbnailOpBits ClearBit)
		{
			// AND with the inverted bit clears only that bit; all others stay.
			item.OpMask = item.OpMask & ~((int)ClearBit);
		}

		/// <summary>
		/// Queries to see if an <b>OpMask</b> bit is set.
		/// </summary>
		/// 
		/// <param name="SetBit">
		/// A constant corresponding to a specific bit in the queue (<b>OpMask</b>).
		/// </param>
		/// 
		/// <returns>Whether or not a queued opperation has been set.</returns>
		/// 
		/// <remarks>
		/// See TN_ITEM_OP_MASK for more information.
		/// </remarks>
		///
		internal bool IsOpMaskBitSet(ThumbnailOpBits SetBit)
		{
			int isBitSet = item.OpMask & ((int)SetBit);
			if (0 != isBitSet)
			{
				return true; 
			}
			return false;
		}

		/// <summary>
		/// Gets the item's cached Stream buffer.
		/// </summary>
		/// 
		/// <returns>The object's stream buffer.</returns>
		/// 
		internal byte[] GetStreamBuffer()
		{
			return m_StreamBuffer;
		}

		/// <summary>
		/// Sets the SetObjectTag delegate from the collection. Used
		/// when an object created from a collection needs to be told how
		/// to save its UserTag (cache it internally). 
		/// </summary>
		/// 
		/// <param name="SetObjectTag">The delegate method to set the SetObjectTag from the collection.</param>
		/// 
		internal void SetdelegateSetObjectTag(ThumbnailItem.delegateSetObjectTag SetObjectTag)
		{
			m_SetObjectTag = SetObjectTag;
		}


		#endregion

		#region Public member functions

		/// <summary>
		/// A string representation the ThumbnailItem
		/// </summary>
		/// 
		/// <returns>
		/// A string value containing the filename and current page number.
		/// </returns>
		public override string ToString()
		{
			return "ThumbnailItem["+item.Filename+":"+item.PageNum+"]";
		}

		/// <summary>
		/// Sets the source image for a <see cref="ThumbnailItem">ThumbnailItem</see> 
		/// from an IO.Stream.
		/// </summary>
		/// 
		/// <param name="stream">An IO.Stream object containing an image in a format known
		/// to ThumbnailXpress.</param>
		/// 
		/// <exception cref="System.ArgumentNullException">The <b>stream</b> parameter is null.</exception>
		/// 
		/// <remarks>
		/// This property may only be set if the ThumbnailItem was added to a
		/// collection using the ThumbnailControl <see cref="ThumbnailControl.AddFileFromStream">AddFileFromStream</see> 
		/// or <see cref="ThumbnailControl.InsertFileFromStream">InsertFileFromStream</see> 
		/// member functions.
		/// </remarks>
		/// 
		/// <seealso cref="ThumbnailControl.AddFileFromStream" />
		/// <seealso cref="ThumbnailControl.InsertFileFromStream" />
		///
        public void FromStream(System.IO.Stream stream)
        {
            if (null == stream)
            {
                throw new System.ArgumentNullException("stream");
            }
            // An attached item accepts stream data only if it was added for memory loading.
            // Detached items, with ID 0, may always buffer data.
            if (ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_ID != item.ID &&
                    !this.IsOpMaskBitSet(ThumbnailOpBits.LoadFromMemory))
            {
                // This item can only be set has been added to a collection via ThumbnailCollection::AddItemFromStream
                throw new System.InvalidOperationException("A ThumbnailItem can only be obtained from an IO.Stream if the Item was added" +
                        " to the ItemCollection using the AddItemFromStream or InsertItemFromStream member functions");
            }

            // OK, Create our own internal buffer to store the stream
            int iBytesRead = 0;
            int iOffset = 0;
            // The number of bytes still free in the current buffer, not a fixed read size.
            int iBlockSize = 64000;

            // The buffer grows by 64000 bytes at a time; it is trimmed to the exact length after
            // reading.
            this.m_StreamBuffer = new byte[64000]; // Set the initial buffer to 64K

            // Read data from the stream until there's no more
            while ((iBytesRead = stream.Read(this.m_StreamBuffer, iOffset, iBlockSize)) != 0)
            {
                // Determine if we're done getting the streamed data.
                if (iBytesRead != iBlockSize)
                {
                    // A short read shrinks the space left, so the next Read fills the rest of the
                    // block. For example, 40000 bytes read leaves 24000 to fill.
                    iBlockSize -= iBytesRead;
                }
                else
                {
                    // Bump the buffer 64K at a time
                    iBlockSize = 64000;
                    // A full block means more data may follow; the buffer grows by another 64000
                    // bytes and the next read starts at the new end.
                    this.m_StreamBuffer = (byte[])this.Redim(this.m_StreamBuffer,
                        this.m_StreamBuffer.Length + iBlockSize);
                }

                iOffset += iBytesRead;
            }

            // Set the buffer to the correct size if the ItemInfo
            // has already been sent down to the low-level Thumbnail Engine
            this.m_StreamBuffer = (byte[])this.Redim(this.m_StreamBuffer, iOffset);
            // For a detached item the trimmed buffer stays here, available through
            // GetStreamBuffer.
            if (ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_ID != item.ID)
            {
				int iReturn;
                ErrorInfo errorInfo = new ErrorInfo();

                iReturn = WorkerImports.TN_SetItemLoadFromMemoryBuffer(
                               this.workerId,
                               item.ID,
                               this.m_StreamBuffer,
                               this.m_StreamBuffer.Length,
                               errorInfo
                               );
                System.GC.KeepAlive(this);
                // Set the internal buffer to null
                this.m_StreamBuffer = null;
                if (0 == iReturn)
                {
                    throw ErrorHandler.HandleLibraryError(errorInfo);
                }

            }
        }

        internal System.Array Redim(System.Array origArray, int desiredSize)
        {
            Type t = origArray.GetType().GetElementType();
            // A new array of the same element type, which lets the helper resize any array type.
            System.Array newArray = System.Array.CreateInstance(t, desiredSize);
            // Copies only min(old, new) elements, so shrinking truncates and growing leaves the
            // new tail zeroed.
            System.Array.Copy(origArray, 0, newArray, 0, System.Math.Min((int)origArray.Length, desiredSize));
            return newArray;
        }

        /// <summary>
        /// Dispose of MS Windows resources contained within a thumbnail engine
        /// <see cref="ThumbnailItem">ThumbnailItem</see> object.
        /// </summary>
        /// 
        /// <param name="hbitmap">An HBITMAP.</param>
        ///
        public void DisposeHbitmap(IntPtr hbitmap)
        {
            // No return value is checked, so a failed release goes unreported.
            WorkerImports.TN_DisposeOfHBitmap(this.workerId, hbitmap);
        }

		/// <summary>
		/// The MS Windows DIB for the thumbnail item.
		/// </summary>
		/// 
		/// <remarks>
		/// This property returns a Windows DIB object, which is presented as a pointer.
		/// It is the responsibility of the programmer to free the DIB via the
		/// <see cref="ThumbnailItem.DisposeHbitmap">DisposeHbitmap</see> member
		/// function.
		/// </remarks>
		/// 
		/// <seealso cref="ThumbnailItem.DisposeHbitmap" />
		///
		public IntPtr Hdib
		{
			get
			{
                // Directory placeholders return IntPtr.Zero without calling the engine; callers
                // must check for zero.
                IntPtr hSourceHDIB = IntPtr.Zero;

				// ParentDirectory or SubDirectory type items do not
				// have rendered image data because they are "place holders"
				// for other files
                if (ThumbnailType.ParentDirectory != this.item.Type && ThumbnailType.SubDirectory != this.item.Type)
				{
					int iReturn;
					ErrorInfo errorInfo = new ErrorInfo();

					// The item itself is passed, so the engine can refresh its cached fields
					// during the call.
					iReturn = WorkerImports.TN_GetItemHDib(
                                 this.workerId,
                                 this.item.ID,
                                 item,
                                 out hSourceHDIB,
                                 errorInfo
                                 );
                    System.GC.KeepAlive(this);

					// Check the return value for success
					if (0 == iReturn)
					{
						throw ErrorHandler.HandleLibraryError(errorInfo);
					}
				}

				return hSourceHDIB;
			}
		}

		/// <summary>
		/// The MS Windows HBITMAP for the thumbnail item.
		/// </summary>
		/// 
		/// <remarks>
		/// This property returns an HBITMAP object, which is presented as a pointer.
		/// It is the responsibility of the programmer to free the DIB via the
		/// <see cref="ThumbnailItem.DisposeHbitmap">DisposeHbitmap</see> member
		/// function.
		/// </remarks>
		/// 
		/// <seealso cref="ThumbnailItem.DisposeHbitmap" />
		///
		public IntPtr Hbitmap
		{
			get
			{
                // Directory placeholders return IntPtr.Zero; Bitmap relies on that to return null.
                IntPtr hSourceHBitmap = IntPtr.Zero;

				// ParentDirectory or SubDirectory type items do not
				// have rendered image data because they are "place holders"
				// for other files
				if (ThumbnailType.ParentDirectory != this.item.Type && ThumbnailType.SubDirectory != this.item.Type)
				{
					int iReturn;
					ErrorInfo errorInfo = new ErrorInfo();
		
					iReturn = WorkerImports.TN_GetItemHBitmap(
                                 this.workerId,
                                 this.item.ID,
                                 item,
                                 out hSourceHBitmap,
                                 errorInfo
                                 );
                    System.GC.KeepAlive(this);

					// Check the return value for success
					if (0 == iReturn)
					{
						throw ErrorHandler.HandleLibraryError(errorInfo);
					}
				}

				return hSourceHBitmap;
			}
		}

		/// <summary>
		/// A <see cref="System.Drawing.Bitmap">Bitmap</see> object that contains the 
		/// rendered image of the current thumbnail.
		/// </summary>
		/// 
		/// <remarks>
        /// This property makes a copy of the thumbnail rendering contained within 
        /// the associated <see cref="ThumbnailItem">ThumbnailItem</see> object.
		/// </remarks>
		public System.Drawing.Bitmap Bitmap
		{
			get
			{
				// Get the native HBITMAP and assign to a .NET Bitmap object.
				Bitmap newBitmap = null;
                IntPtr hBitmap = IntPtr.Zero;

				// Each read of Hbitmap asks the engine for a new handle, so it is fetched once and
				// released below.
				hBitmap = this.Hbitmap;
				if(IntPtr.Zero != hBitmap)
				{
					// FromHbitmap copies the pixels, which is why the native handle can be freed
					// straight after.
					newBitmap = System.Drawing.Bitmap.FromHbitmap(hBitmap);
					// Dispose of the reference to the MS Windows HBITMAP.
					this.DisposeHbitmap(hBitmap);
				}

				return newBitmap;
			}
		}


		/// <summary>
		/// The description of a thumbnail item.
		/// </summary>
		/// 
		/// <remarks>
		/// Thumbnail item descriptions are exposed as <b>Visible</b> or
		/// <b>Invisible</b> depending on how the flags are
		/// set for the ThumbnailItem.
		/// </remarks>
		///
		public string Descriptor
		{
            get
            {
                // The descriptor is fetched from the engine only while the cached text is empty.
                // An empty descriptor is asked for again on every read.
                if (ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_ID != item.ID &&
                        0 == item.Descriptor.Length)
				{
					int iReturn = 0;

                    // Capacity and the length argument must match: the engine is told it may write
                    // 1024 characters.
                    StringBuilder buffer = new StringBuilder(1024);
					ErrorInfo errorInfo = new ErrorInfo();
					
					iReturn = WorkerImports.TN_GetItemDescriptor(
                                  this.workerId,
                                  this.ID,
                                  buffer,
                                  1024,
                                  errorInfo
                                  );
                    System.GC.KeepAlive(this);
                    // Check the return value for success
					if (0 == iReturn)
					{
						throw ErrorHandler.HandleLibraryError(errorInfo);
					}

					// The value is cached, so later changes made inside the engine are not seen
					// until the local text is cleared.
					item.Descriptor = buffer.ToString();
				}

				return item.Descriptor;
			}
			set
			{
                if (ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_ID != item.ID)
				{
					int iReturn;
					ErrorInfo errorInfo = new ErrorInfo();

					iReturn = WorkerImports.TN_SetItemDescriptor(
                                 this.workerId,
                                 item.ID,
                                 value,
                                 errorInfo
                                 );
                    System.GC.KeepAlive(this);
                    // Check the return value for success
					if (0 == iReturn)
					{
						throw ErrorHandler.HandleLibraryError(errorInfo);
					}
				}

				// The local copy is updated only after the engine accepts the value; a failure
				// throws before this line.
				item.Descriptor = value;
			}
		}
        

		/// <summary>
		/// The name of the file being represented by the current thumbnail.
		/// </summary>
		/// 
		/// <remarks>
		/// This property may be readonly if the item was created as the result
		/// of a call to <see cref="ThumbnailControl.SetDirectory">SetDirectory</see>.
		/// </remarks>
		public string Filename
		{
			get
			{
                if (ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_ID != item.ID
                            && 0 == item.Filename.Length)
				{
					int iReturn = 0;
                    // 2084 characters; this must match the length argument passed to the engine.
                    StringBuilder buffer = new StringBuilder(2084);
					ErrorInfo errorInfo = new ErrorInfo();

					iReturn = WorkerImports.TN_GetItemFilename(
                                  this.workerId,
                                  this.ID,
                                  buffer,
                                  2084,
                                  errorInfo
                                  );
                    System.GC.KeepAlive(this);
                    // Check the return value for success
					if (0 == iReturn)
					{
						throw ErrorHandler.HandleLibraryError(errorInfo);
					}

					item.Filename = buffer.ToString();
				}
				
				return item.Filename;
			}
			set
			{
                if (ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_ID != item.ID)
				{
					// The ID is saved before the call because the engine may give the item a new
					// ID while refreshing it.
					int OldA = item.ID;
					int iReturn = 0;
					ErrorInfo errorInfo = new ErrorInfo();

			        // Note a call to the TN_SetItemFilename will refresh the entire item from the Thumbnail Engine
			        // Re-using any of the stale any of the data from the internal ItemInfo object is a bug.
					iReturn = WorkerImports.TN_SetItemFilename(
                                 this.workerId,
                                 this.ID,
                                 value,
                                 this.item,
                                 errorInfo
                                 );
                    System.GC.KeepAlive(this);

                    // Check the return value for success
					if (0 == iReturn)
					{
						throw ErrorHandler.HandleLibraryError(errorInfo);
					}

					// If item.ID changed, remove it from our collection
					if (item.ID != OldA)
					{
						// A changed ID leaves the old tag-cache entry behind, so it is removed
						// here. The tag under the new ID is not written again.
						ItemObjectTags.CacheItemObjectTags.Remove(OldA);
					}
				}
				else
				{
					// Only force the Filename if different to avoid unnecessary
					// low-level operations.
					if (0 != this.item.Filename.CompareTo(value))
					{
                        // v2.5 DTR 1888
                        // When changing the filename of a thumbnail item, if the item's type and status are set to 
                        // values other than Unknown and NotValidated, the thumbnails aren't being re-rendered properly
                        // within a VB naming collision resolution context.
                        item.Type = ThumbnailType.Unknown;
                        item.Status = ThumbnailStatus.NotValidated;

						item.Filename = value;
					}
				}
			}
		}

        /// <summary>
        /// The password for files of type Pdf.
        /// </summary>
        /// 
        /// <remarks>
        /// This property may be readonly for thumbnail items of a type other than Pdf.
        /// </remarks>
        /// 
        /// <remarks>
        /// If the user/owner password provided is incorrect, the engine will return a status of ThumbnailStatus.Corrupt for
        /// this item. The reason code in the ThumbnailItem.ErrorNumber property will be 7 TT_E_PASSWORD_INCORRECT.
        /// </remarks>
        /// 
        public string PdfPassword
        {
            get
            {
                // The password is fetched from the engine only while the cached one is empty.
                if (ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_ID != item.ID &&
                        0 == item.PdfPassword.Length)
                {
                    int iReturn = 0;
                    // 260 characters; this must match the length argument passed to the engine.
                    StringBuilder buffer = new StringBuilder(260);
                    ErrorInfo errorInfo = new ErrorInfo();

                    iReturn = WorkerImports.TN_GetItemPdfPassword(
                                  this.workerId,
                                  this.ID,
                                  buffer,
                                  260,
                                  errorInfo
                                  );
                    System.GC.KeepAlive(this);
                    // Check the return value for success
                    if (0 == iReturn)
                    {
                        throw ErrorHandler.HandleLibraryError(errorInfo);
                    }

                    item.PdfPassword = buffer.ToString();
                }

                return item.PdfPassword;
            }
            set
            {
                if (ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_ID != item.ID)
                {
                    int iReturn = 0;
                    ErrorInfo errorInfo = new ErrorInfo();

                    iReturn = WorkerImports.TN_SetItemPdfPassword(
                                  this.workerId,
                                  this.ID,
                                  value,
                                  this.item,
                                  errorInfo
                                  );
                    System.GC.KeepAlive(this);

                    // Check the return value for success
                    if (0 == iReturn)
                    {
                        throw ErrorHandler.HandleLibraryError(errorInfo);
                    }
                }
                else
                {
                    // For a detached item the type and status are reset, so the item is validated
                    // again with the new password.
                    item.PdfPassword = value;
                    item.Type = ThumbnailType.Unknown;
                    item.Status = ThumbnailStatus.NotValidated;
                }
            }
        }

		/// <summary>
		/// Returns whether the thumbnail item is a multipage image file.
		/// </summary>
		///
		/// <remarks>
		/// This property returns true if the item is a multipage image file (PageCount > 1) and false otherwise.
		/// </remarks>
		///
		public bool MultiPage
		{
			get
			{
				// -1 means the page count has not been fetched yet. The engine fills it into the
				// item during the call, so no assignment is needed here.
				if ((-1 == this.item.PageCount) &&
				    (ThumbnailType.ParentDirectory != this.item.Type && ThumbnailType.SubDirectory != this.item.Type))
				{
					int iReturn = 0;
					ErrorInfo errorInfo = new ErrorInfo();
					
					iReturn = WorkerImports.TN_GetItemPageCount(
                                  this.workerId,
                                  this.item.ID,
                                  item,
                                  errorInfo
                                  );
                    System.GC.KeepAlive(this);
					// Check the return value for success
					if (0 == iReturn)
					{
						throw ErrorHandler.HandleLibraryError(errorInfo);
					}
				}
				// Directories keep -1 and so report false; so do single-page files.
				return this.item.PageCount > 1;
			}
		}

		/// <summary>
		/// Number of pages within a multi-page file (minimum of 1).
		/// </summary>
		/// 
		/// <remarks>
		/// This property returns 0 for <see cref="ThumbnailType.ParentDirectory">PartentDirectory</see> and
		/// <see cref="ThumbnailType.SubDirectory">SubDirectory</see> thumbnails.
		/// </remarks>
		public int PageCount
		{
			get
			{
				int pageCount = -1;
                // -1 means not yet fetched; once set, the cached value is returned without a
                // native call.
                if (-1 == this.item.PageCount)
                {
                    if (ThumbnailType.ParentDirectory != this.item.Type && ThumbnailType.SubDirectory != this.item.Type)
                    {
                        int iReturn = 0;
                        ErrorInfo errorInfo = new ErrorInfo();

                        iReturn = WorkerImports.TN_GetItemPageCount(
                                      this.workerId,
                                      this.item.ID,
                                      item,
                                      errorInfo
                                      );
                        System.GC.KeepAlive(this);
                        // Check the return value for success
                        if (0 == iReturn)
                        {
                            throw ErrorHandler.HandleLibraryError(errorInfo);
                        }

                        pageCount = this.item.PageCount;
                    }
                    else
                    {
                        // Directories report 0 pages and are never queried.
                        pageCount = 0;
                    }
                }
                else
                {
                    pageCount = this.item.PageCount;
                }

				return pageCount;
			}
		}

        /// <summary>
        /// Number of layouts within a multi-layout CAD file
        /// </summary>
        public int CadLayoutCount
        {
            get
            {
                if (ThumbnailType.Cad == this.item.Type)
                {
                    // For CAD files, layouts are stored as pages, so this count is the page count.
                    return this.PageCount;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the current page in the thumbnail item. 
        /// </summary>
        /// 
        /// <remarks>
        /// ThumbnailItem.Page is a low-level property that refers to the
        /// engine's internal value for the page of an image.
        /// </remarks>
        /// 

        public int Page
        {
            get
            {
                if (ThumbnailType.ParentDirectory != this.item.Type && ThumbnailType.SubDirectory != this.item.Type)
                {
                    // -1 means not yet fetched; detached items return their local value, even -1.
                    if (ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_ID != this.item.ID
                            && -1 == this.item.PageNum)
                    {
                        int iReturn = 0;
                        int iPage = 0;
                        ErrorInfo errorInfo = new ErrorInfo();

                        iReturn = WorkerImports.TN_GetItemPage(
                                      this.workerId,
                                      this.ID,
                                      out iPage,
                                      errorInfo
                                      );
                        System.GC.KeepAlive(this);
                        // Check the return value for success
                        if (0 == iReturn)
                        {
                            throw ErrorHandler.HandleLibraryError(errorInfo);
                        }

                        this.item.PageNum = iPage;
                    }

                    return this.item.PageNum;
                    
                }
                // Directories always report page 0.
                return 0;
            }
            set
            {
                if (ThumbnailType.ParentDirectory != this.item.Type && ThumbnailType.SubDirectory != this.item.Type)
                {
                    if (ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_ID != this.item.ID)
                    {
                        int iReturn = 0;
                        ErrorInfo errorInfo = new ErrorInfo();

                        // Note a call to the TN_SetItemPage will refresh the entire item from the Thumbnail Engine.
                        // This is the proper behavior for a call to SetItemPage. Reusing the old item as it's potentially
                        // be stale data is a bug.
                        iReturn = WorkerImports.TN_SetItemPage(
                                     this.workerId,
                                     this.item.ID,
                                     value,
                                     item,
                                     errorInfo
                                     );
                        System.GC.KeepAlive(this);

                        // Check the return value for success
                        if (0 == iReturn)
                        {
                            throw ErrorHandler.HandleLibraryError(errorInfo);
                        }
                    }
                    else
                    {
                        // For detached items only the local value changes; no validation happens
                        // until the item is attached.
                        if (this.item.PageNum != value)
                        {
                            this.item.PageNum = value;
                        }
                    }
                }
                else
                {
                    // Directories have no pages, so setting one is always an error.
                    throw ErrorHandler.HandleLibraryError("Cannot set/modify the Page for an item that is a directory");
                }
            }
        }

        /// <summary>
        /// Gets or sets the current layout displayed in a CAD file type.
        /// </summary>
        public int CadLayoutNumber
        {
            get
            {
                if (ThumbnailType.Cad != this.item.Type)
                {
                    // 16010 is the error number reported when layout access is used on a non-CAD
                    // item.
                    ErrorInfo errorInfo = new ErrorInfo(16010,
                        "Layout information access only valid for a ThumbnailItem of type 'Cad'");
                    throw ErrorHandler.HandleLibraryError(errorInfo);
                }
                // A layout number is the page number under another name, with the same caching and
                // native calls.
                return this.Page;
            }
            set
            {
                if (ThumbnailType.Cad != this.item.Type)
                {
                    ErrorInfo errorInfo = new ErrorInfo(16010,
                        "Layout information access only valid for a ThumbnailItem of type 'Cad'");
                    throw ErrorHandler.HandleLibraryError(errorInfo);
                }
                this.Page = value;
            }
        }


		/// <summary>
		/// Indicates the rendering status of a thumbnail item (see ThumbnailXpress help file for details).
		/// </summary>
		/// 
		/// <remarks>
		/// The Thumbnail Engine does not render a thumbnail instantly. This property
		/// reflects the current status of the thumbnail item within the current
		/// ThumbnailCollection object.
		/// </remarks>
		///
		public ThumbnailStatus Status
		{
			get
			{
				// Attached items query the engine on every read, because rendering changes the
				// status in the background.
				if (ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_ID != this.item.ID)
				{
					int iReturn = 0;
					ErrorInfo errorInfo = new ErrorInfo();
					ThumbnailStatus status = ThumbnailStatus.NotValidated;

                    iReturn = WorkerImports.TN_GetItemStatus(this.workerId,
														   this.item.ID,
														   out status,
														   errorInfo
														   );
                    System.GC.KeepAlive(this);

                    // Check the return value for success
					if (0 == iReturn)
					{
						throw ErrorHandler.HandleLibraryError(errorInfo);
					}

					// Caching the status lets Type know whether a validation has happened.
					this.item.Status = status;
				}

				return this.item.Status;
			}
		}


		/// <summary>
		/// Returns the type of image contained within the thumbnail object (ex: BMP, TIFF, etc.).
		/// </summary>
		/// 
		/// <remarks>
		/// This property is read-only.
		/// 
		/// <para>A query to this property is forced if the <see cref="ThumbnailStatus">status</see> 
		/// of the thumbnail is <see cref="ThumbnailStatus.NotValidated">not validated</see>.</para>
		///
		/// </remarks>
		/// 
		/// <seealso cref="Status" />
		///
		public ThumbnailType Type
		{
			get
			{
				// The engine is asked only while the item is unknown and not validated; after that
				// the cached type is returned.
				if (ThumbnailType.Unknown == this.item.Type &&
                    ThumbnailStatus.NotValidated == this.item.Status)
				{
					int iReturn = 0;
					ErrorInfo errorInfo = new ErrorInfo();

                    iReturn = WorkerImports.TN_GetItemType(this.workerId,
                                                      this.item.ID,
                                                      item,
                                                      errorInfo
                                                      );
                    System.GC.KeepAlive(this);

                    // Check the return value for success
					if (0 == iReturn)
					{
						throw ErrorHandler.HandleLibraryError(errorInfo);
					}
				}
				return this.item.Type;
			}
		}


		/// <summary>
		/// TN_E_XXX error number for the current item (if Status is <b>Corrupt</b>).
		/// </summary>
		/// 
		/// <remarks>
		/// This value corresponds to the error number as contained within the Tn_Error.h
		/// file in the help sub-directory.
		/// </remarks>
		///
		public int ErrorNumber
		{
			// Takes advantage of the fact that this cached item.ErrorNumber gets updated
			// with each rendering operation and whenever the status of a thumbnail item is
			// queried via the main collection (The TN_GetItemStatus does a brute-force call
			// to check validity of the item - gets new error number, type, etc.)
			get
			{
				// Only the cached value: it is as fresh as the last native call that filled this
				// item in.
				return this.item.ErrorNumber;
			}
		}


		/// <summary>
		/// Provides a string description of the failure reason contained within the ErrorItemNum (if Status is <b>Corrupt</b>).
		/// </summary>
		///
		/// <seealso cref="ErrorNumber">ErrorNumber property</seealso>
		///
		public string ErrorDescription
		{
			get
			{
				return this.item.ErrorDescription;
			}
		}

		/// <summary>
		/// User data object which can be associated with a ThumbnailItem object.
		/// </summary>
		/// 
		/// <seealso cref="ThumbnailControl.ItemRightClick">The ItemRightClick event</seealso>
		/// <seealso cref="ThumbnailControl.ItemDoubleClick">The ItemDoubleClick event</seealso>
		/// <seealso cref="ThumbnailControl.LayoutChange">The LayoutChange event</seealso>
		/// <seealso cref="ThumbnailControl.ThumbnailItemScroll">The ThumbnailItemScroll event</seealso>
		/// <seealso cref="ThumbnailControl.ClearSelection">The ClearSelection event</seealso>
		///
		public object UserTag
		{
			set
			{
				// If the item has been fetched directly, the filename will be null
				if (ThumbnailItem.THUMBNAILITEM_NOT_IN_COLLECTION_ID != this.item.ID)
				{
					// m_SetObjectTag must have been set by the collection; an attached item built
					// without it throws NullReferenceException here.
					m_SetObjectTag(this.item.ID, value);
				}
				tag = value;
			}
			get
			{
				return tag;
			}
		}

		internal void SetUserTagValueFromCache(object userTag)
		{
			// Sets the field directly so that restoring from the cache does not write back into
			// it.
			tag = userTag;
		}

		#endregion
	}
}
