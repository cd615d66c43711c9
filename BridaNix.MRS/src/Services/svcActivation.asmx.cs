using System.Web.Services;

namespace BridaNix.MRS.Services
{
	/// <summary>
	/// This class is the Activation Web Service Link handler.
	/// </summary>
	public class svcActivation : System.Web.Services.WebService
	{
		// Inherited from System.Web.Services: this.Application, this.Server, this.Session, this.User, and others

		private System.ComponentModel.IContainer components = null;
        
		#region Constructors

		/// <summary>
		/// Constructor Method
		/// </summary>
		public svcActivation()
		{
			//CODEGEN: This call is required by the ASP.NET Web Services Designer
			InitializeComponent();
		}

		#endregion

		#region Methods

		#region Web Methods

		#endregion

		#region Non-Web Methods

		#region Component Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is only set by designer code and InitializeComponent is empty, so it
			// stays null here; the check keeps Dispose from throwing.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			// The base class is disposed in every case, also when disposing is false.
			base.Dispose(disposing);		
		}
		#endregion

		#endregion

		#endregion
	}
}
