using System;

namespace Drarivan.ThumbnailXpressSdk
{
    /// <summary>
    /// Provides data for the Error event
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        private int errorItemIndex;
        private int errorNumber;
        private string errorMessage;
        /// <summary>
        /// Copies the three fields out of the marshalled native struct, so the args stay valid
        /// after the native buffer behind the callback is gone.
        /// </summary>
        internal ErrorEventArgs(ErrorEventInfo errorInfo)
        {
            errorItemIndex=errorInfo.ItemIndex;
            errorNumber=errorInfo.Number;
            errorMessage=errorInfo.Message;
        }

        /// <summary>
        /// Gets the index of the item the error occurred on.
        /// </summary>
        public int ItemIndex
        {
            get{return errorItemIndex;}
            // Setters are public, so a handler can change these values and later handlers see the
            // change.
            set{errorItemIndex=value;}
        }

        /// <summary>
        /// Gets the number of the error that occurred.
        /// </summary>
        public int Number
        {
            get{return errorNumber;}
            set{errorNumber=value;}
        }

        /// <summary>
        /// Gets the descriptive message of the error.
        /// </summary>
        public string Message
        {
            get{return errorMessage;}
            set{errorMessage=value;}
        }
    }
}
