using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Drarivan.Loader.Net
{
	/// <summary>
	/// Extracts a part's native engine from the embedded resources of the assembly this file is
	/// compiled into, to a folder named by the part's GUID, and loads it; Terminate unloads it and
	/// deletes the file.
	/// </summary>
	internal class WorkerLoader
	{
		private string extractionPath = "";
		private IntPtr module = IntPtr.Zero;

		private static bool IsUnix
		{
			get { return Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX; }
		}

		[DllImport("libdl.so.2")]
		private static extern IntPtr dlopen(string fileName, int flags);
		[DllImport("libdl.so.2")]
		private static extern int dlclose(IntPtr handle);
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr LoadLibrary(string fileName);
		[DllImport("kernel32.dll")]
		private static extern bool FreeLibrary(IntPtr module);

		internal bool WorkerLoaderInitialize(string dllName, string guid, string resourceName)
		{
			Assembly assembly = typeof(WorkerLoader).Assembly;
			string folder = Path.Combine(Path.GetTempPath(), guid);
			extractionPath = Path.Combine(folder, dllName);
			using (Stream resource = assembly.GetManifestResourceStream(resourceName))
			{
				if (resource == null)
				{
					throw new WorkerLoaderException("Resource " + resourceName + " is not in " + assembly.GetName().Name + ".");
				}
				try
				{
					Directory.CreateDirectory(folder);
					using (FileStream file = File.Create(extractionPath))
					{
						resource.CopyTo(file);
					}
				}
				catch (IOException e)
				{
					// The file is in use by another process that loaded the same engine.
					if (!File.Exists(extractionPath))
					{
						throw new WorkerLoaderException("Could not extract " + dllName + ": " + e.Message);
					}
				}
			}
			module = IsUnix ? dlopen(extractionPath, 2 /* RTLD_NOW */) : LoadLibrary(extractionPath);
			if (module == IntPtr.Zero)
			{
				throw new WorkerLoaderException("Could not load " + extractionPath + ".");
			}
			return true;
		}

		private static readonly object sync = new object();
		private static WorkerLoader loaded;
		private static int users;

		/// <summary>
		/// Loads the engine of the assembly this file is compiled into once, however many
		/// components ask for it; each call is matched by one Unload.
		/// </summary>
		internal static void Load(string dllName, string guid, string resourceName)
		{
			lock (sync)
			{
				if (loaded == null)
				{
					WorkerLoader loader = new WorkerLoader();
					loader.WorkerLoaderInitialize(dllName, guid, resourceName);
					loaded = loader;
				}
				users++;
			}
		}

		internal static bool IsLoaded
		{
			get { lock (sync) return loaded != null; }
		}

		/// <summary>
		/// Unloads the engine that Load loaded, and deletes its file, when its last user goes.
		/// </summary>
		internal static void Unload()
		{
			lock (sync)
			{
				if (loaded != null && --users <= 0 && loaded.WorkerLoaderTerminate())
				{
					loaded = null;
				}
			}
		}

		internal string GetExtractionNameAndPath()
		{
			return extractionPath;
		}

		internal bool WorkerLoaderTerminate()
		{
			if (module == IntPtr.Zero)
			{
				return false;
			}
			bool freed = IsUnix ? dlclose(module) == 0 : FreeLibrary(module);
			if (!freed)
			{
				return false;
			}
			module = IntPtr.Zero;
			try
			{
				File.Delete(extractionPath);
			}
			catch (IOException)
			{
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// The engine's resource is missing or the engine could not be extracted or loaded.
	/// </summary>
	[Serializable]
	internal class WorkerLoaderException : Exception
	{
		internal WorkerLoaderException(string message) : base(message)
		{
		}
	}
}
