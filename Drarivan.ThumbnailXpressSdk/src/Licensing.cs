using System;
using System.ComponentModel;
using System.IO;
using System.Text;


namespace Drarivan.ThumbnailXpressSdk
{
	/// <summary>
	/// <LICENSINGSUMMARY>
	/// <P>The Licensing class manages the specific run-time license features of ThumbnailXpress.  The 
	/// Licensing class contains methods to unlock the licensed version of the ThumbnailXpress library.
	/// </P>
	/// <P>The Licensing class can be accessed via the <A HREF="Drarivan_ThumbnailXpressSdk_ThumbnailXpress_Licensing.htm">ThumbnailXpress.Licensing</A> property.</P>
	/// </LICENSINGSUMMARY>
	/// </summary>
	public class Licensing
	{
		/// <summary>
		/// Buffer size for the serial and error strings. The same value is passed to the library as
		/// their capacity.
		/// </summary>
		internal const int SN_MAX_SIZE = 256;
		/// <summary>
		/// Kept after a successful load, so LoadPdfXpress runs only once and UnlockPdfXpressRuntime
		/// can check that the load happened. It is reset to null on every failure after creation.
		/// </summary>
		private object objWinFormsPDFXpress = null;
		private IntPtr          WorkerId = IntPtr.Zero;		

		/// <summary>
		/// Constructs a Licensing object from an unmanaged ThumbnailXpress instance ID (<see cref="WorkerId">WorkerId</see>).
		/// </summary>
		/// <param name="instanceId">The ID of the the unmanaged ThumbnailXpress instance.</param>
		internal Licensing( IntPtr instanceId )
		{
			WorkerId = instanceId;
		}
	
		
		/// <summary>
		/// Unlocks the web-licensed version of the ThumbnailXpress library.
		/// </summary>
		/// <remarks>
		/// When you are distributing the ThumbnailXpress library as a web control, you can unlock
		/// the control on your development machine.  This method provides an alternative unlock
		/// approach that lets you put up a web page that can unlock the control.
		/// <p>
		/// This method will be ignored if the end-user has registered a developer version of ThumbnailXpress.
		/// This method will set the EvaluationMode to TrialDialog.</p>
		/// </remarks>
		/// <param name="webUnlockKey"> The web unlockkey used unlock the ThumbnailXpress library</param>
		/// <returns>
		/// <p><paramref name="webUnlockKey"/> is not defined or <paramref name="webUnlockKey"/> is
		/// not of type string, the method will return false.</p>
		/// <p><see langword="True"/> - Library was unlocked using the webUnlockKey.</p>
		/// <p><see langword="False"/> - If the webUnlockKey is not valid, the method will return false.</p>
		/// </returns>
		public bool UnlockWeb(string webUnlockKey)
		{			
			// Any non-zero return from the library counts as success. Failures return false
			// instead of throwing.
			return (0 == WorkerImports.TN_SetWebLicense(WorkerId, webUnlockKey)) ? false : true;
		}


		/// <summary>
		/// Unlocks the runtime ThumbnailXpress library.
		/// </summary>
		/// <remarks>Once unlocked, you can enumerate ThumbnailXpress images indefinitely.<BR>
		/// <p>This method de-activates the internal evaluation mode.</p>
		/// </remarks>
		/// <param name="code1">Unlock code 1.</param>
		/// <param name="code2">Unlock code 2.</param>
		/// <param name="code3">Unlock code 3.</param>
		/// <param name="code4">Unlock code 4.</param>
		/// <returns>
		/// <see langword="True"/> - If the unlock codes were accepted.
		/// <see langword="False"/> - If the unlock codes were rejected.
		/// </returns>
		public bool UnlockRuntime( int code1, int code2, int code3, int code4 )
		{
			return (0 == WorkerImports.TN_SetRuntimeLicense(WorkerId, code1, code2, code3, code4)) ? false : true;
		}

