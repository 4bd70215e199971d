/*
 * Carries an upload's operation, state, percent progress, any exception and its result to event
 * handlers.
 */
using System;

namespace Ixdario.Windows.Forms {
	public class UploadStateChangedEventArgs : EventArgs {
		public UploadOperation Operation;
		public UploadState State;
		public int ProgressPercent;
		public Exception Exception;

		public UploadResult Result;
	}
}
