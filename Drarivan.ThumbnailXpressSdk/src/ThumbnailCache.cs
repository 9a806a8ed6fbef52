using System;
using System.Runtime.InteropServices;


namespace Drarivan.ThumbnailXpressSdk
{
    /// <summary>
    /// This class controls the cache within the ThumbnailXpress Engine.
    /// </summary>
    /// 
    /// <remarks>
    /// The ThumbnailXpress Engine maintains a cache to speed creation of ThumbnailItem objects.
    /// Theoretically, this cache could grow unbounded as new types of files are added to ThumbnailCollection
    /// objects. Further, the cache is normally only cleared when an instance of the Thumbnail Engine
    /// is actually exited. In low-resource environments, this may not be desirable behavior.
    /// Therefore, the Cache object provides methods to control removal of the cache instead of just
    /// having the cache maintained as an unbounded data structure.
    /// </remarks>
    /// 
    /// <seealso cref="ThumbnailEngine.Cache">Cache property</seealso>
    ///
    public class ThumbnailCache
    {
        /// <summary>
        /// This handle is shared with the owning engine instance; this class neither creates nor
        /// frees it.
        /// </summary>
        internal IntPtr workerId = IntPtr.Zero;

        /// <summary>
        /// Internal-only ThumbnailCache constructor.
        /// </summary>
        /// 
        /// <param name="instanceId">
        /// The low-level engine instance ID.
        /// </param>
        /// 
        /// <remarks>
        /// Use the Cache property to get a copy of a ThumbnailCache object.
        /// </remarks>
        ///
        internal ThumbnailCache(System.IntPtr instanceId)
        {
            // Construction makes no native call, so an invalid handle shows up only when a
            // property or method is used.
            workerId = instanceId;
        }

        #region Cache Properties

        /// <summary>
        /// Path and file name of the current cache.
        /// </summary>
        /// 
        /// <remarks>
        /// If the value of the <b>CacheFile</b> property ends in a path delimiter, the name of the
        /// cache file will be created out of the path and name of the cache associated with 
        /// the current instance of the Thumbnail Engine.
        /// 
        /// <para>Do not use this property to set the name of the cache file the Thumbnail Engine
        /// uses if the ThumbnailXpress cache functionality has already been enabled.</para>
        /// 
        /// <para>Disabling caching functionality will not change the name of the cache file.</para>
        /// </remarks>
        /// 
        /// <example>
        /// <para>Check the current name of the cache file:</para>
        /// <code lang="VBScript">
        /// ThumbnailCollection.Cache.CacheFile = ThumbnailCollection.Cache.CacheFilePath & "myCacheFilename.tnc"
        /// </code>
        /// <para>
        /// If you don't provide the .tnc file extension and don't use the CacheUseDoubleExtension
        /// option, the engine will always append the .tnc extension to the cache name.
        /// The preceding example has the same effect as the following part of the example 
        /// (CacheUseDoubleExtension'ing must be <b>False</b>):
        /// </para>
        /// <code lang="VBScript">
        /// ThumbnailCollection.Cache.CacheFile = ThumbnailCollection.Cache.CacheFilePath & "myCacheFilename"
        /// ThumbnailCollection.Options.CacheDoubleExtensions = False
        /// </code>
        /// 
        /// <para>Check if caching is enabled:</para>
        /// <code lang="VBScript">
        /// ThumbnailCollection.Options.CacheDoubleExtensions = False
        /// ThumbnailCollection.Cache.CacheFilePath = App.Path
        /// ThumbnailCollection.Cache.CacheFile = ThumbnailCollection.Cache.CacheFilePath
        /// ThumbnailCollection.Options.Cache = True
        /// </code>
        /// 
        /// <para>
        /// The <b>CacheFile</b> property will equal <b>app.x.y.zCACHE.TNC</b>. Where <b>x.y.z</b> is the version of the 
        /// Thumbnail Engine you are using.
        /// </para>
        /// </example>
        ///
        /// <seealso cref="CacheFilePath">CacheFilePath property</seealso>
        /// 
        [Obsolete("This property will be removed in ThumbnailXpress v4")]
        public string CacheFile
        {
            get
            {
                // Always empty: the disk cache file is not supported and the property exists only
                // for compatibility.
                return "";
            }
        }

        /// <summary>
        /// Path to the cache file.
        /// </summary>
        /// 
        /// <remarks>
        /// <para>
        /// If the current setting for the property <b>CacheFile</b> is the path where the cache
        /// file resides, this property will be returned as the path and no file name will be
        /// returned.
        /// </para>
        /// <para>
        /// If the current cache file's name is actually different from the path reported in the
        /// <b>CacheFile</b> property, this property will be returned as the string "".
        /// </para>
        /// 
        /// <para>
        /// This property will return "" when caching is disabled via the CacheUse property of the 
        /// ThumbnailCollection object.
        /// </para>
        /// <para>
        /// The recommended way to set the path and name of the cache file is via the
        /// <b>CacheFile</b> property and leaving this property unset.
        /// </para>
        /// </remarks>
        /// <example>
        /// <para>Check the current name of the cache file:</para>
        /// <code lang="VBScript">
        /// ThumbnailCollection.Cache.CacheFile = ThumbnailCollection.Cache.CacheFilePath & "myCacheFilename.tnc"
        /// </code>
        /// </example>
        ///
        /// <seealso cref="CacheFile">CacheFile property</seealso>
        ///
        [Obsolete("This property will be removed in ThumbnailXpress v4")]
        public string CacheFilePath
        {
            get
            {
                // Always empty; the setter below discards any path, so assignments have no effect.
                return "";
            }
            set
            {
            }
        }