		/// <summary>
		/// Allows you to choose the type of dialog that will display after successfully enumerating through 30 images.
		/// </summary>
		/// <value>The <A HREF="Drarivan_ThumbnailXpressSdk_EvaluationMode.htm">EvaluationMode</A> enumerated type, which controls the type of dialog that will display after a successful enumeration through 30 images.</value>
		public EvaluationMode EvaluationMode
		{
			get
			{
				int evalMode = 0;
				EvaluationMode myEvalMode =  EvaluationMode.TrialDialog;
				
				// The return value is not checked. If the call fails, evalMode stays 0 and reads
				// as TrialDialog.
				WorkerImports.TN_GetEvalMode(WorkerId, out evalMode);
				try
				{
					// Unknown values fall back to TrialDialog. Nothing in this try can throw, so
					// the catch never runs.
					switch (evalMode)
					{
						case 0 : myEvalMode = EvaluationMode.TrialDialog; break;
						case 1 : myEvalMode = EvaluationMode.Timeout; break;
					}
					return myEvalMode;
				}
				catch (Exception )
				{
					throw ErrorHandler.HandleLibraryError(16002, "Invalid evaluation mode value.");					
				}
			}
			set
			{
				// The enum is cast straight to int. Its numbers must match the 0 and 1 the getter
				// maps.
				WorkerImports.TN_SetEvalMode(WorkerId, ((int)value));
			}
		}


		/// <summary>
		/// Gets a License Information string.
		/// </summary>
		/// <value>A <see cref="string">string</see> that contains the license information.</value>
		internal string SerialNumber
		{
			get
			{
				int       retval = 0;
				StringBuilder serial = new StringBuilder(SN_MAX_SIZE);

				// Reads the serial through the library's error-string call, into a buffer of
				// SN_MAX_SIZE characters.
				retval = WorkerImports.TN_GetErrorString(WorkerId, serial, SN_MAX_SIZE);
				GC.KeepAlive(this);				

				if (0 == retval)
				{
					throw ErrorHandler.HandleLibraryError("Get SerialNumber failed.");
				}

				return serial.ToString();
			}
		}


		/// <summary>
		/// Unlocks the runtime ImagXpress 8 library.
		/// </summary>
		/// <remarks>Once unlocked, provides access to the full feature set of ImagXpress 8.   Unlocking ImagXpress 8 allows you to read 
		/// SVG/SVGZ images in addition to other supported image formats.  The method supports both production and evaluation license codes.</remarks>
		/// <param name="code1">Unlock code 1.</param>
		/// <param name="code2">Unlock code 2.</param>
		/// <param name="code3">Unlock code 3.</param>
		/// <param name="code4">Unlock code 4.</param>
		/// <returns>
		/// <see langword="True"/> - If the unlock codes were accepted.
		/// <see langword="False"/> - If the unlock codes were rejected.
		/// </returns>
		public bool UnlockIXRuntime(int code1, int code2, int code3, int code4)
		{
			return (0 == WorkerImports.TN_SetIXLicenseCodes(WorkerId, code1, code2, code3, code4)) ? false : true;
		}

		/// <summary>
		/// Sets/Gets ImagXpress 8 License Edition.
		/// </summary>
		/// <value>The <A HREF="Drarivan_ThumbnailXpressSdk_IXLicenseEdition.htm">IXLicenseEdition</A> enumerated type.</value>
		public IXLicenseEdition IXLicenseEdition
		{
			get
			{
				int nResult = 0;

				IXLicenseEdition tmp;
				int val;

				nResult = WorkerImports.TN_GetIXEdition(WorkerId, out val);
				GC.KeepAlive(this);

				if (0 == nResult)
				{
					throw ErrorHandler.HandleLibraryError("Get IXLicenseEdition failed.");
				}

				try
				{
					// Casting an int to an enum never throws. Values outside the enum pass through
					// unchanged, and the catch does not run.
					tmp = (IXLicenseEdition)val;
				}
				catch (Exception )
				{
					throw ErrorHandler.HandleLibraryError(16002, "Invalid ImagXpress license edition value.");
				}

				return tmp;
			}

			set
			{
				int nResult = 0;
				int tmp;

				// get enum value
				tmp = (int)value;

				// call setter
				nResult = WorkerImports.TN_SetIXEdition(WorkerId, tmp);
				GC.KeepAlive(this);
				
				if (0 == nResult)
				{
					throw ErrorHandler.HandleLibraryError("Set IXLicenseEdition failed.");
				}
			}
		}
		

