using System;
using StackLtd.Windows.Forms;

namespace DVRConfig
{
    internal class OverlayItem : VideoOverlay.OverlayTextItem
    {
        /// <summary>
        /// Coordinate holds the on-screen position and gfx.X/Y keep a copy, so StoreCoordinate must
        /// run after every move.
        /// </summary>
        public GFXParamEx gfx;

        public OverlayItem(GFXParamEx param)
            : base()
        {
            SetGFXParam(param);
        }

        public OverlayItem(VideoOverlay.Coordinate coord)
            : base()
        {
            gfx = new GFXParamEx();
            Text = string.Empty;
            SetCoordinate(coord);
        }

        /// <summary>
        /// Sets up the overlay text box based on DVR graphics parameters.
        /// </summary>
        /// <param name="chan">The channel that the overlay data belongs to.</param>
        /// <param name="label">The label of the overlay data.</param>
        /// <param name="format">A valid format string.</param>
        /// <param name="units">The units of the data.</param>
        /// <param name="unit">The units enumeration</param>
        public void SetGFXParam(string chan, string label, string format, string units, short unit)
        {
            gfx.Chan = chan;
            gfx.Label = label;
            gfx.Format = format;
            gfx.UnitString = units;
            // A negative unit leaves the previous Unit in place.
            if(unit > -1)
                gfx.Unit = (UInt16)unit;
            // Row is stored into X and Column into Y, the same pairing SetGFXParam(GFXParamEx)
            // reads back.
            gfx.X = (UInt16)Coordinate.Row;
            gfx.Y = (UInt16)Coordinate.Column;

            // The displayed text is label, then format, then units, joined with no separators.
            Text = gfx.Label + gfx.Format + gfx.UnitString;
            if (gfx.Info.Scaling != null)
                gfx.ScalingName = gfx.Info.Scaling.AssembleScalingName();
        }

        /// <summary>
        /// Sets up the overlay text box based on a DVR graphic parameters structure.
        /// This overload cannot take a GFXParam structure because we need the extended
        /// information.
        /// </summary>
        /// <param name="param">The DVR graphics parameters.</param>
        public void SetGFXParam(GFXParamEx param)
        {
            // The parameters are copied into a new object, so later edits to the caller's object
            // do not move or relabel this item.
            gfx = new GFXParamEx(param);

            Text = gfx.Label + gfx.Format + gfx.UnitString;

            // The position is read back from the copied parameters; the X to Row and Y to Column
            // pairing must match StoreCoordinate.
            Coordinate = new VideoOverlay.Coordinate(gfx.X, gfx.Y);
        }

        public void StoreCoordinate()
        {
            gfx.X = (UInt16)Coordinate.Row;
            gfx.Y = (UInt16)Coordinate.Column;
        }

        public void SetCoordinate(VideoOverlay.Coordinate coord)
        {
            Coordinate = coord;
            StoreCoordinate();
        }

        public static OverlayItem FromGFX(GFXParamEx param)
        {
            return new OverlayItem(param);
        }
    }
}
