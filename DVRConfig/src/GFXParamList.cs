using System;
using System.Collections.Generic;
using StackLtd.Framework.DataPro;
using StackLtd.Framework.UnitsOfMeasure;

namespace DVRConfig {
    /// <summary>
    /// List of overlay items on a page, used to check whether a channel name or a whole category is
    /// still referenced before it is removed.
    /// </summary>
    class GFXParamList : List<GFXParamEx>, IChannelList {
        public virtual bool ChannelUsed(string chName) {
            foreach (GFXParamEx cp in this) {
                // Exact, case-sensitive match on the channel name.
                if (cp.Chan.Equals(chName)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does any channel in the current list, belong to the category?
        /// </summary>
        /// <param name="category">Category of channels to check.</param>
        /// <returns>True if any channel in the list belongs to the category.</returns>
        /// <remarks>
        /// This can be used to check if you are allowed to remove a specific category.
        /// </remarks>
        public virtual bool CategoryUsed(string category) {
            foreach (GFXParamEx cp in this) {
                // Any single match is enough to block removal of the category.
                if (cp.Info.IsCategory(category))
                    return true;
            }
            return false;
        }
    }
}