		/// <summary>
		/// <P>This method is deprecated in order to support the most recent version of the PdfXpress API.  ThumbnailXpress v3 only supports 
		/// accessing PDF Xpress v3.  Please use <A HREF="Drarivan_ThumbnailXpressSdk_Licensing_AccessPdfXpress3.htm">AccessPdfXpress3()</A> instead.</P>
		/// </summary>
		[Obsolete("This method will be removed in ThumbnailXpress v4")]
		public void AccessPdfXpress()
		{
			throw new InvalidOperationException("ThumbnailXpress v3 does not support accessing PDF Xpress v1 or PDF Xpress v2.  Please " + 
				"use PDF Xpress v3.");
		}


		/// <summary>
		/// <P>This method is deprecated in order to support the most recent version of the PdfXpress API.  ThumbnailXpress v3 only supports 
		/// accessing PDF Xpress v3.  Please use <A HREF="Drarivan_ThumbnailXpressSdk_Licensing_AccessPdfXpress3.htm">AccessPdfXpress3()</A> 
		/// instead.</P>
		/// </summary>
		/// <param name="code1">Unlock code 1.</param>
		/// <param name="code2">Unlock code 2.</param>
		/// <param name="code3">Unlock code 3.</param>
		/// <param name="code4">Unlock code 4.</param>
		[Obsolete("This method will be removed in ThumbnailXpress v4")]
		public void AccessPdfXpress(int code1, int code2, int code3, int code4)
		{
			throw new InvalidOperationException("ThumbnailXpress v3 does not support accessing PDF Xpress v1 or PDF Xpress v2.  Please " + 
				"use PDF Xpress v3.");
		}

		/// <summary>
		/// <P>This method is deprecated in order to support the most recent version of the PdfXpress API.  ThumbnailXpress v3 only supports 
		/// accessing PDF Xpress v3.  Please use <A HREF="Drarivan_ThumbnailXpressSdk_Licensing_AccessPdfXpress3.htm">AccessPdfXpress3()</A> 
		/// instead.</P>
		/// </summary>
		[Obsolete("This method will be removed in ThumbnailXpress v4")]
		public void AccessPdfXpress2()
		{
			throw new InvalidOperationException("ThumbnailXpress v3 does not support accessing PDF Xpress v1 or PDF Xpress v2.  Please " + 
				"use PDF Xpress v3.");
		}

		/// <summary>
		/// Accesses PDF Xpress 3 which allows ThumbnailXpress to read/write PDF files.
		/// </summary>
		public void AccessPdfXpress3()
		{
			// IntPtr.Size is 8 only in a 64-bit process, so PDF loading is refused there.
			if ((IntPtr.Size) == 8)
			{
				throw new InvalidOperationException("ThumbnailXpress does not currently support accessing PDF Xpress in a 64-bit process.");
			}
			LoadPdfXpress("PegasusImaging.WinForms.PdfXpress3", PDFXpressVersion.PDFXVersion3_0, null);			
		}


		

