using System;
using System.ServiceProcess;

namespace FirebirdSql.Data.Services {
	/// <summary>
	/// Provides data for the <c>Output</c> event of the <c>ServiceManager</c> class.
	/// </summary>
	public sealed class ServiceOutputEventArgs : EventArgs {
		#region Fields

		/// <summary>
		/// Set only by the constructor, so the message cannot change after the event is raised.
		/// </summary>
		private string message;

		#endregion

		#region Public Properties

        /// <summary>
        /// Available message from the Firebird Output
        /// </summary>
        public string Message 
        {
            get { return message; }
        }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceOutputEventArgs"/> class.
		/// </summary>
		/// <param name="message">A message.</param>
		public ServiceOutputEventArgs( string message ) {
			// Stored exactly as passed, including null.
			this.message = message;
		}

		#endregion
	}
}
