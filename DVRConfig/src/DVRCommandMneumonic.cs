/*
 * Gives the four recorder commands fixed numeric codes, zero through three.
 */
namespace DVRConfig
{
    internal enum DVRCommandMneumonic
    {
        DVR_SETDATE     = 0x00,
        DVR_UPGRADE     = 0x01,
        DVR_RESETCOUNTER = 0x02,
        DVR_FACTORYRESET = 0x03
    }//DVRCommandMneumonic
}//DVRConfig namespace
