/*
 * A search form web part for the knowledge base with a text box, a folder list, a search type list
 * and Search and Clear buttons. The child controls are created as fields, added in OnInit and laid
 * out by hand in RenderChildren. Searching stores a pipe-separated "key=value" session entry,
 * which the article actions panel reads for its back link, then redirects to the search page with
 * the same values in the query string. Clear removes that session entry and redirects to the bare
 * search page. The part is shown only to users who hold any knowledge base permission.
 */
#pragma warning disable 1591

namespace BridaNix.MRS.Main.WebParts
{
	using System;
	using System.Web;
	using System.Web.Caching;
	using System.Xml.Serialization;
	using System.Net.Mail;
	using System.Web.Security;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using System.Web.UI.HtmlControls;

	using BridaNix.Business;
	using BridaNix.Data;
	using BridaNix.Data.Enums;
	using BridaNix.HelperClasses;
	using BridaNix.HelperClasses.Security;
	using BridaNix.MRS;
	using BridaNix.MRS.HelperClasses;
	using BridaNix.MRS.UserControls.Common;

	using EvbeDex.Licensing;
	using EvbeDex.Web;
	using EvbeDex.Web.Controls;
	using EvbeDex.Web.ValidatedControls;
	using EvbeDex.Common;

	using Telerik.Web.UI;
	
	public class KBSearch : CustomerSidePanelBase
	{
		private string _SearchString = "";
		private KBSearchResults.SearchTypes _SearchType;

		[Browsable(true), Category("Functionality"), Personalizable(), Bindable(true), WebBrowsable()]
		public int ParentCategoryID { get; set; }

		[Browsable(true), Category("Functionality"), Personalizable(), Bindable(true), WebBrowsable()]
		public string SearchString
		{
			get
			{
				return _SearchString;
			}
			set
			{
				_SearchString = value;
			}
		}

		[Browsable(true), Category("Functionality"), Personalizable(), Bindable(true), WebBrowsable()]
		public KBSearchResults.SearchTypes SearchType
		{
			get
			{
				return _SearchType;
			}
			set
			{
				_SearchType = value;
			}
		}

		/// <summary>
		/// Created as field initialisers so the constructor can configure the category list before
		/// OnInit adds it to the control tree.
		/// </summary>
		protected KBCategoryList CategoryList = new KBCategoryList();
		protected SimpleButton ClearButton = new SimpleButton();
		protected SimpleButton SearchButton = new SimpleButton();
		protected EvbeDex.Web.ValidatedControls.VTextBox SearchStringBox = new EvbeDex.Web.ValidatedControls.VTextBox();
		protected DropDownList SearchTypeList = new DropDownList();

		public KBSearch()
			: base()
		{
			// Private folders are listed only for local agents.
			this.CategoryList.ShowPrivate = UserHelper.PortalUser.IsLocalAgent;
			this.CategoryList.AllCategoriesText = GlobalStrings.AllFolders;
		}

		public override void Focus()
		{
			SearchStringBox.Focus();
		}

