/*
 * Runs a customer portal wizard that creates a support ticket: choose a department, optionally
 * look up customer data, enter the message, then see the new ticket number. Wizard state lives in
 * session under a per-window InstanceID taken from the query string, so each browser tab keeps its
 * own NewTicketInfo. Department selection loads the department's template and custom field
 * controls and may consult an external custom-field web service. The lookup step fills fields from
 * a configured SQL query, and the message step can veto or redirect via an external ticket web
 * service. Submission validates fields, attachments, captcha and email before saving the ticket,
 * message, field values and attachments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.Security;
using EvbeDex.Web;
using EvbeDex.Web.ValidatedControls;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvbeDex.Common.Text;
using BridaNix.MRS.UserControls;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Main.WebParts;
using BridaNix.MRS.Main.TicketPanels;
using EvbeDex.Web.HttpHandlers;
using BridaNix.Business.Tickets;
using CustomTicketProvider = BridaNix.HelperClasses.LoginProviderProxy;

namespace BridaNix.MRS.Main
{
	public class frmNewTicket : BridaNix.MRS.HelperClasses.CustomPage
	{
		//Object InstanceId
		public Guid InstanceID;

		#region Controls
		protected BreadcrumbsPanel BreadcrumbsPanel1;
		protected CustomerLogin CustomerLogin1;
		protected LiveChatIndicator LiveChatIndicator1;
		protected TipTextPanel TipTextPanel1;
		/// <summary>
		/// The wizard's step container; code switches steps by ActiveViewIndex 0, 1 and 2 and by
		/// SetActiveView for the submitted view.
		/// </summary>
		protected MultiView MV1;
		protected View DepartmentChoiceView;
		protected Label DepartmentPageText;
		protected DropDownList DepartmentList;
		protected EvbeDex.Web.Controls.SimpleButton DepartmentNextIcon;
		protected View InformationLookupView;
		protected HtmlGenericControl LookupDiv;
		protected Panel InformationLookupPanel;
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
		protected HtmlTableRow SearchTypeRow;
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel3;
		protected DropDownList SearchTypeDropDown;
		protected HtmlTableRow SearchRow1;
		protected Label SearchLabel1;
		protected VTextBox SearchBox1;
		protected HtmlTableRow SearchRow2;
		protected Label SearchLabel2;
		protected VTextBox SearchBox2;
		protected HtmlTableRow SearchRow3;
		protected Label SearchLabel3;
		protected VTextBox SearchBox3;
		protected Panel NoInformationLookupPanel;
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel6;
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel7;
		protected CustomFieldCollectionControl CustomFieldTablePre;
		protected EvbeDex.Web.Controls.SimpleButton InformationLookupBackIcon;
		protected EvbeDex.Web.Controls.SimpleButton InformationLookupNextIcon;
		protected View EnterMessageView;
		protected HtmlGenericControl CustomFieldSection;
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel4;
		protected Label PreTicketMessage1;
		protected CustomFieldCollectionControl CustomFieldTablePost;
		protected HtmlTable FromEmailAddressTable;
		protected VLabel GlobalizedLabel14;
		protected TextBox EmailAddress;
		protected VLabel GlobalizedLabel9;
		protected TextBox Subject;
		protected VLabel GlobalizedLabel10;
		protected TextBox MessageBody;
		protected HtmlTable AttachmentTable;
		protected EvbeDex.Web.Controls.GlobalizedLabel AttachmentGlobalizedLabel;
		protected Panel FileUploadPanel1;
		protected FileUpload FileUpload1;
		protected Panel FileUploadPanel2;
		protected FileUpload FileUpload2;
		protected Panel FileUploadPanel3;
		protected FileUpload FileUpload3;
		protected Panel FileUploadPanel4;
		protected FileUpload FileUpload4;
		protected Panel FileUploadPanel5;
		protected FileUpload FileUpload5;
		protected HtmlTable CaptchaTable;
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel12;
		protected System.Web.UI.WebControls.Image imgCaptcha;
		protected TextBox txtCaptcha;
		protected EvbeDex.Web.Controls.SimpleButton SubmitIcon;
		protected EvbeDex.Web.Controls.SimpleButton CancelIcon;
		protected UpdatePanel UpdatePanel3;
		protected KBSearchResults KBSearchResults1;
		protected LinkButton KBSearchLinkButton;
		protected View TicketSubmittedView;
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel13;
		protected Label PostTicketMessage1;
		protected Label TicketSubmittedLabel;
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel15;
		protected Label TicketNumberLabel;
		#endregion

		#region Properties
		/// <summary>
		/// Lazily creates the session-held wizard state on first access, so it is never null. The
		/// owner is stamped only while UserID is still 0. A state begun anonymously is therefore
		/// claimed by the first logged-in user who reads it, and one stamped with a user ID is
		/// never reassigned.
		/// </summary>
		public NewTicketInfo TicketInfo
		{
			get
			{
				NewTicketInfo ret = this.Session["TicketInfo_" + InstanceID] as NewTicketInfo;
				if (ret == null)
				{
					ret = new NewTicketInfo();
					this.Session["TicketInfo_" + InstanceID] = ret;
				}
				if (ret.UserID == 0 && UserHelper.PortalUser.UserID != 0)
				{
					ret.UserID = UserHelper.PortalUser.UserID;
				}
				return ret;
			}
		}
		/// <summary>
		/// Holds the number of a ticket already created in this wizard instance. An empty string
		/// means nothing has been submitted yet.
		/// </summary>
		public string SubmittedTicketNumber
		{
			get { return Session["SubmittedTicketNumber_" + InstanceID] as String ?? string.Empty; }
			set { Session["SubmittedTicketNumber_" + InstanceID] = value; }
		}
		#endregion

		#region Initialization

		/// <summary>
		/// Runs before view state and Page_Load. It guarantees a valid InstanceID and a session
		/// state owned by the current user, then prepares the custom field tables and attachment
		/// inputs that every step needs.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// Do not change this.  By setting to false, the page will
			// not auto-focus on the customer login.  If the page does
			// auto-focus, it interferes with the login process.
			this.CustomerLogin1.AllowAutoFocus = false;

			this.KBSearchLinkButton.Click += new EventHandler(KBSearchLinkButton_Click);
			this.SearchTypeDropDown.SelectedIndexChanged += new EventHandler(SearchTypeDropDown_SelectedIndexChanged);
			
			// A missing or unparseable InstanceID yields Guid.Empty. Redirecting with a fresh Guid
			// and endResponse true ends this request, so the rest of OnInit runs only with a real
			// ID.
			this.InstanceID = GetQueryGuid("InstanceID");
			if (this.InstanceID == Guid.Empty)
			{
				Response.Redirect(WebPath.VirtualAppPath + "Main/frmNewTicket.aspx?InstanceID=" + Guid.NewGuid(), true);
			}
			// If the state stored under this InstanceID belongs to another user ID, such as after
			// logging in or out, a new InstanceID is issued. This stops another user's department,
			// fields or submitted number from carrying over.
			if (TicketInfo.UserID != UserHelper.PortalUser.UserID)
			{
				Response.Redirect(WebPath.VirtualAppPath + "Main/frmNewTicket.aspx?InstanceID=" + Guid.NewGuid(), true);
			}
			CreateCustomFieldControls();
			InitCustomFieldControls();

			KBSearchResults1.SmallResults = false;

			//First, disable the attachment control's visibility if the DB setting has it disabled
			//Then, initialize any controls that should be visible based on the settings
			int numAttachments = Global.Settings.DB_MaxAttachmentsInPortal;
			// The attachment table shows only when attachments are allowed and the limit is at
			// least 1. Each upload panel up to the limit is then made visible, so a limit of 3
			// shows panels 1 to 3 and leaves 4 and 5 as the markup sets them. A limit above 5
			// still shows only five.
			AttachmentTable.Visible = (Global.Settings.DB_SubmitTickets_AllowAttachments && (numAttachments >= 1));
			if (numAttachments >= 1)
				FileUploadPanel1.Visible = true;
			if (numAttachments >= 2)
				FileUploadPanel2.Visible = true;
			if (numAttachments >= 3)
				FileUploadPanel3.Visible = true;
			if (numAttachments >= 4)
				FileUploadPanel4.Visible = true;
			if (numAttachments >= 5)
				FileUploadPanel5.Visible = true;

			// Uses the singular label only when exactly one upload is offered.
			this.AttachmentGlobalizedLabel.ResourceIDGlobal = numAttachments == 1 ? "@Attachment" : "@Attachments";
		}

		/// <summary>
		/// Rebuilds one UserFieldControl per cached custom field and replaces the list held in
		/// TicketInfo. Fields mapped to the user's email or display name are prefilled from the
		/// logged-in user's data. It then reloads the template's field mappings in SortOrder,
		/// leaving the mapping list empty when no template is chosen yet.
		/// </summary>
		private void InitializeTicketCustomFields()
		{
			List<UserFieldControl> list = new List<UserFieldControl>();
			var coll = CustomDataFieldCache.GetAll();
			foreach (CustomDataFieldEntity entity in coll)
			{
				UserFieldControl field = new UserFieldControl(entity);
				field.ID = "field" + entity.CustomFieldID;
				field.DisplayName = entity.DisplayName;
				field.AutoFill = true;
				field.UseCustomerSideClasses = true;
				// Display names starting with "@" are resource keys. They are replaced by the
				// global resource text, and the key is kept if no resource exists.
				if (field.DisplayName.StartsWith("@"))
				{
					field.DisplayName = EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(field.DisplayName);
				}
				if (UserHelper.PortalUser.UserData != null)
				{
					if (entity.SpecialMapping == "UserEmailAddress")
						field.SetValue(UserHelper.PortalUser.UserData.Email);
					if (entity.SpecialMapping == "UserDisplayName")
						field.SetValue(UserHelper.PortalUser.UserData.DisplayName);
				}
				list.Add(field);
				// Each control is added to the list before it is attached to the page, so the list
				// is complete even if later controls fail to set up.
				field.SetupControl(this);
			}
			TicketInfo.UserFieldControls = list;

			TicketInfo.Mappings = new List<CustomDataFieldInCustomTemplateEntity>();
			if (TicketInfo.CustomTemplateID != 0)
			{
				TicketInfo.Mappings.AddRange(CustomDataFieldInCustomTemplateEntityBase.GetByCustomTemplateID(TicketInfo.CustomTemplateID, "SortOrder"));
			}
		}

		/// <summary>
		/// Points both custom field tables at the shared session state and marks which one renders
		/// pre-lookup fields. It clears their child controls so they start empty on every request.
		/// </summary>
		private void CreateCustomFieldControls()
		{
			this.CustomFieldTablePre.TI = TicketInfo;
			this.CustomFieldTablePost.TI = TicketInfo;
			this.CustomFieldTablePre.IsPre = true;
			this.CustomFieldTablePost.IsPre = false;
			this.CustomFieldTablePre.Controls.Clear();
			this.CustomFieldTablePost.Controls.Clear();
		}

		//This is a hidden linkbutton used for Pagecontext knowledge base search
		void KBSearchLinkButton_Click(object sender, EventArgs e)
		{
			if (!UserHelper.PortalUser.HasAnyKbPermissions())
			{
				//Cannot allow KB search, because user doesn't have permission
				this.KBSearchResults1.SearchString = "";
				this.KBSearchResults1.Visible = false;
				return;
			}
			// The joining space always adds one character. Subject "abc" with an empty body gives
			// "abc " of length 4, which is not searched, while "abcd" gives length 5 and triggers
			// a search.
			string searchString = this.Subject.Text.Trim() + " " + this.MessageBody.Text.Trim();
			if (searchString.Length > 4)
			{
				this.KBSearchResults1.SearchString = searchString;
				this.KBSearchResults1.Visible = true;
				this.KBSearchResults1.MaxResults = 4;
				this.KBSearchResults1.Title = Strings.Main.frmNewTicket.RelevantArticles;
				this.KBSearchResults1.NavigateTarget = "_blank";
				this.KBSearchResults1.DoSearch();
			}
			else
			{
				this.KBSearchResults1.SearchString = "";
				this.KBSearchResults1.Visible = false;
			}
		}

		/// <summary>
		/// Redirects users lacking the configured new-ticket permission, sets breadcrumbs, and on
		/// the first request only fills the department list, runs the initial KB check and decides
		/// whether a captcha is required.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			this.Title = GlobalStrings.NewTicket;
			CustomFieldTablePost.IsFromPortal = true;
			if (!UserHelper.PortalUser.HasPermissionType(Global.Settings.DB_WebSupportNewTicketRestriction))
			{
				Response.Redirect("~/Default.aspx");
			}

			//Do not allow a page level knowledge base search when the page is displaying a search result
			this.KBSearchResults1.RecordSearch = false;

			this.BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_Home"), "Default.aspx");
			this.BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_NewTicket"), "");

			if (!IsPostBack)
			{
				InitializeTicketCustomFields();
				FillInputFields();
				KBSearchLinkButton_Click(null, null);
				// A captcha is required only when the setting is on and the visitor is anonymous,
				// or is not a local agent and has an unverified email.
				CaptchaTable.Visible = ((UserHelper.PortalUser.UserData == null || (!UserHelper.PortalUser.IsLocalAgent && !UserHelper.PortalUser.UserData.IsEmailVerified)) && Global.Settings.DB_SubmitTickets_RequireCaptcha);
				// A new captcha is generated on every first load, so a reopened page never reuses
				// an earlier answer.
				CaptchaImageHandler.RegenerateSessionCaptcha();
				imgCaptcha.ImageUrl = CaptchaImageHandler.CaptchaImageUrl();
			}
		}

		/// <summary>
		/// Goes back one step from the message view. Without a template, or with no pre-lookup
		/// fields to show, that means the department list. Otherwise it re-runs the department step
		/// to rebuild the lookup view.
		/// </summary>
		public void CancelIcon_Click(object sender, EventArgs e)
		{
			if (TicketInfo.CustomTemplateID == 0)
			{
				this.MV1.ActiveViewIndex = 0;
			}
			else
			{
				if (!CustomFieldTablePre.NeedToShow)
				{
					this.MV1.ActiveViewIndex = 0;
				}
				else
				{
					DepartmentNextIcon_Click(sender, e);
				}
			}
		}

		/// <summary>
		/// Decides whether the separate "from" email box is shown. Anonymous users, or users
		/// without an email, see it only when no custom field shows an email. Users with an email
		/// keep the markup's visibility unless no custom field shows an email, in which case it is
		/// hidden.
		/// </summary>
		private void InitCustomFieldControls()
		{
			if (UserHelper.PortalUser.UserData == null || string.IsNullOrEmpty(UserHelper.PortalUser.UserData.Email))
			{
				FromEmailAddressTable.Visible = !CustomFieldTablePost.VisibleEmail;
			}
			else
			{
				if (!CustomFieldTablePost.VisibleEmail)
				{
					FromEmailAddressTable.Visible = false;
				}
			}
		}

		/// <summary>
		/// Fills the department list with departments that accept tickets from this user in the
		/// current brand. None means an error and a hidden list. Exactly one is preselected with no
		/// placeholder. Several get a "choose one" placeholder with value "0", which
		/// DepartmentNextIcon_Click rejects.
		/// </summary>
		private void FillInputFields()
		{
			List<DepartmentEntity> coll = DepartmentUtilities.GetDeptsForUserTicketSubmission(UserHelper.PortalUser, BrandCache.GetCurrentBrandFromContext(Context).BrandID);
			//Check if the system has no departments with ticket submission enabled.
			if (coll.Count == 0)
			{
				ResultFailure = Strings.Main.frmNewTicket.TicketsNotEnabled;
				DepartmentList.Visible = false;
			}
			else if (coll.Count == 1)
			{
				DepartmentList.Items.Add(TranslationHelper.GetTranslation(coll[0].DisplayName), coll[0].DepartmentID);
				DepartmentList.SelectedIndex = 0;
				DepartmentList.Visible = true;
			}
			else
			{
				DepartmentList.Items.Add(GlobalStrings.ChooseOne, "0");
				foreach (DepartmentEntity dept in coll)
				{
					DepartmentList.Items.Add(TranslationHelper.GetTranslation(dept.DisplayName), dept.DepartmentID);
				}
				DepartmentList.Visible = true;
			}
			//Set CustomTextDept
			string CustomTextDept = Global.Settings.DB_NewTicket_CustomTextDept;
			if (!string.IsNullOrEmpty(CustomTextDept))
			{
				DepartmentPageText.Visible = true;
				CustomTextDept = TranslationHelper.GetTranslation(CustomTextDept);
				// The translated department text is used as is, unless it still begins with the
				// default blurb key; then it is resolved through the global strings.
				CustomTextDept = CustomTextDept.StartsWith("@DefaultTicketDepartmentBlurb") ? GlobalString(CustomTextDept) : CustomTextDept;
				DepartmentPageText.Text = CustomTextDept;
			}
		}

		#endregion

		/// <summary>
		/// Handles leaving the department step. It records the chosen department, loads its pre-
		/// and post-submit notes and template, and rebuilds the custom fields for that template. It
		/// then asks the custom-field provider (PRE location) whether to continue before moving to
		/// the lookup step.
		/// </summary>
		public void DepartmentNextIcon_Click(object sender, EventArgs e)
		{
			if (DepartmentList.SelectedValue == "0")
			{
				ResultFailure = Strings.Main.frmNewTicket.ErrorChooseDepartment;
				return; //return failure
			}
			// If the value does not parse, TryParse leaves DepartmentID at 0.
			int.TryParse(DepartmentList.SelectedValue, out TicketInfo.DepartmentID);
			DepartmentEntity dept = DepartmentCache.Get(TicketInfo.DepartmentID);

			//load pre ticket message
			PreTicketMessage1.Text = TranslationHelper.GetTranslation(DepartmentSettingsCache.GetSetting(TicketInfo.DepartmentID, DepartmentSettingEntity.Keys.TicketPreSubmitText));
			// Notes are wrapped in a styled div only when the department has text, so an empty
			// setting renders nothing.
			if (PreTicketMessage1.Text.Length > 0)
				PreTicketMessage1.Text = "<div class=\"PaddedNoteNoTop\">" + PreTicketMessage1.Text + "</div>";

			//load post ticket message
			PostTicketMessage1.Text = TranslationHelper.GetTranslation(DepartmentSettingsCache.GetSetting(TicketInfo.DepartmentID, DepartmentSettingEntity.Keys.TicketPostSubmitText));
			if (PostTicketMessage1.Text.Length > 0)
				PostTicketMessage1.Text = "<div class=\"PaddedNoteNoTop\">" + PostTicketMessage1.Text + "</div>";

			TicketInfo.CustomTemplateID = dept.CustomTemplateID_Ticket;
			// Fields must be rebuilt after CustomTemplateID is set, because
			// InitializeTicketCustomFields loads mappings for that template.
			InitializeTicketCustomFields();
			InitCustomFieldControls();

			string message;
			bool ok = CallCustomFieldProvider(dept, true, out message);
			if (!ok)
			{
				this.ResultFailure = message;
				return;  // Stop if they said no
			}

			ShowInformationLookup();
		}

		/// <summary>
		/// Returns true without any call unless enterprise features are on and the provider setting
		/// is "webservice". Otherwise it sends name=value strings (credentials, user, department,
		/// PRE or REGULAR location, and every non-empty field value as cf_&lt;name&gt;) and applies
		/// the reply. Any exception, including a malformed boolean in the reply, reports the
		/// problem and returns false with a generic message.
		/// </summary>
		private bool CallCustomFieldProvider(DepartmentEntity dept, bool Pre, out string message)
		{
			message = "";
			bool onlyRequiredMissing = true;
			if (HasEnterpriseFunctionality && Global.Settings.DB_CustomFieldProvider == "webservice")
			{
				try
				{
					CustomTicketProvider.MyBridaNixProvider service = new CustomTicketProvider.MyBridaNixProvider();
					service.Url = Global.Settings.DB_CustomFieldProvider_WebServiceUrl;

					CustomTicketProvider.ExternalCustomFieldProviderInputs inputs = new CustomTicketProvider.ExternalCustomFieldProviderInputs();
					List<string> inputVariables = new List<string>();
					inputVariables.Add("authPW=" + Global.Settings.DB_CustomFieldProvider_WebServiceAuthPW);
					try
					{
						// Including the username is best effort; a failure here only drops that
						// one variable.
						if (UserHelper.PortalUser.UserData != null)
						{
							inputVariables.Add("loginUsername=" + UserHelper.PortalUser.UserData.UserName);
						}
					}
					catch { } // attempt to include logged in username
					inputVariables.Add("departmentName=" + TranslationHelper.GetTranslation(dept.DisplayName));
					if (Pre)
						inputVariables.Add("location=PRE");
					else
						inputVariables.Add("location=REGULAR");
					inputVariables.Add("interactiontype=ticket");
					foreach (UserFieldControl fc in TicketInfo.UserFieldControls)
					{
						string value = fc.GetValue();
						if (!string.IsNullOrEmpty(value))
						{
							inputVariables.Add("cf_" + fc.Field.DisplayName + "=" + value.Trim());
						}
					}

					inputs.InputVariables = inputVariables.ToArray();
					CustomTicketProvider.ExternalCustomFieldProviderResult result = service.GetCustomFieldOptions(inputs);
					message = result.Message;
					// A refusal returns false with the provider's message before any reply data is
					// applied.
					if (!result.Success)
					{
						return false;  // They don't want to fill out this form!
					}

					foreach (string str in result.OutputVariables)
					{
						// The text after the marker is parsed as a boolean and becomes the return
						// value. "CanStartTickets=false" stops the wizard at this step.
						if (str.StartsWithInvariant("canstarttickets=") && str.Length > "CanStartTickets=".Length)
						{
							onlyRequiredMissing = bool.Parse(str.Substring("CanStartTickets=".Length));
						}

						// Custom fields sent back from the provider
						if (str.StartsWithInvariant("cf_"))
						{
							// A "cf_Name=Value" entry sets the field control whose name is "Name"
							// to "Value" trimmed. Entries with no name after "cf_", with no "=",
							// or for fields that are not found are ignored.
							string[] cf_aValue = str.Split(new char[] { '=' });
							if (cf_aValue[0].Length > 3 && cf_aValue.Length > 1)
							{
								string cf_name = cf_aValue[0].Substring(3);
								UserFieldControl fc = TicketInfo.GetFieldControlByName(cf_name);
								if (fc != null)
								{
									fc.SetValue(cf_aValue[1].Trim());
									TicketInfo.UpdateFieldControl(cf_name, fc);
								}
							}
						}
					}

					// Provider field metadata replaces the previous call's entries rather than
					// adding to them. IsPreField and the required-field checks read this list
					// later.
					TicketInfo.ExternalCustomFieldData.Clear();
					foreach (CustomTicketProvider.ExternalCustomFieldData cf in result.CustomFieldDataItems)
					{
						TicketInfo.ExternalCustomFieldData.Add(cf);
					}
				}
				catch (Exception ex)
				{
					message = GlobalStrings.ExternalProviderError;
					ProblemHandler.ReportProblem(ex, "BridaNix could not connect to the external provider. The server is unavailable or the url is incorrect.", true, false);
					onlyRequiredMissing = false;
				}
			}

			return onlyRequiredMissing;
		}

		#region Information Lookup methods and events

		/// <summary>
		/// Moves to the lookup step. With no template it goes straight to the message step.
		/// Otherwise it lists the template's data searches. Zero searches hides the lookup panel,
		/// one hides the type chooser, and the first search is selected to lay out its inputs.
		/// </summary>
		private void ShowInformationLookup()
		{
			MV1.ActiveViewIndex = 1;

			if (TicketInfo.CustomTemplateID == 0)
			{
				ShowSubmitTicket();
				return;
			}

			var col = CustomDataSearchInCustomTemplateEntityBase.GetByCustomTemplateID(TicketInfo.CustomTemplateID);
			foreach (CustomDataSearchInCustomTemplateEntity mapping in col)
			{
				SearchTypeDropDown.Items.Add(new ListItem(TranslationHelper.GetTranslation(mapping.DisplayName), mapping.CustomDataSearchID.ToString()));
			}

			//If the department has information search items, then display them
			InformationLookupPanel.Visible = true;
			
			//There is no information lookup available
			if (SearchTypeDropDown.Items.Count == 0)
			{
				// With no searches, the "no lookup" panel is shown instead. That panel holds the
				// pre-lookup custom fields.
				InformationLookupPanel.Visible = false;
			}
			else if (SearchTypeDropDown.Items.Count == 1)
			{
				//There is one information option so we don't want to show the dropdown box, just the options
				//for information lookups.
				SearchTypeRow.Visible = false;
			}
			NoInformationLookupPanel.Visible = !InformationLookupPanel.Visible;

			//Initialize the search statement
			if (SearchTypeDropDown.Items.Count > 0)
			{
				SearchTypeDropDown.SelectedIndex = 0;
				SearchTypeDropDown_SelectedIndexChanged(null, EventArgs.Empty);
			}
			else
			{
				// With no searches and no pre-lookup fields to fill, the lookup step has nothing
				// to show and is skipped.
				if (!CustomFieldTablePre.NeedToShow) { ShowSubmitTicket(); }
			}
		}

		/// <summary>
		/// Lays out the input rows for the selected search. Inputs are placed by position into rows
		/// 1, 2 and 3, so a search with two inputs shows rows 1 and 2 and leaves row 3 hidden.
		/// Password inputs use masked text boxes.
		/// </summary>
		private void SearchTypeDropDown_SelectedIndexChanged(object sender, EventArgs e)
		{
			//Hide all of the search input boxes
			SearchRow1.Visible = false;
			SearchRow2.Visible = false;
			SearchRow3.Visible = false;
			
			//Get the search inputs for the selected search
			int count = 0;
			// SelectedValue holds the CustomDataSearchID written into each list item by
			// ShowInformationLookup.
			List<CustomDataSearchInputEntity> inputs = CustomDataSearchInputEntityBase.GetByCustomDataSearchID(int.Parse(SearchTypeDropDown.SelectedValue));
			foreach (CustomDataSearchInputEntity input in inputs)
			{
				//Got the visible label control
				Label lblControl = (count == 0 ? SearchLabel1 : (count == 1 ? SearchLabel2 : SearchLabel3));
				//Get the visible input control
				VTextBox boxControl = (count == 0 ? SearchBox1 : (count == 1 ? SearchBox2 : SearchBox3));
				//Get the visible table row container
				HtmlTableRow rowControl = (count == 0 ? SearchRow1 : (count == 1 ? SearchRow2 : SearchRow3));

				lblControl.Text = TranslationHelper.GetTranslation(input.FieldFriendlyName);
				rowControl.Visible = true;
				boxControl.TextMode = input.IsPassword ? TextBoxMode.Password : TextBoxMode.SingleLine;
				count++;
			}
		}

		/// <summary>
		/// Handles leaving the lookup step. With a template and no searches, it copies pre-lookup
		/// field values into TicketInfo.CustomFields and enforces required fields. With searches,
		/// it runs DoSearch. Either way it then calls the custom-field provider (REGULAR location)
		/// and moves to the message step.
		/// </summary>
		public void InformationLookupNextIcon_Click(object sender, EventArgs e)
		{
			//Check if this is with a CustomTemplateID
			if (TicketInfo.CustomTemplateID != 0)
			{
				//If the DepartmentQuery does not exist or has no items, skip it.
				if (SearchTypeDropDown.Items.Count == 0)
				{
					//Parse through all fields in the form for pre-ticket
					foreach (UserFieldControl fc in TicketInfo.UserFieldControls)
					{
						// Only fields the provider marked for display with the lookup are copied
						// here; the other fields are copied when the ticket is submitted.
						bool? pre = IsPreField(fc);
						if (pre != null && pre == true) 
						{
							TicketInfo.CustomFields[fc.Field.CustomFieldID] = fc.GetValue();
						}
						// Required checks apply only to visible controls, and whitespace-only
						// values count as empty. The first failure stops the step with that
						// field's name.
						if (fc.IsRequired && fc.Visible)
						{
							if (string.IsNullOrEmpty(fc.GetValue()) || fc.GetValue().Trim().Length == 0)
							{
								string name = fc.DisplayName;
								name = GlobalStringNoReplaceIfNotPresent(name);
								ResultFailure = String.Format(Strings.Main.frmNewTicket.ErrorRequired, name);
								return;
							}
						}
					}
					//Parse through all fields for POST ticket mappings
					foreach (CustomDataFieldInCustomTemplateEntity mapping in CustomDataFieldInCustomTemplateEntityBase.GetByCustomTemplateID(TicketInfo.CustomTemplateID, "SortOrder"))
					{
						int customFieldID = mapping.CustomFieldID;
						CustomDataFieldEntity field = CustomDataFieldCache.Get(mapping.CustomFieldID);
						CustomTicketProvider.ExternalCustomFieldData cfData = null;
						// No break follows a match, so if the provider sent duplicate names the
						// last matching entry is used.
						foreach (CustomTicketProvider.ExternalCustomFieldData cf in TicketInfo.ExternalCustomFieldData)
						{
							if (cf.CustomFieldName.EqualsInvariant(field.DisplayName))
							{
								cfData = cf;
							}
						}
						if (cfData != null && cfData.ChangeRequired && cfData.NewRequiredValue && cfData.DisplayWithInformationLookup)
						{
							string value;
							TicketInfo.CustomFields.TryGetValue(customFieldID, out value);
							if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
							{
								string name = mapping.DisplayName;
								name = GlobalStringNoReplaceIfNotPresent(name);
								ResultFailure = String.Format(Strings.Main.frmNewTicket.ErrorRequired, name);
								return;
							}
						}
					}
				}
				else
				{
					bool results = DoSearch();
					// A search with no rows blocks progress only if nothing was collected earlier.
					// Values found in an earlier search or supplied by the provider let the user
					// continue.
					if (!results && TicketInfo.CustomFields.Count == 0)
					{
						ResultFailure = GlobalStrings.ErrorNoResultsForSearch;
						return;
					}	
				}
			}
			//Continue with the NEXT test
			
			DepartmentEntity dept = DepartmentCache.Get(TicketInfo.DepartmentID);

			string message;
			bool ok = CallCustomFieldProvider(dept, false, out message);
			if (!ok)
			{
				this.ResultFailure = message;
				return;  // Stop if they said no
			}
			InitCustomFieldControls();
			ShowSubmitTicket();
		}

		/// <summary>
		/// Runs the selected search's configured SQL query with the typed inputs as parameters. On
		/// the first returned row it copies each mapped result column into its field control and
		/// into CustomFields. It returns true only when a row was read. Non-SQL searches, empty
		/// inputs and any exception return false.
		/// </summary>
		private bool DoSearch()
		{
			bool search = false;
			try
			{
				//Get the CustomDataSearch
				CustomDataSearchEntity cds = CustomDataSearchEntityBase.Get(int.Parse(SearchTypeDropDown.SelectedValue));

				//If the CustomDataSearch does not have a SQL Query type, skip it
				if (cds.QueryType == CustomDataSearchEntity.QueryTypes.SqlQuery)
				{
					//Get the search inputs using the sort order
					List<CustomDataSearchInputEntity> inputs = CustomDataSearchInputEntityBase.GetByCustomDataSearchID(cds.CustomDataSearchID, "SortOrder");
					//Get the input boxes on the form
					TextBox[] boxes = new TextBox[3] { SearchBox1, SearchBox2, SearchBox3 };
					//Prepare our SqlParameters for the execution of the query
					List<SqlParameter> parameters = new List<SqlParameter>();
					int count = 0;
					foreach (CustomDataSearchInputEntity input in inputs)
					{
						//Check if the query uses the old ? query method, if so, patch in a parameter.
						if (input.QueryParameterName == "?")
							input.QueryParameterName = "@v153513" + count;

						SqlParameter parameter = new SqlParameter(input.QueryParameterName, boxes[count].Text.Trim());
						parameters.Add(parameter);
						//We don't want to return anything if there are empty search fields
						if (boxes[count].Text.Trim().Length == 0)
							return false;
						count++;
					}

					//Get the CustomDataSearchOutputs and put them into a predictable order
					List<CustomDataSearchOutputEntity> outputs = CustomDataSearchOutputEntityBase.GetByCustomDataSearchID(cds.CustomDataSearchID, "QueryResultFieldName");

					//Try to query the database
					//Set the impersonation on our database query
					using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
					using (SqlConnection conn = new SqlConnection(cds.DatabaseQueryConnection))
					{
						conn.Open();
						using (SqlCommand cmd = new SqlCommand(cds.DatabaseQueryText, conn))
						{
							cmd.Parameters.AddRange(parameters.ToArray());
							using (SqlDataReader reader = cmd.ExecuteReader())
							{
								// Only the first row is used; further rows are ignored.
								if (reader.Read()) //There is at least one returned row
								{
									//For each mapping
									foreach (CustomDataSearchOutputEntity output in outputs)
									{
										string value = reader[output.QueryResultFieldName].ToString();
										UserFieldControl fc = TicketInfo.GetFieldControl(output.CustomFieldID);
										if (fc != null)
										{
											fc.SetValue(value);
											TicketInfo.UpdateFieldControl(output.CustomFieldID, fc);
										}
										// The value is stored in CustomFields even when no control
										// exists for the field, so it is still saved with the
										// ticket on submit.
										TicketInfo.CustomFields[output.CustomFieldID] = value;
									}
									search = true;
								}
								reader.Close();
							}
						}
						conn.Close();
					}
				}
			}
			catch { }
			return search;
		}

		public void InformationLookupBackIcon_Click(object sender, EventArgs e)
		{
			MV1.ActiveViewIndex = 0;
		}

		#endregion

		#region Submit ticket methods and events

		private void ShowSubmitTicket()
		{
			MV1.ActiveViewIndex = 2;
		}

		/// <summary>
		/// Returns null when the provider sent no data for a field with this display name.
		/// Otherwise it returns whether the provider shows the field with the lookup step. When
		/// names repeat, the last match wins.
		/// </summary>
		public bool? IsPreField(UserFieldControl fc)
		{
			CustomTicketProvider.ExternalCustomFieldData cfData = null;
			foreach (CustomTicketProvider.ExternalCustomFieldData cf in TicketInfo.ExternalCustomFieldData)
			{
				if (cf.CustomFieldName.EqualsInvariant(fc.DisplayName))
				{
					cfData = cf;
				}
			}
			if (cfData == null)
				return null; // It's not in ExternalCustomFieldData

			// Return whether the field should be shown before the form is submitted
			return cfData.DisplayWithInformationLookup;
		}
		#endregion

		/// <summary>
		/// Creates the ticket from the message step. It first returns the existing summary if this
		/// wizard already submitted. It then validates custom fields, mapped fields, subject, body,
		/// attachments, captcha and sender email. The ticket provider may veto the ticket or
		/// redirect its department. Finally it saves the ticket, first message, field values and
		/// attachments, notifies, and shows the summary.
		/// </summary>
		public void SubmitIcon_Click(object sender, EventArgs e)
		{
			// A repeated click or post after success shows the earlier number instead of creating
			// a second ticket.
			if (!SubmittedTicketNumber.IsNullOrEmpty())
			{
				ShowSummary(SubmittedTicketNumber);
				return;
			}

			//Save the departmentID before submitting.
			DepartmentEntity dept = DepartmentCache.Get(TicketInfo.DepartmentID);

			#region SubmitTicket_Within Apostrophes: Do not Allow Empty Spaces

			//Check all dynamic fields
			foreach (UserFieldControl fc in TicketInfo.UserFieldControls)
			{
				bool? pre = IsPreField(fc);

				// Update all fields, so the values can be re-sent to the provider if the transaction fails (see CallCustomTicketProvider)
				if (pre == null || !((bool)pre))
				{
					TicketInfo.CustomFields[fc.Field.CustomFieldID] = fc.GetValue();
				}

				if (fc.IsRequired && fc.Visible)
				{
					// For choice fields, index 0 is treated as no choice, and a missing dropdown
					// control also counts as unanswered.
					if (fc.Field.DataType == CustomDataFieldEntity.DataTypes.Choice)
					{
						Control control = fc.ddl.GetControl();
						if (control == null)
						{
							ShowRequiredFieldError(fc);
							return;
						}
						DropDownList ddl = (DropDownList)control;
						if (ddl.SelectedIndex == 0)
						{
							ShowRequiredFieldError(fc);
							return;
						}
					}

					if (string.IsNullOrEmpty(fc.GetValue()) || fc.GetValue().Trim().Length == 0)
					{
						ShowRequiredFieldError(fc);
						return;
					}
				}
			}
			//Check all information field mappings
			foreach (CustomDataFieldInCustomTemplateEntity mapping in CustomDataFieldInCustomTemplateEntityBase.GetByCustomTemplateID(TicketInfo.CustomTemplateID, "SortOrder"))
			{
				int customFieldID = mapping.CustomFieldID;
				CustomDataFieldEntity field = CustomDataFieldCache.Get(mapping.CustomFieldID);
				CustomTicketProvider.ExternalCustomFieldData cfData = null;
				foreach (CustomTicketProvider.ExternalCustomFieldData cf in TicketInfo.ExternalCustomFieldData)
				{
					if (cf.CustomFieldName.EqualsInvariant(field.DisplayName))
					{
						cfData = cf;
					}
				}

				// A mapping's own IsRequired applies unless the provider changed the requirement,
				// in which case the provider's new value wins, including turning it off.
				bool required = mapping.IsRequired;
				if (cfData != null && cfData.ChangeRequired)
				{
					required = cfData.NewRequiredValue;
				}

				if (required)
				{
					string value;
					TicketInfo.CustomFields.TryGetValue(customFieldID, out value);
					if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
					{
						string name = mapping.DisplayName;
						name = GlobalStringNoReplaceIfNotPresent(name);
						ResultFailure = String.Format(Strings.Main.frmNewTicket.ErrorRequired, name);
						return;
					}
				}
			}

			//remove extraneous spaces from., e-mail address and other fields
			Subject.Text = Subject.Text.Trim();
			MessageBody.Text = MessageBody.Text.Trim();

			//check for blank e-mail, subject or message
			if (Subject.Text.Length == 0 || MessageBody.Text.Length == 0)
			{
				ResultFailure = Strings.Main.frmNewTicket.ErrorSubjectAndMessageRequired;
				if (Subject.Text.Length == 0)
				{
					Subject.Focus();
				}
				else
				{
					MessageBody.Focus();
				}
				return;
			}

			// Check all attachments for denied types before allowing the transaction to complete.
			// This will prevent the scenario where only some attachments are unable to be saved because
			// of denied extensions.
			if (!(CheckAttachment(FileUpload1)
				&& CheckAttachment(FileUpload2)
				&& CheckAttachment(FileUpload3)
				&& CheckAttachment(FileUpload4)
				&& CheckAttachment(FileUpload5)))
			{
				ResultFailure = Strings.Main.frmNewTicket.ErrorDisallowedAttachment;
				return;
			}

			//check for captcha
			if (CaptchaTable.Visible && !CaptchaImageHandler.CaptchaMatches(txtCaptcha.Text))
			{
				//regenerate captcha on error
				CaptchaImageHandler.RegenerateSessionCaptcha();
				imgCaptcha.ImageUrl = CaptchaImageHandler.CaptchaImageUrl();
				ResultFailure = Strings.Main.frmNewTicket.ErrorFailedCaptcha;
				txtCaptcha.Text = "";
				txtCaptcha.Focus();
				return;
			}
			#endregion
		
			// The number is generated before the provider call because the provider receives it as
			// ticketNumber.
			string NewTicketNumber = TicketEntity.GenerateTicketNumber(DateTime.UtcNow);
			string errMessage;
			string email = "";
			List<string> emails;

			// Get the email address from portal mappings first, then from user data
			email = string.Empty;
			// The logged-in user's email is the default sender.
			if (UserHelper.PortalUser.UserData != null)
			{
				email = UserHelper.PortalUser.UserData.Email;
			}
			if (FromEmailAddressTable.Visible)
			{
				// When the "from" box is shown, the first address parsed from it is used; text
				// with no address fails.
				emails = EmailParser.GetEmailAddressesWithRegex(EmailAddress.Text);
				if (emails.Count > 0) //simpe verification
				{
					email = emails[0];
				}
				else
				{
					ResultFailure = GlobalStrings.InvalidEmail;
					return;
				}
			}
			else
			{
				foreach (UserFieldControl fc in TicketInfo.UserFieldControls)
				{
					// Otherwise a filled field mapped to the user's email overrides the default.
					// An address that is one of the department POP mailboxes is rejected.
					if (fc.Field.SpecialMapping == "UserEmailAddress" && !string.IsNullOrEmpty(fc.GetValue()))
					{
						emails = EmailParser.GetEmailAddressesWithRegex(fc.GetValue());
						if (emails.Count > 0) //simple verification
						{
							if (TicketHandling.IsADepartmentPOPEmail(emails[0]))
							{
								ResultFailure = GlobalStrings.EmailInvalid;
								return;
							}
							else
							{
								email = emails[0];
							}
						}
						else
						{
							ResultFailure = GlobalStrings.InvalidEmail;
							return;
						}
					}
				}
			}

			//Call out to remote website for new ticket number and creation verification
			bool allowTicketCreation = false;
			int? redirectDepartment;
			allowTicketCreation = CallCustomTicketProvider(NewTicketNumber, dept, out errMessage, out redirectDepartment);
			if (!allowTicketCreation)
			{
				this.ResultFailure = errMessage;
				return; // They don't want to create a ticket
			}
			// A redirect to a department ID not found in the cache is ignored, and the selected
			// department is kept.
			if (redirectDepartment != null)
			{
				DepartmentEntity newDept = DepartmentCache.Get((int)redirectDepartment);
				if (newDept != null)
				{
					dept = newDept;
				}
			}
			int assignedUserId = 0;
			// The ticket goes to the department's front-line group, else to the first group of the
			// department, else to group 0.
			GroupEntity grp = GroupCache.GetFrontLineGroup(dept.DepartmentID);
			if (grp != null)
			{
				assignedUserId = grp.GroupID;
			}
			else
			{
				//if the frontline group is missing because it has been deleted...
				//Then we need to just grab and move the ticket to any of the department group that we can access
				var depGroups = GroupEntity.GetByDepartmentID(dept.DepartmentID);

				if (depGroups.Count > 0)
				{
					assignedUserId = depGroups[0].GroupID;
				}
			}

			//Create a new ticket
			TicketEntity ticket = new TicketEntity();
			DateTime now = DateTime.UtcNow;
			ticket.CustomerEmailAddress = email;
			ticket.DateOpenedUTC = now;
			ticket.DepartmentID = dept.DepartmentID;
			ticket.GroupID = assignedUserId;
			ticket.IdleStartTimeUTC = now;
			ticket.IsIndexed = false;
			ticket.IsPinnedToAgent = false;
			ticket.ReplyCountIn = 1;
			ticket.ReplyCountOut = 0;
			ticket.Subject = Subject.Text;
			ticket.TicketNumber = NewTicketNumber;
			ticket.TicketPriorityID = (int)TicketPriorityEntity.TicketPriorityTypes.Normal;
			ticket.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Open;
			ticket.UserID_Customer = UserHelper.PortalUser.UserID;
			//Assign the ticket to the next agent
			TicketAssignments.SaveAndAssignTicketToAvailableAgent(ticket, UserHelper.PortalUser.UserID, InterfaceUsedTypes.UserWebInterface);

			//Create the message
			TicketMessageEntity message = new TicketMessageEntity();
			// The customer's text is HTML-encoded before it is stored as the body.
			message.BodyText = System.Web.HttpUtility.HtmlEncode(MessageBody.Text);
			message.DateReceivedUTC = ticket.DateOpenedUTC;
			message.DeliveryStatus = (int)BridaNix.HelperClasses.Email.MessageDeliveryStatus.Success;
			message.FromAddress = ticket.CustomerEmailAddress;
			message.ToAddress = TranslationHelper.GetTranslation(dept.DisplayName);
			message.MessageDirection = TicketMessageEntity.Direction_FromCustomer;
			message.Subject = ticket.Subject;
			message.TicketID = ticket.TicketID;
			message.ToCustomer = false;
			message.UserID_From = UserHelper.PortalUser.UserID;
			message.IsFirstMessageOfTicket = true;
			message.ShowAllMessageContent = true;

			//Save the ticket
			ticket.Save(UserHelper.PortalUser.UserID, InterfaceUsedTypes.UserWebInterface);
			// The out parameter replaces the ticket variable. Later field and attachment saves use
			// the ticket returned by the message save.
			message.Save(UserHelper.PortalUser.UserID, InterfaceUsedTypes.UserWebInterface, out ticket);

			//Save the custom fields in the ticket
			foreach (UserFieldControl fc in TicketInfo.UserFieldControls)
			{
				CustomDataFieldEntity entity = CustomDataFieldEntityBase.GetByCustomFieldID(fc.Field.CustomFieldID);
				CustomDataFieldInTicketEntity field = new CustomDataFieldInTicketEntity();
				field.CustomFieldID = fc.Field.CustomFieldID;
				// The email-mapped field stores the resolved sender address rather than the
				// control's text. Empty values fall back to values from the lookup or provider
				// held in CustomFields.
				field.DataContent = (entity.SpecialMapping == "UserEmailAddress") ? email : fc.GetValue();
				field.TicketID = ticket.TicketID;
				string customFieldValue;
				if (string.IsNullOrEmpty(field.DataContent) && TicketInfo.CustomFields.TryGetValue(fc.Field.CustomFieldID, out customFieldValue))
				{
					field.DataContent = customFieldValue;
				}
				field.Save();
			}

			//Save the attachments
			SaveAttachment(ticket, message, FileUpload1);
			SaveAttachment(ticket, message, FileUpload2);
			SaveAttachment(ticket, message, FileUpload3);
			SaveAttachment(ticket, message, FileUpload4);
			SaveAttachment(ticket, message, FileUpload5);

			//Send autoresponder if it needs to be sent
			TicketHandling.SendAutoResponderIfNeeded(dept, message, "");
			TicketHandling.SendForwardToAgent(ticket);
			ShowSummary(ticket.TicketNumber);
		}

		/// <summary>
		/// Shows the submitted view and stores the number in session, which makes SubmitIcon_Click
		/// return early on later posts for this InstanceID.
		/// </summary>
		private void ShowSummary(string ticketNumber)
		{
			MV1.SetActiveView(TicketSubmittedView);
			SubmittedTicketNumber = ticketNumber;
			TicketSubmittedLabel.Text = Strings.Main.frmNewTicket.TicketSubmittedMessage;
			TicketNumberLabel.Text = ticketNumber;
		}

		public void ShowRequiredFieldError(UserFieldControl fc)
		{
			string name = fc.DisplayName;
			name = GlobalStringNoReplaceIfNotPresent(name);
			ResultFailure = String.Format(Strings.Main.frmNewTicket.ErrorRequired, name);
		}

		/// <summary>
		/// Returns true when no file is posted or attachments are disabled. Otherwise the file's
		/// extension must appear in the allowed list and must not appear in the denied list. An
		/// empty allowed list rejects everything, and a leading "*" in either list allows or denies
		/// everything. Entries may be written as "pdf", ".pdf" or "*.pdf". For example,
		/// "report.pdf" with allowed "*.pdf, doc" and denied "exe" passes.
		/// </summary>
		public static bool CheckAttachment(FileUpload uploadControl)
		{
			if (uploadControl.HasFile && Global.Settings.DB_SubmitTickets_AllowAttachments)
			{
				string ext = Path.GetExtension(uploadControl.FileName);
				// The leading dot is removed, so "report.pdf" compares as "pdf". A file with no
				// extension compares as an empty string.
				if (ext.StartsWith(".") && ext.Length > 1) { ext = ext.Substring(1); }

				bool shouldAllow = false;
				string[] allowed = Global.Settings.DB_AllowedAttachmentTypesInPortal.SplitAndTrim(',', ';');
				if (allowed.Length == 0)
				{
					shouldAllow = false;
				}
				else if (allowed[0] == "*")
				{
					shouldAllow = true;
				}
				else
				{
					foreach (string ext_item in allowed)
					{
						if (ext.EqualsInvariant(ext_item) || ("." + ext).EqualsInvariant(ext_item) || ("*." + ext).EqualsInvariant(ext_item))
						{
							shouldAllow = true;
						}
					}
				}

				if (!shouldAllow)
				{
					return false;
				}

				string[] disallowed = Global.Settings.DB_DeniedAttachmentTypesInPortal.SplitAndTrim(',', ';');
				if (disallowed.Length != 0)
				{
					if (disallowed[0] == "*")
					{
						shouldAllow = false;
					}
					else
					{
						foreach (string ext_item in disallowed)
						{
							if (ext.EqualsInvariant(ext_item) || ("." + ext).EqualsInvariant(ext_item) || ("*." + ext).EqualsInvariant(ext_item))
							{
								shouldAllow = false;
							}
						}
					}
				}

				return shouldAllow;
			}
			return true;
		}

		/// <summary>
		/// Writes one posted file to the attachment store under a name unique within the ticket. It
		/// then records it against the ticket and first message with its saved length and CRC.
		/// Nothing happens when no file is posted or attachments are disabled.
		/// </summary>
		private void SaveAttachment(TicketEntity ticket, TicketMessageEntity message, FileUpload uploadControl)
		{
			if (uploadControl.HasFile && Global.Settings.DB_SubmitTickets_AllowAttachments)
			{
				string fixedFilename = AttachmentHelper.FixFilename(uploadControl.FileName);
				string uniqueFilename = AttachmentStore.GetUniqueFilenameForTicket(ticket.TicketID, fixedFilename);
				string filePath = AttachmentStore.GetNewAttachmentPhysicalPath(uniqueFilename);
				int lengthSaved;
				uint crcSaved;
				AttachmentHelper.SaveAttachmentToDisk(filePath, uploadControl.FileBytes, out lengthSaved, out crcSaved);

				// A zero saved length means nothing was written, so any empty file left on disk is
				// removed and no database row is created.
				if (lengthSaved == 0)
				{
					// Attachment wasn't saved for some reason, like because the extension is denied.  Make sure we delete the empty file.
					if (File.Exists(filePath))
					{
						File.Delete(filePath);
					}
				}
				else
				{
					// Saved the attachment, so now record it in the DB
					TicketAttachmentEntity attachment = new TicketAttachmentEntity
					{
						FileNameOriginal = fixedFilename,
						FileNameOnDisk = uniqueFilename,
						TicketID = message.TicketID,
						TicketMessageID = message.TicketMessageID,
						CidTagName = "",
						CRC = crcSaved,
						Length = lengthSaved,
						CreationDateUTC = DateTime.UtcNow,
					};
					attachment.Save();
				}
			}
		}

		#region Custom Ticket Providers

		/// <summary>
		/// Returns true without any call unless enterprise features are on and the ticket provider
		/// setting is "webservice". Otherwise it sends the ticket number, subject, department, user
		/// and every non-empty CustomFields value. The reply may refuse creation, name a new
		/// department, or rewrite CustomFields by field display name.
		/// </summary>
		private bool CallCustomTicketProvider(string NewTicketNumber, DepartmentEntity dept, out string message, out int? newDeptID)
		{
			newDeptID = null;
			message = "";
			bool allowCreation = true;

			if (HasEnterpriseFunctionality && Global.Settings.DB_TicketProvider == "webservice")
			{
				try
				{
					CustomTicketProvider.MyBridaNixProvider service = new CustomTicketProvider.MyBridaNixProvider();
					service.Url = Global.Settings.DB_TicketProvider_WebServiceUrl;

					CustomTicketProvider.ExternalTicketProviderInputs inputs = new CustomTicketProvider.ExternalTicketProviderInputs();
					List<string> inputVariables = new List<string>()
					{
						"authPW=" + Global.Settings.DB_TicketProvider_WebServiceAuthPW,
						"departmentName=" + TranslationHelper.GetTranslation(dept.DisplayName),
						"ticketNumber=" + NewTicketNumber,
						"subject=" + Subject.Text.Trim(),
						"interactiontype=ticket",
					};
					try
					{
						if (UserHelper.PortalUser.UserData != null)
						{
							inputVariables.Add("loginUsername=" + UserHelper.PortalUser.UserData.UserName);
						}
					}
					catch { } // attempt to include logged in username

					foreach (UserFieldControl fc in TicketInfo.UserFieldControls)
					{
						string value;
						// Values come from CustomFields, not from the controls, which is why
						// SubmitIcon_Click copied the control values there first.
						TicketInfo.CustomFields.TryGetValue(fc.Field.CustomFieldID, out value);
						if (!string.IsNullOrEmpty(value))
						{
							inputVariables.Add("cf_" + fc.Field.DisplayName + "=" + value.Trim());
						}
					}

					inputs.InputVariables = inputVariables.ToArray();
					CustomTicketProvider.ExternalTicketProviderResult result = service.StartTicket(inputs);
					// A refusal returns false with the provider's message, and the caller shows
					// that message.
					if (!result.Success)
					{
						message = result.Message;
						return false;  // They don't want to create a ticket!
					}

					var cfColl = CustomDataFieldEntityBase.GetAll();
					foreach (string str in result.OutputVariables)
					{
						// The department name is matched trimmed and case-insensitively against
						// non-internal, non-deleted departments. The first match sets newDeptID,
						// and no match leaves it null.
						if (str.StartsWithInvariant("departmentname=") && str.Length > "departmentname=".Length)
						{
							string deptName = str.Substring("departmentname=".Length).Trim();
							if (deptName.Length > 0)
							{
								foreach (DepartmentEntity d in DepartmentCache.GetAll())
								{
									if (!d.IsInternal && !d.IsDeleted && d.DisplayName.ToLowerInvariant().Trim() == deptName.ToLowerInvariant().Trim())
									{
										newDeptID = d.DepartmentID;
										break;
									}
								}
							}
						}
						// "TicketCreation=false" refuses the ticket and passes the provider's
						// message back to the caller.
						if (str.StartsWithInvariant("ticketcreation=") && str.Length > "TicketCreation=".Length)
						{
							allowCreation = bool.Parse(str.Substring("TicketCreation=".Length));
							message = result.Message;
						}

						// Update the custom field data that was sent back from the provider
						if (str.StartsWith("cf_") && str.Length > 3)
						{
							// The split is limited to two pieces, so a value containing "=" is
							// kept whole. The value is stored in CustomFields for the field whose
							// display name matches.
							string[] cfStrPieces = str.Split(new char[] { '=' }, 2);
							if (cfStrPieces.Length == 2)
							{
								foreach (CustomDataFieldEntity cf in cfColl)
								{
									if (cf.DisplayName.EqualsInvariant(cfStrPieces[0].Substring(3)))
									{
										TicketInfo.CustomFields[cf.CustomFieldID] = cfStrPieces[1];
										break;
									}
								}
							}
						}
					}
				}

				catch (Exception ex)
				{
					message = GlobalStrings.ExternalProviderError;
					ProblemHandler.ReportProblem(ex, "BridaNix could not connect to the external provider. The server is unavailable or the url is incorrect.", true, false);
					// When the provider cannot be reached, creation still goes ahead. The caller
					// shows the message only when false is returned, so the user never sees it.
					allowCreation = true;  // Nothing stopping you! :-)
				}
			}

			return allowCreation;
		}
		#endregion
	}
}
