namespace DVRConfig {
    /// <summary>
    /// One editor keyword, with the text shown to the user and the abbreviation used for display;
    /// all three values are fixed when the object is constructed.
    /// </summary>
    internal class KeywordInfo {

        private string _keyword;
        private string _text;
        private string _abbr;

        public KeywordInfo(string keyword, string text, string abbr) {
            _keyword = keyword;
            _text = text;
            _abbr = abbr;
        }

        /// <summary>
        /// The keyword from the DesignTail Editor configuration files.
        /// </summary>
        public string Keyword {
            get {
                return _keyword;
            }
        }

        /// <summary>
        /// The text displayed in a combo/list box to the user.
        /// </summary>
        public string DisplayText {
            get {
                return _text;
            }
        }

        /// <summary>
        /// Abbreviation used by the display process to identify special fields.
        /// </summary>
        public string Abbreviation {
            get {
                return _abbr;
            }
        }

    }   // End of class KeywordInfo.

}