		protected override void OnInit(EventArgs e)
		{
			this.Controls.Add(SearchStringBox);
			this.Controls.Add(SearchTypeList);
			this.Controls.Add(CategoryList);
			this.Controls.Add(SearchButton);
			this.Controls.Add(ClearButton);

			SearchTypeList.ID = "SearchTypeList";
			SearchTypeList.Items.Clear();
			// Item values are the integer values of the enum, which is what OnLoad selects and
			// what the redirect passes as "type".
			SearchTypeList.Items.Add(new ListItem(Strings.Main.WebParts.KBSearch.ArticleContent, ((int) KBSearchResults.SearchTypes.Content).ToString()));
			SearchTypeList.Items.Add(new ListItem(GlobalStrings.ArticleID, ((int) KBSearchResults.SearchTypes.ID).ToString()));

			SearchStringBox.Mode = VTextBox.Modes.Text;
			SearchStringBox.Button = SearchButton;
			// Pressing Enter in either list posts back with the event target "SearchButton", which
			// OnLoad checks to run the search.
			this.CategoryList.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){ __doPostBack('SearchButton', ''); });");
			this.SearchTypeList.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){ __doPostBack('SearchButton', ''); });");

			this.BodyClass = "cBody3";

			this.SearchButton.ID = "SearchButton";
			this.SearchButton.Text = GlobalStrings.Search;
			this.SearchButton.Click += new EventHandler(SearchButton_Click);
			this.ClearButton.ID = "ClearButton";
			this.ClearButton.Text = GlobalStrings.Clear;
			this.ClearButton.Click += new EventHandler(ClearButton_Click);

			base.OnInit(e);

			// View state is turned off after base initialisation. On a first request, OnLoad
			// therefore seeds the controls from the public properties.
			this.EnableViewState = false;
		}

		private void ClearButton_Click(object sender, EventArgs e)
		{
			// The controls are reset, but Response.Redirect(string) ends the response, so the
			// browser shows a freshly loaded empty search page.
			SearchTypeList.SelectedIndex = 0;
			CategoryList.SelectedIndex = 0;
			SearchStringBox.Text = string.Empty;
			
			// Clear session search
			HttpContext.Current.Session["KBSearchSessionReturn"] = null;

			// Redirect to blank page
			HttpContext.Current.Response.Redirect(WebPath.VirtualAppPath + "Main/frmKBSearch.aspx");
		}

		private void SearchButton_Click(object sender, EventArgs e)
		{
			// The text is HTML-encoded and then URL-encoded, so "a&b" becomes "a%26amp%3bb". The
			// same encoded value goes into both the session entry and the redirect.
			string search = HttpUtility.UrlEncode(HttpUtility.HtmlEncode(SearchStringBox.Text.Trim()));

            // Set session values for back functionality
            HttpContext.Current.Session["KBSearchSessionReturn"] = "categoryid=" + this.CategoryList.SelectedValue + "|" + "search=" + search + "|" + "type=" + this.SearchTypeList.SelectedValue;
			// A relative URL, resolved against the current page's folder. The category value is
			// URL-encoded here but is stored unencoded in the session entry.
			this.Page.Response.Redirect(string.Format("frmKBSearch.aspx?categoryid={0}&search={1}&type={2}",
																HttpUtility.UrlEncode(this.CategoryList.SelectedValue),
                                                                search,
																this.SearchTypeList.SelectedValue));
		}

		protected override void OnLoad(EventArgs e)
		{
			// Initial values from the properties are applied only on the first request. On a
			// postback the controls keep what the user posted.
			if(!this.Page.IsPostBack)
			{
				this.SearchStringBox.Text = this.SearchString;
				try
				{
					// If the value is not among the list items, the exception is swallowed and the
					// default selection stays.
					this.CategoryList.SelectedValue = this.ParentCategoryID.ToString();
				}
				catch
				{ }
				try
				{
					this.SearchTypeList.SelectedValue = ((int)this.SearchType).ToString();
				}
				catch
				{ }
			}

			base.OnLoad(e);

			// Handles the Enter-key postback raised by the lists. It runs after base.OnLoad, so
			// posted values are already in the controls.
			if (HttpContext.Current.Request.Form["__EVENTTARGET"] != null && HttpContext.Current.Request.Form["__EVENTTARGET"] == "SearchButton")
			{
				SearchButton_Click(null, null);
			}

			this.Title = Strings.Main.WebParts.KBSearch.Title;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			base.Render(writer);
		}

		protected override void RenderChildren(HtmlTextWriter writer)
		{
			writer.Write("<table class='cDataTable'>");
			writer.Write("<tbody>");
			writer.Write("<tr><td class='MedFixedLabel'>{0}</td><td>", GlobalStrings.Search);
			SearchStringBox.RenderControl(writer);
			writer.Write("</td></tr>");
			writer.Write("<tr><td class='MedFixedLabel'>{0}</td><td>", GlobalStrings.Folder);
			this.CategoryList.RenderControl(writer);
			writer.Write("</td></tr>");
			writer.Write("<tr><td class='MedFixedLabel'>{0}</td><td>", Strings.Main.WebParts.KBSearch.SearchType);
			this.SearchTypeList.RenderControl(writer);
			writer.Write("</td></tr>");
			writer.Write("<tr><td class='MedFixedLabel'></td><td>");
			this.SearchButton.RenderControl(writer);
			this.ClearButton.RenderControl(writer);
			writer.Write("</td></tr>");
			writer.Write("</tbody></table>");
		}

		protected override void OnPreRender(EventArgs e)
		{
			// Visibility is decided at prerender, after any search redirect, so a user without
			// knowledge base permissions never sees the form.
			this.Visible = UserHelper.PortalUser.HasAnyKbPermissions();
			base.OnPreRender(e);
		}

	}
}
