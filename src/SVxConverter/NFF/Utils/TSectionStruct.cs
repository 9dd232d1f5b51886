namespace SVxConverter.NFF.Utils
{
    /// <summary>
    /// Cross-section definition
    /// </summary>
    public struct TSection
    {
        /// <summary>
        /// No unit or order is enforced between StartAngle and EndAngle.
        /// </summary>
        public double StartAngle;
        public double EndAngle;
    }
}
