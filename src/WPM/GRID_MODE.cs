namespace WPM
{
    /// <summary>
    /// How the grid is drawn relative to territory frontiers on the globe.
    /// </summary>
    public enum GRID_MODE
    {
        /// <summary>
        /// projectes above territories
        /// </summary>
        OVERLAY,
        /// <summary>
        /// adjusts alpha inside territory frontiers
        /// </summary>
        MASKED
        
    }
}
