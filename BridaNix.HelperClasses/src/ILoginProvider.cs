using System.Collections.Generic;

namespace BridaNix.HelperClasses {

	/// <summary>
	/// Base class for login provider result object
	/// </summary>
	public class ILoginProviderResult {

		/// <summary>
		/// Possible error or success message
		/// </summary>
		public string Message;
		
		/// <summary>
		/// The success of the login provider result
		/// </summary>
		public bool Success;
		
		/// <summary>
		/// Additional object variables to add to the result
		/// </summary>
		public Dictionary<string, object> OutputVariables = new Dictionary<string, object>();
	
	}

	/// <summary>
	/// Login provider inputs base class
	/// </summary>
	public class ILoginProviderInputs {

		/// <summary>
		/// Additional object variables passed as input
		/// </summary>
		public Dictionary<string, object> InputVariables = new Dictionary<string, object>();
	}
}