		//*************************************************
		//	Accessing the licensed version of the
		//	AccessPdfXpress control
		//*************************************************
		private void LoadPdfXpress( string PdfXpressName, PDFXpressVersion eVersion,
			object[] UnlockControlParams)
		{
			// Does nothing once a PDF component has been loaded, so repeated calls are cheap. The
			// version of a later call is ignored.
			if (objWinFormsPDFXpress == null)
			{
				//Load the PDF Xpress wrapper class
				System.Reflection.Assembly thisAssembly = null;
				try
				{
					// A partial-name load pinned to a public key token. If no matching assembly is
					// found, LoadWithPartialName returns null, and the following line throws a
					// NullReferenceException that the general catch reports.
					thisAssembly = System.Reflection.Assembly.LoadWithPartialName(PdfXpressName + 
						", Culture=\"\", PublicKeyToken=80d669b8b606a2da");
					// CreateInstance returns null if the type is missing. The catch below does not
					// clear the field in that case, so later calls skip loading and
					// UnlockPdfXpressRuntime is not blocked.
					objWinFormsPDFXpress = thisAssembly.CreateInstance(PdfXpressName + ".PdfXpress");
				}
				catch(System.IO.FileNotFoundException)
				{
					throw ErrorHandler.HandleLibraryError("Error, cannot find" + PdfXpressName + ".dll");
				}
				catch(Exception ex)
				{
					StringBuilder sb = new StringBuilder(1024);
					sb.Append("Error, exception occurred attempting to find, load, or instantiate " + PdfXpressName + ".PdfXpress. Description = ");
					sb.Append(ex.ToString());
					throw ErrorHandler.HandleLibraryError(sb.ToString());
				}
				
				//Retrieve the PDF Xpress Worker property
				StringBuilder sbResult = new StringBuilder(260);
				bool bPDFXpressPropertyFound = false;
				try
				{
					// Finds the public "Worker" property by name through reflection. Its ToString
					// value is handed to the library as the worker identifier.
					foreach (System.Reflection.PropertyInfo prop in objWinFormsPDFXpress.GetType().GetProperties())
					{
						if (prop.Name == "Worker")
						{
							object result = prop.GetValue(objWinFormsPDFXpress, null);
							// If Worker returns null, this line throws, and the catch clears the
							// loaded object so that a later call can retry.
							sbResult.Append(result.ToString());
							bPDFXpressPropertyFound = true;
							break;
						}
					}
				}
				catch(Exception ex)
				{
					objWinFormsPDFXpress = null;
					StringBuilder sb = new StringBuilder(1024);
					sb.Append("Error, exception occurred attempting to find or retrieve a value from the PDFXpress 'Worker' property in " + PdfXpressName + ".PdfXpress. Description = ");
					sb.Append(ex.ToString());
					throw ErrorHandler.HandleLibraryError(sb.ToString());
				}
								
				if (!bPDFXpressPropertyFound)
				{
					objWinFormsPDFXpress = null;
					throw ErrorHandler.HandleLibraryError("Error, cannot find PDFXpress 'Worker' property in " + PdfXpressName + 
						".PdfXpress1.PdfXpress");
				}	

				ErrorInfo errInfo = new ErrorInfo();
				// The version enum is sent as an int, and the library must accept that number.
				int nRet = WorkerImports.TN_SetPDFWorkerDLL(WorkerId, sbResult.ToString(), (int)eVersion, errInfo, IntPtr.Zero);
				GC.KeepAlive(this);
				if (0 == nRet)
				{
					objWinFormsPDFXpress = null;					
					throw ErrorHandler.HandleLibraryError(errInfo);					
				}
			}
		}

		
		 /// <summary>
		/// Unlocks the runtime PDF Xpress 3 library.
		/// </summary>
		/// <remarks>Once unlocked, provides access to the full feature set of PDF Xpress 3.   Unlocking PDF Xpress 3 should only be 
		/// done in conjunction with a licensed copy of PDF Xpress 3, either purchased as a stand-alone product or as part of ThumbnailXpress.  
		/// These codes are issued with the purchase of a product and may not be obtained by any other means.  The method supports both 
		/// production and evaluation license codes.</remarks>
		/// <param name="code1">Unlock code 1.</param>
		/// <param name="code2">Unlock code 2.</param>
		/// <param name="code3">Unlock code 3.</param>
		/// <param name="code4">Unlock code 4.</param>
		/// <returns>
		/// <see langword="True"/> - If the unlock codes were accepted.
		/// <see langword="False"/> - If the unlock codes were rejected.
		/// </returns>
		public bool UnlockPdfXpressRuntime(int code1, int code2, int code3, int code4)
		{
			// Requires a successful AccessPdfXpress3 call. The older overloads always throw, so
			// they never satisfy this check.
			if (objWinFormsPDFXpress == null)
			{
				throw ErrorHandler.HandleLibraryError("AccessPdfXpress(Int32, Int32, Int32, Int32), AccessPdfXpress2(), or AccessPdfXpress3() " +
					"must be successfully called before calling UnlockPdfXpressRuntime()");
			}
			return (0 == WorkerImports.TN_SetPDFLicenseCodes(WorkerId, code1, code2, code3, code4)) ? false : true;
		}


		/// <summary>
		/// Gets a License Information string.
		/// </summary>
		/// <value>A <see cref="string">string</see> that contains the license information.</value>
		internal string PdfXpressSerialNumber
		{
			get
			{
				int       retval = 0;
				StringBuilder serial = new StringBuilder(SN_MAX_SIZE);

				// Uses a separate PDF error-string call, with the same buffer size as
				// SerialNumber.
				retval = WorkerImports.TN_GetPDFXErrorString(WorkerId, serial, SN_MAX_SIZE);
				GC.KeepAlive(this);				

				if (0 == retval)
				{
					throw ErrorHandler.HandleLibraryError("Get PDFXSerialNumber failed.");
				}

				return serial.ToString();
			}
		}
	}
}
