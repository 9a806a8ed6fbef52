using System;
using System.Text;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Drarivan.ThumbnailXpressSdk
{
	/// <summary>
	/// <FILTERSUMMARY>The Filter class is a single item in the <A HREF="Drarivan_ThumbnailXpressSdk_FilterCollection.htm">FilterCollection</A>,
	/// which can be accessed via <A HREF="Drarivan_ThumbnailXpressSdk_ThumbnailXpress_GetFilterCollection.htm">ThumbnailXpress.GetFilterCollection()</A>.
	/// <P>
	/// The Filter class consists of Filter properties.
	/// </P>
	/// </FILTERSUMMARY>
	/// </summary>
	public class Filter
	{
		/// <summary>
		/// Marks "not found" for index lookups. Contains and the FilterName getter both treat only
		/// this exact value as absent, so the library's not-found result must match it.
		/// </summary>
		internal const int		FILTER_NOT_IN_COLLECTION_INDEX = -1;
		/// <summary>
		/// Local copy of the filter state. When the filter is not in a collection, every property
		/// reads and writes only this copy. When it is in a collection, each access refreshes the
		/// copy from the library first.
		/// </summary>
		private FilterItemInfo	filterItemInfo;
		private FilterCollection filterCollection;
		/// <summary>
		/// Handle of the native instance passed to every library call. It is never changed after
		/// construction.
		/// </summary>
		private IntPtr			workerId = IntPtr.Zero;
		
		/// <summary>
		/// Creates a new Filter-class object.
		/// </summary>
		internal Filter(IntPtr instanceId, FilterItemInfo filterItemInfo, FilterCollection filterCollection)
		{
			// Copies the struct rather than keeping the caller's object, so later changes made
			// through the caller's FilterItemInfo do not leak into this filter.
			this.filterItemInfo = new FilterItemInfo(filterItemInfo);
			workerId = instanceId;
			this.filterCollection = filterCollection;
		}


		/// <summary>
		/// Sets the internal representation of the filter to that of the specified <See cref="FilterItemInfo"/> struct.
		/// </summary>
		/// <param name="filterItemInfo">The <see cref="FilterItemInfo"/> struct holding the internal filter state.</param>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal void SetFromFilterItemInfo(FilterItemInfo filterItemInfo)
		{
			// Updates the existing copy in place instead of replacing it, so the filter keeps its
			// own separate instance.
			this.filterItemInfo.SetFromFilterItemInfo(filterItemInfo);
		}

		/// <summary>
		/// Gets a copy of the internal representation of the filter in the form of a <see cref="FilterItemInfo"/> struct.
		/// </summary>
		/// <returns>A FilterItemInfo struct containing the filter item's internal state.</returns>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal FilterItemInfo GetFilterItemInfo()
		{
			// Hands out a copy so callers such as FilterCollection.Add cannot change this filter's
			// state through the returned struct.
			return new FilterItemInfo(filterItemInfo);
		}


		/// <summary>
		/// Sets the internal representation of the filter to match that of another filter.
		/// </summary>
		/// <param name="filter">The <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> being sourced.</param>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal void SetFromFilter(Filter filter)
		{
			// Reads the other filter's private field directly, with no library round trip, so a
			// filter that is in a collection contributes its cached values, which may be stale.
			filterItemInfo.SetFromFilterItemInfo( filter.filterItemInfo );
		}


		//*******************************
		//	Public Filter Properties
		//*******************************

		/// <summary>
		/// Type specifies the way the filter data will be treated.  Can apply to any property of the filter.  
		/// For example, a filter could be set up such that any matching filenames are included, any matching 
		/// directories are included, any filenames that do not match are not included, or any directory that 
		/// does not match is not included 
		/// </summary>
		/// <remarks>If the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> is in a collection, the <b>Type</b> 
		/// of a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> will be retrieved from the 
		/// library upon use.  Additionally, upon changing the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter's</A> 
		/// <b>Type</b>, the change will be reflected in the library.</remarks>
		/// <value>The filter's <A HREF="Drarivan_ThumbnailXpressSdk_FilterType.htm">FilterType</A>.</value>
		public FilterType Type
		{
			// Every getter here follows the same pattern. If the filter is in the collection, the
			// value is fetched from the library by FilterName and cached. Otherwise the cached
			// value is returned. A zero return from the library always becomes an exception.
			get
			{				
				//get the value from the library 				
				if (filterCollection.Contains(this))
				{
					FilterType enumValue;
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();

					retVal = WorkerImports.TN_GetFilterType(workerId, filterItemInfo.FilterName, out enumValue, errInfo);
					// Keeps this object, and through it the handle owner, reachable until the
					// native call has returned.
					GC.KeepAlive(this);
					
					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}
					// The cache is updated only after a successful call, so on failure it keeps
					// its previous value.
					filterItemInfo.eType = enumValue;	
				}
					
				return filterItemInfo.eType;
			}
			set
			{
				// The library is written first and the cache second. If the library call throws,
				// the cached value stays unchanged, so the two never disagree after a failed set.
				if (filterCollection.Contains(this))
				{
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
					
					// The library identifies the filter by the cached FilterName. If that name is
					// out of date, the call targets a different filter or fails.
					retVal = WorkerImports.TN_SetFilterType(workerId, filterItemInfo.FilterName, value, errInfo);
					GC.KeepAlive(this);
					
					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}	
				}
				
				filterItemInfo.eType = value;				
			}
		}


	
		/// <summary>
		/// Comparison specifies the way in which the other filter properties are to be
		/// compared. For example, if the comparison is set to GreaterThan and the size proerty in the 
		/// filter is set to 5, then all files greater than 5 bytes in size will match the filter.
		/// </summary>
		/// <remarks>If the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> is in a collection, the <b>Comparison</b> 
		/// of a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> will be retrieved from the library upon use.  Additionally, 
		/// upon changing the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter's</A> <b>Comparison</b>, the change will
		/// be reflected in the library.</remarks>
		/// <value>The filter's <see cref="FilterComparison">FilterComparison</see></value>
		public FilterComparison Comparison
		{
			get
			{
				//get the value from the library 				
				if (filterCollection.Contains(this))
				{
					FilterComparison enumValue;
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();

					retVal = WorkerImports.TN_GetFilterComparison(workerId, filterItemInfo.FilterName, out enumValue, errInfo);
					GC.KeepAlive(this);
					
					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}
					filterItemInfo.eComparison = enumValue;	
				}
					
				return filterItemInfo.eComparison;
			}
			set
			{
				if (filterCollection.Contains(this))
				{
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
					
					retVal = WorkerImports.TN_SetFilterComparison(workerId, filterItemInfo.FilterName, value, errInfo);
					GC.KeepAlive(this);
					
					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}	
				}
				
				filterItemInfo.eComparison = value;				
			}
		}


		/// <summary>
		/// FileDate is the property that specifies the date on the file. The Filter's <A HREF="Drarivan_ThumbnailXpressSdk_Filter_Comparison.htm">Comparison</A> property 
		/// can be used to set the criteria for selecting files by comparing the files' dates to this property.
		/// </summary>
		/// <remarks>If the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> is in a collection, the <b>FileDate</b> 
		/// of a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> will be retrieved from the library upon use.  Additionally, 
		/// upon changing the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter's</A> <b>FileDate</b>, the change will
		/// be reflected in the library.</remarks>
		/// <value>The filter's <A HREF="System_DateTime.htm">DateTime</A>.</value>
		public DateTime FileDate
		{
			get
			{
				//get the value from the library 
				if (filterCollection.Contains(this))
				{
					SystemTime time = new SystemTime();
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					// The native call fills the SystemTime object passed by reference. It is
					// converted back to DateTime only after success.
					retVal = WorkerImports.TN_GetFilterDate(workerId, filterItemInfo.FilterName, time, errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}
					filterItemInfo.FileDate.SetFromSystemTime(time);	
				}

				return filterItemInfo.FileDate.GetDateTime();
			}
			set
			{
				if (filterCollection.Contains(this))
				{
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
					// The DateTime is converted to a SystemTime before the call, because the
					// library takes that struct and not a DateTime.
					SystemTime time = new SystemTime(value);
					
					retVal = WorkerImports.TN_SetFilterDate(workerId, filterItemInfo.FilterName, time, errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}	
				}
				
				filterItemInfo.FileDate.SetFromDateTime(value);	
			}
		}


		/// <summary>
		/// FileSize specifies the size of the file in bytes. The Filter's <A HREF="Drarivan_ThumbnailXpressSdk_Filter_Comparison.htm">Comparison</A> property 
		/// specifies the comparison to use when comparing the FileSize property against the size of files in the filtered directory. 
		/// For example, the value of the size property could be 20000. The Filter's <b>Comparison</b> could be set to  
		/// <b>LessThanOrEqual</b> thus resulting in selecting all files less than 20,001 bytes, excluding all directories.
		/// </summary>
		/// <remarks>If the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> is in a collection, the <b>FileSize</b> 
		/// of a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> will be retrieved from the library upon use.  Additionally, 
		/// upon changing the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter's</A> <b>FileSize</b>, the change will
		/// be reflected in the library.</remarks>
		/// <value>The filter's file size in bytes.</value>
		public int FileSize
		{
			get
			{
				if (filterCollection.Contains(this))
				{
					int       data;
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					// The size is a 32-bit int, so sizes above int.MaxValue, about 2 GB, cannot be
					// expressed.
					retVal = WorkerImports.TN_GetFilterSize(workerId, filterItemInfo.FilterName, out data, errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}
					filterItemInfo.FileSize = data;	
				}
				
				return filterItemInfo.FileSize;				
			}
			set
			{
				if (filterCollection.Contains(this))
				{
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					retVal = WorkerImports.TN_SetFilterSize(workerId, filterItemInfo.FilterName, value, errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}	
				}
				
				filterItemInfo.FileSize = value;				
			}
		}


		/// <summary>
		/// FilenamePattern can hold a variety of file name patterns, including extension(s). For example if you just want to filter GIF files, 
		/// then set the FilenamePattern property to either *.gif or GIF.
		/// </summary>
		/// <remarks>If the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> is in a collection, the <b>FilenamePattern</b> 
		/// of a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> will be retrieved from the 
		/// library upon use.  Additionally, upon changing the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter's</A> 
		/// <b>FilenamePattern</b>, the change will be reflected in the library.</remarks>
		/// <value>The filter's filename <A HREF="System_String.htm">String</A>.</value>
		public string FilenamePattern
		{
			get
			{
				//get the value from the library 				
				if (filterCollection.Contains(this))
				{
					int retVal = 0;
					// The capacity passed to the library must match the buffer size, 2084 in both
					// places. Changing one without the other lets the library write past the
					// buffer or cut the pattern short.
					StringBuilder filenamePattern = new StringBuilder(2084);
					ErrorInfo errInfo = new ErrorInfo();
					
					retVal = WorkerImports.TN_GetFilterFilenamePattern(workerId, filterItemInfo.FilterName, filenamePattern, 2084, errInfo);
					GC.KeepAlive(this);
					
					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}
					
					// If no exception was thrown, the library succeeded, so the buffer holds the
					// pattern.
					filterItemInfo.FilenamePattern = filenamePattern.ToString();	
				}

				return filterItemInfo.FilenamePattern;
			}
			set
			{
				if (filterCollection.Contains(this))
				{
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
					
					retVal = WorkerImports.TN_SetFilterFilenamePattern(workerId, filterItemInfo.FilterName, value, errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}	
				}
				
				filterItemInfo.FilenamePattern = value;
			}
		}


		/// <summary>
		/// FilterName can be used to look up a filter by name and modify its parameters. Alternatively, it can be set to a string
		/// to label a filter that is designed specfically for a certain purpose, such as "BigTifs."  If no filter name is assigned, a filter
		/// will be assigned a unique default name.
		/// </summary>
		/// <remarks>If the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> is in a collection, the <b>FilterName</b> 
		/// of a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> will be retrieved from the library upon use.  Additionally, 
		/// upon changing the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter's</A> <b>FilterName</b>, the change will
		/// be reflected in the library.</remarks>
		/// <value>The filter's name <A HREF="System_String.htm">String</A>.</value>
		public string FilterName
		{
			get
			{
				//get the value from the library 
				if (filterCollection.Contains(this) && 
					(filterItemInfo.FilterName.Length == 0))
				{
					int retVal = 0;
					int index = FILTER_NOT_IN_COLLECTION_INDEX;
					
					// Looks the filter up by its whole state, since there is no name to search by
					// yet. The index is then used to read the name.
					retVal = WorkerImports.TN_FindFilterItemIndex(workerId, filterItemInfo, out index);
					GC.KeepAlive(this);
					
					if (0 == retVal)
					{
						// This lookup reports no ErrorInfo, so only a fixed message is available.
						throw ErrorHandler.HandleLibraryError("FindFilterItemIndex failed");
					}
						
					// If the lookup finds no matching entry, the empty name is kept and returned.
					if (index > FILTER_NOT_IN_COLLECTION_INDEX)
					{
						// Buffer of 260 characters. The same number is passed as the capacity
						// below, and the two must stay equal.
						StringBuilder filterName = new StringBuilder(260);
						ErrorInfo errInfo = new ErrorInfo();
					
						retVal = WorkerImports.TN_GetFilterName(workerId, index, filterName, 260, errInfo);
						GC.KeepAlive(this);
						
						if (0 == retVal)
						{
							throw ErrorHandler.HandleLibraryError(errInfo);
						}
					
						filterItemInfo.FilterName = filterName.ToString();
					}
				}

				return filterItemInfo.FilterName;
			}
			set
			{
				if (filterCollection.Contains(this))
				{
					int retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
					
					// Renames using the old cached name as the key. The cache is updated
					// afterwards, so later calls use the new name.
					retVal = WorkerImports.TN_SetFilterName(workerId, filterItemInfo.FilterName, value, errInfo);
					GC.KeepAlive(this);
					
					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}	
				}
				
				filterItemInfo.FilterName = value;
			}
		}


		/// <summary>
		/// By default, a Filter is enabled  -- the Enabled property is set to True.  To disable a Filter temporarily, set the  
		/// Enabled property to False.  At the point a Filter is disabled, the filter will not be included in the search within 
		/// the current class instance.  To re-enable a Filter, reset the Enabled property to True. 
		/// </summary>
		/// <remarks>If the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> is in a collection, the <b>Enabled</b> 
		/// of a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> will be retrieved from the library upon use.  Additionally, 
		/// upon changing the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter's</A> <b>Enabled</b>, the change will
		/// be reflected in the library.</remarks>
		/// <value>The filter's enabled state.</value>
		public bool Enabled
		{
			get
			{
				//get the value from the library 
				if (filterCollection.Contains(this))
				{
					int       data;
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					retVal = WorkerImports.TN_GetFilterEnabled(workerId, filterItemInfo.FilterName, out data, errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}
					filterItemInfo.bEnabled = data;	
				}				

				// The library stores flags as int. Any non-zero value reads as true, and writes
				// always store 1 or 0.
				return (0 == filterItemInfo.bEnabled) ? false : true;				
			}
			set
			{
				if (filterCollection.Contains(this))
				{
					int retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					retVal = WorkerImports.TN_SetFilterEnabled(workerId, filterItemInfo.FilterName, ((true == value) ? 1 : 0), errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}	
				}
				
				filterItemInfo.bEnabled = (true == value) ? 1 : 0;				
			}
		}


		/// <summary>
		/// By default, a matching filename is a required attribute in the process of including a filter.  If you want to include a filter
		/// solely on the basis of the properties of the directory, set the MatchAppliesToDirectory property to True. Otherwise, set it to
		/// False.  The default is False.
		/// </summary>
		/// <remarks>If the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> is in a collection, the <b>MatchAppliesToDirectory</b> 
		/// of a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> will be retrieved from the library upon use.  Additionally, 
		/// upon changing the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter's</A> <b>MatchAppliesToDirectory</b>, the change will
		/// be reflected in the library.</remarks>
		/// <value>Whether a match is required in addition to the filter's other properties.</value>
		public bool MatchAppliesToDirectory
		{
			get
			{
				//get the value from the library 
				if (filterCollection.Contains(this))
				{
					int       data;
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					retVal = WorkerImports.TN_GetFilterMatchAppliesToDirectory(workerId, filterItemInfo.FilterName, out data, errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}
					filterItemInfo.bMatchAppliesToDirectory = data;	
				}				

				return (0 == filterItemInfo.bMatchAppliesToDirectory) ? false : true;				
			}
			set
			{
				if (filterCollection.Contains(this))
				{
					int retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					retVal = WorkerImports.TN_SetFilterMatchAppliesToDirectory(workerId, filterItemInfo.FilterName, 
						((true == value) ? 1 : 0), errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}	
				}
				
				filterItemInfo.bMatchAppliesToDirectory = (true == value) ? 1 : 0;				
			}
		}

		
		/// <summary>
		/// By default, the filenames are case sensitive - CaseSensitive is set to True. To have the library ignore case, 
		/// set the CaseSensitive property to False.
		/// </summary>
		/// <remarks>If the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> is in a collection, the <b>CaseSensitive</b> 
		/// of a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> will be retrieved from the library upon use.  Additionally, 
		/// upon changing the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter's</A> <b>CaseSensitive</b>, the change will
		/// be reflected in the library.</remarks>
		/// <value>Whether the filter is case sensitive.</value>
		public bool CaseSensitive
		{
			get
			{
				//get the value from the library 
				if (filterCollection.Contains(this))
				{
					int       data;
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					retVal = WorkerImports.TN_GetFilterCaseSensitive(workerId, filterItemInfo.FilterName, out data, errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}
					filterItemInfo.bCaseSensitive = data;	
				}				

				return (0 == filterItemInfo.bCaseSensitive) ? false : true;				
			}
			set
			{
				if (filterCollection.Contains(this))
				{
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					retVal = WorkerImports.TN_SetFilterCaseSensitive(workerId, filterItemInfo.FilterName, ((true == value) ? 1 : 0), errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}	
				}
				
				filterItemInfo.bCaseSensitive = (value == true) ? 1 : 0;				
			}
		}


		/// <summary>
        /// If the IncludeParentDirectory property is set to True, the parent directory of each folder in a hierarchy will be included in the results.
        /// The default is False.
        /// <para>
        /// This property is deprecated as of ThumbnailXpress v3.  Top level directories are now automatically returned as results.  If 
        /// this property is set to True, the parent directory of each of the top level directories will be returned.  The syntax of 
        /// Dir will match the top level directory search string except that the trailing "\*" will be removed.  This property is not 
        /// typically needed and is only present for legacy application support.
        /// </para>
		/// </summary>
		/// <remarks>If the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> is in a collection, the <b>IncludeParentDirectory</b> 
		/// of a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> will be retrieved from the library upon use.  Additionally, 
		/// upon changing the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter's</A> <b>IncludeParentDirectory</b>, the change will
		/// be reflected in the library.</remarks>
		/// <value>Whether to include the filter's parent directory.</value>
		public bool IncludeParentDirectory
		{
			get
			{
				//get the value from the library 
				if (filterCollection.Contains(this))
				{
					int       data;
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					retVal = WorkerImports.TN_GetFilterIncludeParentDirectory(workerId, filterItemInfo.FilterName, out data, errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}
					filterItemInfo.bIncludeParentDirectory = data;	
				}				

				return (0 == filterItemInfo.bIncludeParentDirectory) ? false : true;				
			}
			set
			{
				if (filterCollection.Contains(this))
				{
					int retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					retVal = WorkerImports.TN_SetFilterIncludeParentDirectory(workerId, filterItemInfo.FilterName, 
						((true == value) ? 1 : 0), errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}	
				}
				
				filterItemInfo.bIncludeParentDirectory = (true == value) ? 1 : 0;				
			}
		}


		/// <summary>
		/// The IncludeSubDirectory property is on account of the fact that the dir call searches only the specified directory.  However,
		/// the ThumbnailXpress recursive feature allows you to search sub-directories.  If you want to search for a file in a sub-directory
		/// of the parent directory, set the IncludeSubDirectory to True. The default is False.
		/// </summary>
		/// <remarks>If the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> is in a collection, the <b>IncludeSubDirectory</b> 
		/// of a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> will be retrieved from the library upon use.  Additionally, 
		/// upon changing the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter's</A> <b>IncludeSubDirectory</b>, the change will
		/// be reflected in the library.</remarks>
		/// <value>Whether to include the filter's sub directories.</value>
		public bool IncludeSubDirectory
		{
			get
			{
				//get the value from the library 
				if (filterCollection.Contains(this))
				{
					int       data;
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					retVal = WorkerImports.TN_GetFilterIncludeSubDirectory(workerId, filterItemInfo.FilterName, out data, errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}
					filterItemInfo.bIncludeSubDirectory = data;	
				}				

				return (0 == filterItemInfo.bIncludeSubDirectory) ? false : true;				
			}
			set
			{
				if (filterCollection.Contains(this))
				{
					int retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					retVal = WorkerImports.TN_SetFilterIncludeSubDirectory(workerId, filterItemInfo.FilterName, 
						((true == value) ? 1 : 0), errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}	
				}
				
				filterItemInfo.bIncludeSubDirectory = (true == value) ? 1 : 0;				
			}
		}


		/// <summary>
		/// In a recursive search, you may also wish to include the check for hidden files when searching through all the hierarchies.  
		/// To do so, set the IncludeHidden property to True.  The default is False.
		/// </summary>
		/// <remarks>If the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> is in a collection, the <b>IncludeHidden</b> 
		/// of a <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter</A> will be retrieved from the library upon use.  Additionally, 
		/// upon changing the <A HREF="Drarivan_ThumbnailXpressSdk_Filter.htm">Filter's</A> <b>IncludeHidden</b>, the change will
		/// be reflected in the library.</remarks>
		/// <value>Whether to include hidden files in the filter search.</value>
		/// <p><b>Note: </b>This property will only work for files that return with the hidden files 
		/// attribute set.</p>
		public bool IncludeHidden
		{
			get
			{
				//get the value from the library 
				if (filterCollection.Contains(this))
				{
					int       data;
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					retVal = WorkerImports.TN_GetFilterIncludeHidden(workerId, filterItemInfo.FilterName, out data, errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}
					filterItemInfo.bIncludeHidden = data;
				}				

				return (0 == filterItemInfo.bIncludeHidden) ? false : true;
			}
			set
			{
				if (filterCollection.Contains(this))
				{
					int       retVal = 0;
					ErrorInfo errInfo = new ErrorInfo();
									
					retVal = WorkerImports.TN_SetFilterIncludeHidden(workerId, filterItemInfo.FilterName, ((true == value) ? 1 : 0), errInfo);
					GC.KeepAlive(this);

					if (0 == retVal)
					{
						throw ErrorHandler.HandleLibraryError(errInfo);
					}	
				}
				
				filterItemInfo.bIncludeHidden = (true == value) ? 1 : 0;				
			}
		}		
	}
}
