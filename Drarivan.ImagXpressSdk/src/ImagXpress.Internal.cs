using System;
using System.Collections.Generic;

namespace Drarivan.ImagXpressSdk
{
    public partial class ImagXpress
    {
        /// <summary>
        /// Position of parameter IX_UserDesignRun(hWks, wParam, CallBackProc, lParam) 
        /// indicating we are in runtime mode
        /// </summary>
        const int YES_IT_IS_RUNTIME_PARAM = 17;

        /// <summary>
        /// Zero means no workspace, both before IX_WrkrInit and after release. IsAttached and
        /// Worker test for it.
        /// </summary>
        private IntPtr _worker = IntPtr.Zero;

        internal WorkerImports.DesignRunProc _designRun;
        private Licensing _licensing;
        private bool _disposed;
        private List<IDisposable> _picObjectsList;
    }
}
