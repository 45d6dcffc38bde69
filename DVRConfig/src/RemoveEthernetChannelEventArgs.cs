/*
 * Event data that carries a channel name and a Cancel flag. The flag starts false and handlers may
 * set it.
 */
using System;

namespace DVRConfig {
	internal class RemoveEthernetChannelEventArgs : EventArgs {
		private bool
			cancel;
		private string
			name;

		public RemoveEthernetChannelEventArgs(string chName) : base() {
			name = chName;

			Cancel = false;
		}

		public string ChName {
			get {
				return name;
			}
		}

		public bool Cancel {
			get {
				return cancel;
			}
			set {
				cancel = value;
			}
		}
	}
}
