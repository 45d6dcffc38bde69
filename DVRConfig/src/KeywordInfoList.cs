using System.Collections.Generic;

namespace DVRConfig {
    internal class KeywordInfoList : List<KeywordInfo> {

        /// <summary>
        /// Check for presence of a keyword
        /// </summary>
        /// <param name="keyword">The Keyword value of the keyword to locate</param>
        /// <returns>True if the keyword is in the collection.</returns>
        public bool Contains(string keyword) {
            foreach (KeywordInfo ki in this) {
                if (ki.Keyword == keyword)
                    return true;
            }
            return false;
        }

    }   // End of class KeywordInfoList.

}
