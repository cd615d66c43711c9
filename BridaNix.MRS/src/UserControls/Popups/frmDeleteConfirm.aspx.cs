namespace BridaNix.MRS.UserControls.Popups
{
	#region Using Directives

	using System;
    using EvbeDex.HyperControls;
    using EvbeDex.Web.Controls;
	using HelperClasses;
	using Data;
	using System.Web.UI;

	#endregion

	/// <summary>
	/// This page is a template for any Delete confirm prompts.
	/// </summary>
	public class frmDeleteConfirm : CustomPage
	{
		#region Protected Variables and Controls

		protected System.Web.UI.WebControls.Label InjectScript;
		protected EvbeDex.Web.Controls.ButtonBarIcon CancelButton;
		protected EvbeDex.Web.Controls.ButtonBarIcon SaveButton;
		protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
		protected EvbeDex.HyperControls.SettingsHeader txtNote;

		#endregion

		#region Constructor

		/// <summary>
		/// Default
		/// </summary>
		public frmDeleteConfirm()
		{

		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the current localization resource
		/// </summary>
		public string Resource
		{
			get
			{
				// A missing or empty resource key falls back to the generic delete message.
				string resource = Request.QueryString["resource"];
				if (!String.IsNullOrEmpty(resource))
					return resource;
				return "@GenericDelete";
			}
		}

		/// <summary>
		/// Gets the size being passed
		/// </summary>
		public string Number
		{
			get
			{
				// A missing size gives an empty string, so the message's {0} placeholder always
				// has a value.
				string size = Request.QueryString["size"];
				if (!String.IsNullOrEmpty(size))
					return size;
				return "";
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Page_Load
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			this.PopupStyle = PopupType.Simple;
			Title = GlobalStrings.Message;
			AddNoCacheHeadItems();
			
			// The size comes from the query string, so it is HTML-encoded before it goes into the
			// note text.
			txtNote.Text = string.Format(GlobalString(Resource), Server.HtmlEncode(Number));
		}

		#endregion

	}
}
