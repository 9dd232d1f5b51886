namespace Brimeto.Vce.Data.RXL
{
    using Brimeto.Vce.Data.Interfaces;
    /// <summary>
    /// Custom EventArg for Progess Reporting.
    /// </summary>
    public class RXLProgressEventArgs : ProgressEventArgs
    {
        private int m_elementCount;
        private int m_elementIndex;

        /// <summary>
        /// Gets or Sets the Element Count to keep track on the total number of objects to be processed.
        /// </summary>
        public int ElementCount
        {
            get
            {
                return m_elementCount;
            }
            set
            {
                // Any int is accepted, including zero, and no fraction is worked out from it here.
                m_elementCount = value;
            }
        }

        /// <summary>
        /// Gets or Sets the Element Index to keep track the number of object that has been processed.
        /// </summary>
        public int ElementIndex
        {
            get
            {
                return m_elementIndex;
            }
            set
            {
                // Stored as given, with no check against ElementCount or for negative values, so
                // nothing here keeps the index within the count.
                m_elementIndex = value;
            }
        }
    }
}