        /// <summary>
        /// Maximum in-memory cached size (in bytes) for the current instance of the Thumbnail Engine.
        /// </summary>
        /// 
        /// <remarks>
        /// The Thumbnail Engine will not cache more data in memory per instance created
        /// than this numeric value — for all practical purposes, this is an unbounded parameter.
        /// </remarks>
        /// 
        /// <example>
        /// <para>Set the cache to a maximum size:</para>
        /// <code lang="VBScript">
        /// ThumbnailCollection.Cache.CacheMemoryLimit = 1000000
        /// </code>
        /// 
        /// </example>
        ///
        /// <seealso cref="CacheDiskLimit">CacheDiskLimit member function</seealso>
        ///
        public int CacheMemoryLimit
        {
            // The value comes from the engine on every read, not from a local copy.
            get
            {
                int iReturn = 0;
                int iCacheSize = 0;
                ErrorInfo errorInfo = new ErrorInfo();

                iReturn = WorkerImports.TN_GetCacheMemoryLimit(this.workerId,
                                                  out iCacheSize
                                                  );
                System.GC.KeepAlive(this);
                if (0 == iReturn)
                {
                    // The getter passes no ErrorInfo to the engine, so only a fixed message is
                    // available on failure.
                    throw ErrorHandler.HandleLibraryError("Get CacheMemoryLimit failed.");
                }

                return iCacheSize;
            }
            set
            {
                int iReturn = 0;
                ErrorInfo errorInfo = new ErrorInfo();

                // The engine validates the value; a rejected limit, such as an out-of-range
                // number, arrives as the error in errorInfo.
                iReturn = WorkerImports.TN_SetCacheMemoryLimit(this.workerId,
                                                  value,
                                                  errorInfo
                                                  );
                System.GC.KeepAlive(this);

                if (0 == iReturn)
                {
                    throw ErrorHandler.HandleLibraryError(errorInfo);
                }
            }
        }


        /// <summary>
        /// Maximum persistent disk cache allowed for the current instance of the Thumbnail Engine. This is no longer implemented.
        /// </summary>
        /// 
        /// <remarks>
        /// The Thumbnail Engine will not cache more data in cache file than this numeric value - for all practical purposes,
        /// this is an unbounded parameter.
        /// </remarks>
        /// 
        /// <example>
        /// <para>Set the cache to a maximum size:</para>
        /// <code lang="VBScript">
        /// ThumbnailCollection.Cache.CacheMemoryLimit = 1000000
        /// </code>
        /// 
        /// </example>
        ///
        [Obsolete("This property will be removed in ThumbnailXpress v4")]
        public int CacheDiskLimit
        {
            get
            {
                // Always 0, and the setter ignores its value; the disk limit is no longer
                // implemented.
                return 0;
            }
            set
            {
            }
        }
        #endregion

        #region Cache MEthods

        /// <summary>
        /// Removes the in-memory cache for the current instance of the Thumbnail Engine.
        /// </summary>
        /// 
        /// <remarks>
        /// This member function does not write any cached data to disk.
        /// </remarks>
        /// 
        [Obsolete("This method will be removed in ThumbnailXpress v4")]
        public void CacheFlushMemory()
        {
        }


        /// <summary>
        /// Removes all cached data in memory and on the disk.
        /// </summary>
        /// 
        /// <remarks>
        /// <para>
        /// There are two ways to use this method. 
        /// </para>
        /// <para>
        /// Calling the related CacheFlushMemory() method 
        /// removes the in-memory portion of the ThumbnailXpress cached items structure. To then write the 
        /// in-memory data to the persistent cache file, use the SaveCache() method.
        /// </para>
        /// <para>
        /// Calling this method removes all of the cached thumbnail data - in-memory and on-disk automatically.
        /// </para>
        /// </remarks>
        /// 
        /// <seealso cref="CacheFlushMemory">CacheFlushMemory member function</seealso>
        /// 
        public void CacheClear()
        {
            int iReturn = 0;

            // This is the only cache operation here that reaches the engine; CacheFlushMemory does
            // nothing.
            iReturn = WorkerImports.TN_CacheClearAll(this.workerId);
            System.GC.KeepAlive(this);
            if (0 == iReturn)
            {
                // The native call gives no error details, so a fixed message is used.
                throw ErrorHandler.HandleLibraryError("CacheClear failed.");
            }
        }

        #endregion

    }
}
