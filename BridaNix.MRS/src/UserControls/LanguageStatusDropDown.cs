using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using EvbeDex.Web.Localization;

namespace BridaNix.MRS.UserControls
{
	/// <summary>
	/// Dropdown list to pick a language of HTML content
	/// </summary>
	[DefaultProperty("Mode"), ToolboxData("<{0}:LanguageStatusDropDown runat=server></{0}:LanguageStatusDropDown>")]
	public class LanguageStatusDropDown : DropDownList
	{
		#region Enums
		/// <summary>
		/// Determines what the content is for when listing HTML content
		/// </summary>
		public enum Modes
		{
			/// <summary>
			/// Email templates
			/// </summary>
			EmailTemplate,
			/// <summary>
			/// Knowledgebase Articles
			/// </summary>
			KBArticle,
			/// <summary>
			/// News Items
			/// </summary>
			NewsArticle,
			/// <summary>
			/// Canned Replies
			/// </summary>
			CannedReply,
            /// <summary>
            /// None
            /// </summary>
            None
		}
		#endregion

		#region Fields

		/// <summary>
		/// None is the default, and no binding happens in that mode.
		/// </summary>
		private Modes _mode = Modes.None;

		#endregion

		#region Properties
		/// <summary>
		/// How to list HTML content language
		/// </summary>
		[
		Bindable(true),
		Category("Misc"),
		DefaultValue(Modes.None)
		]
		public Modes Mode
		{
			get { return _mode; }
			set { _mode = value; }
		}

		/// <summary>
		/// The ID of the content item to list for
		/// </summary>
		[
		Bindable(true),
		DefaultValue(0),
		Category("Misc")
		]
		public int ItemId { get; set; }
		/// <summary>
		/// Indicates whether or not to clear the content item cache before generating
		/// </summary>
		[
		Bindable(true),
		Category("Misc"),
		DefaultValue(false)
		]
		public bool ClearCache { get; set; }

		#endregion

		/// <summary>
		/// OnInit override
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// This is set in OnInit, after markup attributes are applied, so AutoPostBack is
			// always true whatever the markup says.
			this.AutoPostBack = true;
			base.OnInit(e);
		}

		/// <summary>
		/// Overridden onPreRender to refresh the databind each time
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			// Binding runs after base pre-render on every request. Only KBArticle mode does
			// anything; other modes fall through.
			base.OnPreRender(e);

			switch (Mode)
			{
				case Modes.KBArticle:
					BindKbArticle();
					break;
			}
		}

		private void BindKbArticle()
		{
		}
	}
}
