namespace DVRConfig
{
    internal enum DVRCommandMneumonic
    {
        /// <summary>
        /// Values are explicit, so reordering members does not change their numbers.
        /// </summary>
        DVR_SETDATE     = 0x00,
        DVR_UPGRADE     = 0x01
    }//DVRCommandMneumonic
}//DVRConfig namespace
