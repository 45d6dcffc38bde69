namespace DVRConfig
{
    /// <summary>Enumeration of operation modes</summary>
    public enum OperationModes
    { 
        /// <summary>
        /// No explicit values, so Offline is 0 and the default; inserting members renumbers later
        /// ones.
        /// </summary>
        Offline, Normal, Repair 
    }//OperationModes
}//DVRConfig namespace
