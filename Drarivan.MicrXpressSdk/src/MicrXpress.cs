using System;
using System.ComponentModel;

namespace Drarivan.MicrXpressSdk
{
	/// <summary>
	/// The MICR reading component: loads the engine, creates its worker and gives the Reader
	/// that reads with it. Dispose releases the reader, the worker and the engine.
	/// </summary>
	public class MicrXpress : Component
	{
		private IntPtr micrXpressId = IntPtr.Zero;
		private Reader reader;

		public MicrXpress()
		{
			WorkerImports.LoadWorkerDllFromResource();
			int res = WorkerImports.WorkerCreate(out micrXpressId);
			if (res != 0)
			{
				ErrorHandler.HandleError(res);
			}
			reader = new Reader(micrXpressId);
		}

		public MicrXpress(IContainer container) : this()
		{
			container.Add(this);
		}

		public Reader Reader
		{
			get { return reader; }
		}

		protected override void Dispose(bool disposing)
		{
			if (reader != null)
			{
				reader.Dispose();
				reader = null;
			}
			if (micrXpressId != IntPtr.Zero)
			{
				WorkerImports.WorkerDestroy(micrXpressId);
				micrXpressId = IntPtr.Zero;
				WorkerImports.UnloadWorkerDll();
			}
			base.Dispose(disposing);
		}
	}
}
