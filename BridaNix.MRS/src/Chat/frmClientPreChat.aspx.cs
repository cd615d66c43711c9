/*
 * Runs a portal visitor through the steps before a live chat starts: choosing a department,
 * optionally looking up their data with a search, and entering a question, then redirects to the
 * chat wait page. All step state lives in a serializable Info object kept in session under the
 * InfoGuid from the query string, so OnInit first makes sure that guid exists, redirecting with a
 * new one if needed. Choosing a department sets the custom template, and ChatLocation with
 * SetActiveView then decides which view shows. External web-service providers may fill in field
 * values, refuse the chat or change required flags along the way. Values from the field controls,
 * searches and providers all end up in Info.CustomFields.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using EvbeDex.Web.Controls;
using EvbeDex.Web.ValidatedControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.LoginProviderProxy;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Main.WebParts;
using BridaNix.MRS.UserControls;

namespace BridaNix.MRS.Chat {
	/// <summary>
	/// Page whose protected fields are bound to the markup controls. The properties below read
	/// through Info.GetInstance on every access, so each one goes to the session entry rather than
	/// to a copy held by the page.
	/// </summary>
	public class frmClientPreChat : CustomPage {
		protected TipTextPanel TipTextPanel1;
		protected MultiView MV1;
		protected View DepartmentView;
		protected GlobalizedLabel GlobalizedLabel1;
		protected Label lblDepartmentSelectionText;
		protected GlobalizedLabel GlobalizedLabel10;
		protected DropDownList DepartmentList;
		protected SimpleButton DepartmentNextIcon;
		protected UpdatePanel UpdatePanel2;
		protected System.Web.UI.Timer Timer1;
		protected Label lblWaitMessage;
		protected Label lblChatOverview;
		protected View SearchView;
		protected HtmlGenericControl LookupDiv;
		protected GlobalizedLabel GlobalizedLabel3;
		protected GlobalizedLabel GlobalizedLabel4;
		protected HtmlTableRow SearchTypeRow;
		protected GlobalizedLabel GlobalizedLabel5;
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
		protected CustomFieldCollectionControl CustomFieldTablePre;
		protected SimpleButton SearchBackButton;
		protected SimpleButton SearchNextButton;
		protected View QuestionView;
		protected GlobalizedLabel GlobalizedLabel6;
		protected Label PreChatMessage1;
		protected GlobalizedLabel CustomFieldBlurb;
		protected CustomFieldCollectionControl CustomFieldTablePost;
		protected HtmlTableRow AutoTranslateRow;
		protected VLabel VLabel1;
		protected DropDownList GoogleTranslateLanguage;
		protected VLabel GlobalizedLabel8;
		protected TextBox txtQuestion;
		protected SimpleButton QuestionBackIcon;
		protected SimpleButton QuestionNextIcon;

		/// <summary>
		/// Current step of the flow. It is kept in session so that SetActiveView can show the right
		/// view again after a fresh page load.
		/// </summary>
		public ChatLocations ChatLocation {
			get { return Info.GetInstance(InfoGuid, this).ChatLocation; }
			set { Info.GetInstance(InfoGuid, this).ChatLocation = value; }
		}

		public int LiveChatConfigID {
			get { return Info.GetInstance(InfoGuid, this).LiveChatConfigID; }
		}

		/// <summary>
		/// Setting a new template id drops the cached template and search mappings, so the next
		/// read of TheTemplate or TemplateSearchMappings loads them for the new id.
		/// </summary>
		public int CustomTemplateID {
			get { return Info.GetInstance(InfoGuid, this).CustomTemplateID; }
			set {
				Info.GetInstance(InfoGuid, this).CustomTemplateID = value;
				_theTemplate = null;
				_templateSearchMappings = null;
			}
		}

		public Dictionary<int, string> CustomFields {
			get { return Info.GetInstance(InfoGuid, this).CustomFields; }
		}

		public Guid ChatGuid {
			get { return Info.GetInstance(InfoGuid, this).ChatGuid; }
		}

		/// <summary>
		/// Returns the cached department only while its id still matches Info.DepartmentID,
		/// otherwise it fetches again from DepartmentCache. An id of 0 gives null, which the
		/// callers treat as no department chosen.
		/// </summary>
		public DepartmentEntity TheDepartment {
			get {
				if (_theDepartment != null && _theDepartment.DepartmentID == Info.GetInstance(InfoGuid, this).DepartmentID) {
					return _theDepartment;
				}
				if (Info.GetInstance(InfoGuid, this).DepartmentID != 0) {
					_theDepartment = DepartmentCache.Get(Info.GetInstance(InfoGuid, this).DepartmentID);
				} else {
					_theDepartment = null;
				}
				return _theDepartment;
			}
		}

		/// <summary>
		/// Same caching rule as TheDepartment, keyed on CustomTemplateID. A fetch also clears the
		/// search mappings, so mappings from a previous template are never kept.
		/// </summary>
		public CustomTemplateEntity TheTemplate {
			get {
				if (_theTemplate != null && _theTemplate.CustomTemplateID == CustomTemplateID) {
					return _theTemplate;
				}
				_templateSearchMappings = null;
				if (CustomTemplateID != 0) {
					_theTemplate = CustomTemplateEntity.Get(CustomTemplateID);
				} else {
					_theTemplate = null;
				}
				return _theTemplate;
			}
		}

		/// <summary>
		/// Loads the search definitions attached to the current template on first use. With no
		/// template it returns a new empty list on each call and caches nothing.
		/// </summary>
		public List<CustomDataSearchInCustomTemplateEntity> TemplateSearchMappings {
			get {
				if (TheTemplate == null) {
					return new List<CustomDataSearchInCustomTemplateEntity>();
				}
				if (_templateSearchMappings == null) {
					_templateSearchMappings =
						new List<CustomDataSearchInCustomTemplateEntity>(CustomDataSearchInCustomTemplateEntity.GetByCustomTemplateID(TheTemplate.CustomTemplateID));
				}
				return _templateSearchMappings;
			}
		}

		/// <summary>
		/// Runs before Page_Load, so the session key in InfoGuid is settled before any property
		/// reads Info.
		/// </summary>
		protected override void OnInit(EventArgs e) {
			base.OnInit(e);
			InfoGuid = GetQueryGuid("InfoGuid");
			// With no InfoGuid in the query, a new guid is made and the request is redirected to
			// the same path with that guid as the first parameter. Every other non-empty parameter
			// is copied URL-encoded, so ?deptid=5 becomes ?InfoGuid=<32 hex digits>&deptid=5.
			if (InfoGuid == Guid.Empty) {
				InfoGuid = Guid.NewGuid();
				var query = Request.Url.AbsolutePath + "?";
				query = query + "InfoGuid=" + InfoGuid.ToString("n");
				foreach (var key in Request.QueryString.AllKeys) {
					var value = Request.QueryString[key];
					// An existing InfoGuid key in any letter case is skipped, so the new guid is
					// not added twice.
					if ((key == null || key.ToLowerInvariant() != "infoguid") && !String.IsNullOrEmpty(value)) {
						query = query + "&" + HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(value);
					}
				}
				Response.Redirect(query);
			}

			// Handlers are attached on every request so that postback events reach them.
			DepartmentList.SelectedIndexChanged += DepartmentList_SelectedIndexChanged;
			Timer1.Tick += Timer1_Tick;
			SearchBackButton.Click += SearchBackButton_Click;
			SearchNextButton.Click += SearchNextButton_Click;
			SearchTypeDropDown.SelectedIndexChanged += SearchTypeDropDown_SelectedIndexChanged;

			// These run on each request, postbacks included, so the department list and the custom
			// field tables are rebuilt every time.
			FillDepartmentList();
			CreateCustomFieldControls();
			InitCustomFieldControls();

			// On first load, a deptid in the query selects that department and runs the Next click
			// as if it had been pressed. If the value is not in the list, setting SelectedValue
			// throws, and the visitor stays on the department view.
			if (!IsPostBack) {
				var deptid = GetQueryInt("deptid");
				if (deptid != 0) {
					try {
						// Info was seeded with the query's deptid, so this reset keeps an unlisted
						// id from being treated as chosen when the selection below fails.
						Info.GetInstance(InfoGuid, this).DepartmentID = 0;
						DepartmentList.SelectedValue = deptid.ToString();
						DepartmentList_SelectedIndexChanged(null, EventArgs.Empty);
						DepartmentNextIcon_Click(null, EventArgs.Empty);
					} catch {
					}
				} else if (DepartmentList.Items.Count == 1) //if there's only one department, select it
				{
					DepartmentList.SelectedIndex = 0;
					DepartmentList_SelectedIndexChanged(null, EventArgs.Empty);
					DepartmentNextIcon_Click(null, EventArgs.Empty);
				}
			}
		}

		protected void Page_Load(object sender, EventArgs e) {
			Title = GlobalStrings.LiveChat;
			CustomFieldTablePost.IsFromPortal = true;
			// Visitors without the chat permission type are sent to the portal home page.
			if (!UserHelper.PortalUser.HasPermissionType(Global.Settings.DB_WebSupportChatSystemRestriction)) {
				Response.Redirect("~/Default.aspx");
			}
			// Controls are built only on first load. If the automatic submit in OnInit has already
			// created the field controls in Info, they are kept and not rebuilt.
			if (!IsPostBack) {
				AutoTranslateRow.Visible = GlobalSettings.Settings.DB_GoogleTranslateChats;
				// The first language item has an empty value, meaning no translation. The
				// selection is stored in Info only when the question is submitted.
				GoogleTranslateLanguage.Items.Add("- " + GlobalStrings.None + " -", "");
				foreach (var item in GoogleTranslation.GetAllGoogleTranslations()) {
					GoogleTranslateLanguage.Items.Add(item.Value, item.Key);
				}
				if (Info.GetInstance(InfoGuid, this).UserFieldControls.Count == 0) {
					InitializeChatCustomFields();
				}
				SetActiveView();
			}
		}

		/// <summary>
		/// Shows the view that matches ChatLocation and applies that view's visibility rules.
		/// </summary>
		private void SetActiveView() {
			switch (ChatLocation) {
				case ChatLocations.DepartmentChoice:
					MV1.SetActiveView(DepartmentView);
					ShowAndHideDepartmentItems();
					break;
				case ChatLocations.CustomSearch:
					MV1.SetActiveView(SearchView);
					ShowAndHideSearchItems();
					break;
				case ChatLocations.ChatQuestion:
					MV1.SetActiveView(QuestionView);
					ShowAndHideQuestionItems();
					break;
			}
		}

		private void InitCustomFieldControls() {
		}

		/// <summary>
		/// The service is called only when enterprise functionality is on and the provider setting
		/// is "webservice"; otherwise the method returns true with an empty message. Inputs are
		/// name=value strings: the auth password, the login name when known, the translated
		/// department name, PRE or REGULAR, and each non-empty field as cf_&lt;display
		/// name&gt;=&lt;trimmed value&gt;. Pre is true from the department step and false from the
		/// search step.
		/// </summary>
		private bool CallCustomFieldProvider(DepartmentEntity dept, bool Pre, out string message) {
			message = "";
			var canStartChats = true;

			if (HasEnterpriseFunctionality && Global.Settings.DB_CustomFieldProvider == "webservice") {
				try {
					var _provider = new MyBridaNixProvider();
					_provider.Url = Global.Settings.DB_CustomFieldProvider_WebServiceUrl;
					var _customFieldInputs = new ExternalCustomFieldProviderInputs();
					var inputs = new List<string>();

					inputs.Add("authPW=" + Global.Settings.DB_CustomFieldProvider_WebServiceAuthPW);
					// Reading the portal user may throw; the login name is then simply left out.
					try {
						if (UserHelper.PortalUser.UserData != null) {
							inputs.Add("loginUsername=" + UserHelper.PortalUser.UserData.UserName);
						}
					} catch {
					}
					inputs.Add("departmentName=" + TranslationHelper.GetTranslation(dept.DisplayName));
					if (Pre) {
						inputs.Add("location=PRE");
					} else {
						inputs.Add("location=REGULAR");
					}

					inputs.Add("interactiontype=chat");
					foreach (var cfc in Info.GetInstance(InfoGuid, this).UserFieldControls) {
						var val = cfc.GetValue();
						if (!String.IsNullOrEmpty(val)) {
							inputs.Add("cf_" + cfc.Field.DisplayName + "=" + val.Trim());
						}
					}

					_customFieldInputs.InputVariables = inputs.ToArray();
					var customFieldResult = _provider.GetCustomFieldOptions(_customFieldInputs);
					message = customFieldResult.Message;
					// An unsuccessful result stops the chat and shows the service's message.
					if (!customFieldResult.Success) {
						return false;
					}

					var allCFs = CustomDataFieldEntity.GetAll();
					foreach (var field in customFieldResult.OutputVariables) {
						// The prefix test is on "canstartchats=", but the value is cut after the
						// fixed length of "CanStartChats=". For example "canstartchats=false"
						// gives false. Text that is not a boolean makes Boolean.Parse throw, which
						// the catch turns into a refusal.
						if (field.StartsWithInvariant("canstartchats=") && field.Length > "CanStartChats=".Length) {
							canStartChats = Boolean.Parse(field.Substring("CanStartChats=".Length));
						}
						// An output such as "cf_Account=a=b" is split at the first '=' only, so
						// the value "a=b" keeps its '='. The name after "cf_" is compared with
						// each field's display name, and only the first matching field has its
						// control and CustomFields entry updated.
						if (field.StartsWith("cf_") && field.Length > 3) {
							var sides = field.Split(new[] {'='}, 2);
							if (sides.Length == 2) {
								foreach (var cf in allCFs) {
									if (cf.DisplayName.EqualsInvariant(sides[0].Substring(3))) {
										//control needs to be updated
										var CI = Info.GetInstance(InfoGuid, this);
										var control = CI.GetFieldControl(cf.CustomFieldID);
										if (control != null) {
											control.SetValue(sides[1]);
											CI.UpdateFieldControl(cf.CustomFieldID, control, this);
										}
										CI.CustomFields[cf.CustomFieldID] = sides[1];
										break;
									}
								}
							}
						}
					}

					// The per-field external data is replaced rather than merged on each call. The
					// search and question steps later read it to override whether fields are
					// required.
					Info.GetInstance(InfoGuid, this).ExternalCustomFieldData.Clear();
					foreach (var field in customFieldResult.CustomFieldDataItems) {
						Info.GetInstance(InfoGuid, this).ExternalCustomFieldData.Add(field);
					}
				} catch (Exception ex) {
					message = GlobalStrings.ExternalProviderError;
					ProblemHandler.ReportProblem(ex, "BridaNix could not connect to the external provider. The server is unavailable or the url is incorrect.", true, false);
					canStartChats = false;
				}
			}
			return canStartChats;
		}

		/// <summary>
		/// Same gating and input format as the field provider, without the location, but calls
		/// StartChat. A returned departmentname= value is matched, ignoring case and outer spaces,
		/// against departments that are neither internal nor deleted, and the first match's id goes
		/// to newDeptID.
		/// </summary>
		private bool CallCustomChatProvider(DepartmentEntity dept, out string message, out int? newDeptID) {
			message = "";
			newDeptID = null;
			var canStartChats = true;

			if (HasEnterpriseFunctionality && Global.Settings.DB_ChatProvider == "webservice") {
				try {
					var _provider = new MyBridaNixProvider();
					_provider.Url = Global.Settings.DB_ChatProvider_WebServiceUrl;
					var _chatInputs = new ExternalChatProviderInputs();
					var inputs = new List<string>();

					inputs.Add("authPW=" + Global.Settings.DB_ChatProvider_WebServiceAuthPW);
					try {
						if (UserHelper.PortalUser.UserData != null) {
							inputs.Add("loginUsername=" + UserHelper.PortalUser.UserData.UserName);
						}
					} catch {
					}
					inputs.Add("departmentName=" + TranslationHelper.GetTranslation(dept.DisplayName));
					inputs.Add("interactiontype=chat");
					foreach (var cfc in Info.GetInstance(InfoGuid, this).UserFieldControls) {
						var val = cfc.GetValue();
						if (!String.IsNullOrEmpty(val)) {
							inputs.Add("cf_" + cfc.Field.DisplayName + "=" + val.Trim());
						}
					}

					_chatInputs.InputVariables = inputs.ToArray();
					var result = _provider.StartChat(_chatInputs);
					if (!result.Success) {
						message = result.Message;
						return false;
					}
					var allCFs = CustomDataFieldEntity.GetAll();
					foreach (var field in result.OutputVariables) {
						if (field.StartsWithInvariant("departmentname=") && field.Length > "departmentname=".Length) {
							var val = field.Substring("departmentname=".Length).Trim();
							if (val.Length > 0) {
								foreach (var de in DepartmentCache.GetAll()) {
									if (!de.IsInternal && !de.IsDeleted && de.DisplayName.ToLowerInvariant().Trim() == val.ToLowerInvariant().Trim()) {
										newDeptID = de.DepartmentID;
										break;
									}
								}
							}
						}
						// As with canstartchats, the prefix is compared in lower case. The parsed
						// flag decides whether the chat may start, and the service's message is
						// kept with it.
						if (field.StartsWithInvariant("chatcreation=") && field.Length > "ChatCreation=".Length) {
							canStartChats = Boolean.Parse(field.Substring("ChatCreation=".Length));
							message = result.Message;
						}
						if (field.StartsWith("cf_") && field.Length > 3) {
							var sides = field.Split(new[] {'='}, 2);
							if (sides.Length == 2) {
								foreach (var cf in allCFs) {
									if (cf.DisplayName.EqualsInvariant(sides[0].Substring(3))) {
										//control needs to be updated
										var CI = Info.GetInstance(InfoGuid, this);
										var control = CI.GetFieldControl(cf.CustomFieldID);
										if (control != null) {
											control.SetValue(sides[1]);
											CI.UpdateFieldControl(cf.CustomFieldID, control, this);
										}
										CI.CustomFields[cf.CustomFieldID] = sides[1];
										break;
									}
								}
							}
						}
					}
				} catch (Exception ex) {
					message = GlobalStrings.ExternalProviderError;
					ProblemHandler.ReportProblem(ex, "BridaNix could not connect to the external provider. The server is unavailable or the url is incorrect.", true, false);
					canStartChats = false;
				}
			}
			return canStartChats;
		}

		/// <summary>
		/// Only the InfoGuid is passed along; everything gathered stays in the session entry keyed
		/// by that guid.
		/// </summary>
		public void RedirectToChatPage() {
			Response.Redirect("frmClientChatWait.aspx?InfoGuid=" + InfoGuid.ToString("n"));
		}

		/// <summary>
		/// The search view is needed only with a template that has at least one visible search
		/// mapping, or when the pre-search custom field table says it must be shown.
		/// </summary>
		private bool SearchPageNeeded() {
			if (TheTemplate == null) {
				return false;
			}
			foreach (var mapping in TemplateSearchMappings) {
				if (mapping.IsVisible) {
					return true;
				}
			}
			if (CustomFieldTablePre.NeedToShow) {
				return true;
			}
			return false;
		}

		private void ShowAndHideSearchItems() {
			// Back is hidden when the department step was skipped, either because there is a
			// single department or because deptid was given in the query.
			if (DepartmentList.Items.Count == 1 || GetQueryInt("deptid") != 0) {
				SearchBackButton.Visible = false;
			}
			// The dropdown is refilled from the template each time. The earlier selection is
			// restored if it still exists; setting a missing value throws and is ignored. The
			// input rows are then updated for the selected search.
			var currentValue = SearchTypeDropDown.SelectedValue;
			SearchTypeDropDown.Items.Clear();
			foreach (var search in TemplateSearchMappings) {
				SearchTypeDropDown.Items.Add(search.DisplayName, search.CustomDataSearchID);
			}

			if (!String.IsNullOrEmpty(currentValue)) {
				try {
					SearchTypeDropDown.SelectedValue = currentValue;
				} catch {
				}
			}
			SearchTypeDropDown_SelectedIndexChanged(null, EventArgs.Empty);

			// Any stored field value, such as one from an earlier search, shows the success
			// message again.
			if (CustomFields.Count > 0) {
				ResultSuccess = Strings.Chat.frmClientPreChat.SearchSuccessful;
			}

			// The search type row is shown only when there are two or more searches to choose
			// from.
			SearchTypeRow.Visible = SearchTypeDropDown.Items.Count > 1;

			SetSearchFocus();
		}

		private void SetSearchFocus() {
			if (SearchTypeRow.Visible) {
				SearchTypeDropDown.Focus();
			} else if (SearchRow1.Visible) {
				SearchBox1.Focus();
			}
		}

		private void SearchBackButton_Click(object sender, EventArgs e) {
			ChatLocation = ChatLocations.DepartmentChoice;
			SetActiveView();
		}

		private void SearchNextButton_Click(object sender, EventArgs e) {
			// With a template but no search types, the fields on the page are checked instead of
			// running a search.
			if (Info.GetInstance(InfoGuid, this).CustomTemplateID != 0) {
				if (SearchTypeDropDown.Items.Count == 0) {
					//check that all mapped fields are filled in
					foreach (var cfc in Info.GetInstance(InfoGuid, this).UserFieldControls) {
						Info.GetInstance(InfoGuid, this).CustomFields[cfc.Field.CustomFieldID] = cfc.GetValue();
						if (cfc.IsRequired && cfc.Visible) {
							if (String.IsNullOrEmpty(cfc.GetValue()) || cfc.GetValue().Trim().Length == 0) {
								var name = cfc.DisplayName;
								name = GlobalStringNoReplaceIfNotPresent(name);
								ResultFailure = String.Format(Strings.Chat.frmClientPreChat.ErrorRequired, name);
								return;
							}
						}
					}
					// Then each template field whose external data sets
					// DisplayWithInformationLookup and makes it required must have a non-blank
					// stored value. If several external entries share a name, the last one wins.
					foreach (var mapping in CustomDataFieldInCustomTemplateEntity.GetByCustomTemplateID(Info.GetInstance(InfoGuid, this).CustomTemplateID, "SortOrder")) {
						var cfID = mapping.CustomFieldID;
						var cf = CustomDataFieldCache.Get(mapping.CustomFieldID);
						ExternalCustomFieldData ecfd = null;
						foreach (var ext in Info.GetInstance(InfoGuid, this).ExternalCustomFieldData) {
							if (ext.CustomFieldName.EqualsInvariant(cf.DisplayName)) {
								ecfd = ext;
							}
						}

						if (ecfd != null) {
							if (ecfd.DisplayWithInformationLookup) { //they had a display override flag set
								if (ecfd.ChangeRequired && ecfd.NewRequiredValue) {
									//they want to change requirement for this field and it is required
									string val;
									Info.GetInstance(InfoGuid, this).CustomFields.TryGetValue(cfID, out val);
									if (String.IsNullOrEmpty(val) || val.Trim().Length == 0) {
										var name = mapping.DisplayName;
										name = GlobalStringNoReplaceIfNotPresent(name);
										ResultFailure = String.Format(Strings.Chat.frmClientPreChat.ErrorRequired, name);
										return;
									}
								}
							}
						}
					}
				} else {
					// A search that finds nothing fails the step only when no field values are
					// stored at all.
					bool succeeded = DoSearch();
					if (!succeeded && Info.GetInstance(InfoGuid, this).CustomFields.Count == 0) {
						ResultFailure = GlobalStrings.ErrorNoResultsForSearch;
						return;
					}
				}
			}
			// Also reached when there is no template. The REGULAR field provider call can still
			// refuse the chat before the visitor moves on.
			var dept = DepartmentCache.Get(Info.GetInstance(InfoGuid, this).DepartmentID);
			{
				string message;
				bool canStartChats = CallCustomFieldProvider(dept, false, out message);
				if (!canStartChats) {
					ResultFailure = message;
					return;
				}
				InitCustomFieldControls();

				// QuestionPageNeeded is true whenever a template is set, so with a template the
				// question view comes next; otherwise the visitor goes straight to the wait page.
				if (QuestionPageNeeded()) {
					ChatLocation = ChatLocations.ChatQuestion;
					SetActiveView();
				} else {
					RedirectToChatPage();
				}
			}
		}

		/// <summary>
		/// One input row is shown for each input of the selected search, in the order returned. A
		/// fourth or later input reuses the third row. Password inputs mask their box.
		/// </summary>
		private void SearchTypeDropDown_SelectedIndexChanged(object sender, EventArgs e) {
			SearchRow1.Visible = false;
			SearchRow2.Visible = false;
			SearchRow3.Visible = false;
			if (String.IsNullOrEmpty(SearchTypeDropDown.SelectedValue)) {
				return;
			}
			var i = 0;
			foreach (CustomDataSearchInputEntity input in CustomDataSearchInputEntity.GetByCustomDataSearchID(Int32.Parse(SearchTypeDropDown.SelectedValue))) {
				var label = i == 0 ? SearchLabel1 : i == 1 ? SearchLabel2 : SearchLabel3;
				var box = i == 0 ? SearchBox1 : i == 1 ? SearchBox2 : SearchBox3;
				var searchRow = i == 0 ? SearchRow1 : i == 1 ? SearchRow2 : SearchRow3;
				label.Text = input.FieldFriendlyName;
				searchRow.Visible = true;
				box.TextMode = input.IsPassword ? TextBoxMode.Password : TextBoxMode.SingleLine;
				i++;
			}
		}

		/// <summary>
		/// Only SQL query searches are run. Other query types return false and change nothing.
		/// </summary>
		private bool DoSearch() {
			var success = false;
			try {
				//do a lookup on the data
				var search = CustomDataSearchEntity.Get(Int32.Parse(SearchTypeDropDown.SelectedValue));
				if (search.QueryType == CustomDataSearchEntity.QueryTypes.SqlQuery) {
					var inputEntities = CustomDataSearchInputEntity.GetByCustomDataSearchID(search.CustomDataSearchID, "SortOrder");
					// Inputs are paired with the three boxes in sort order, so input n reads box
					// n. More than three inputs would index past the array and end in the catch.
					var inputBoxes = new[] {SearchBox1, SearchBox2, SearchBox3};
					var inputParams = new List<SqlParameter>();
					var inputBoxPos = 0;
					foreach (var inputEntity in inputEntities) {
						// An input named "?" gets a generated parameter name that ends with the
						// box position; this changes the entity only in memory.
						if (inputEntity.QueryParameterName == "?") {
							inputEntity.QueryParameterName = "@v153513" + inputBoxPos;
						}
						var param = new SqlParameter(inputEntity.QueryParameterName, inputBoxes[inputBoxPos].Text.Trim());
						inputParams.Add(param);
						// A blank box stops the search before the query runs and returns false.
						if (inputBoxes[inputBoxPos].Text.Trim().Length == 0) {
							return false;
						}
						inputBoxPos++;
					}
					var outputEntities = CustomDataSearchOutputEntity.GetByCustomDataSearchID(search.CustomDataSearchID, "QueryResultFieldName");
					// The query runs on the search's own connection string inside the data-layer
					// impersonation scope. The box values are passed as SqlParameters.
					using (var impersonation = new DataLayerImpersonate()) {
						using (var conn = new SqlConnection(search.DatabaseQueryConnection)) {
							conn.Open();
							using (var cmd = new SqlCommand(search.DatabaseQueryText, conn)) {
								cmd.Parameters.AddRange(inputParams.ToArray());
								using (var reader = cmd.ExecuteReader()) {
									// Only the first row is used. Each mapped output column goes
									// into its field control, when one exists, and into
									// CustomFields; success is set only when a row was found.
									if (reader.Read()) {
										foreach (var outputEntity in outputEntities) {
											var val = reader[outputEntity.QueryResultFieldName].ToString();
											var CI = Info.GetInstance(InfoGuid, this);
											var control = CI.GetFieldControl(outputEntity.CustomFieldID);
											if (control != null) {
												control.SetValue(val);
												CI.UpdateFieldControl(outputEntity.CustomFieldID, control, this);
											}
											CustomFields[outputEntity.CustomFieldID] = val;
										}
										success = true;
									}
									reader.Close();
								}
							}
							conn.Close();
						}
					}
				}
			} catch (Exception ex) {
				// The exception text is shown and false is returned. SearchNextButton_Click then
				// reports no results only if CustomFields is empty.
				ResultFailure = ex.Message;
			}
			return success;
		}

		private bool QuestionPageNeeded() {
			// Any non-zero template id means the question view is shown.
			if (CustomTemplateID == 0) {
				return false;
			}
			return true;
		}

		private void ShowAndHideQuestionItems() {
			// Back is hidden only when there is nowhere to go back to: the department step was
			// skipped and no search view is needed.
			if (DepartmentList.Items.Count == 1 || GetQueryInt("deptid") != 0) {
				if (!SearchPageNeeded()) {
					QuestionBackIcon.Visible = false;
				}
			}
		}

		public void QuestionBackIcon_Click(object sender, EventArgs e) {
			ChatLocation = SearchPageNeeded() ? ChatLocations.CustomSearch : ChatLocations.DepartmentChoice;
			SetActiveView();
		}

		public void QuestionNextIcon_Click(object sender, EventArgs e) {
			if (txtQuestion.Text.Trim().Length == 0) {
				ResultFailure = Strings.Chat.frmClientPreChat.ErrorInitialQuestionRequired;
				return;
			}
			// Control values are saved and checked as in the search step. Then each template field
			// is checked against its own required flag, which the external data replaces when
			// ChangeRequired is set.
			foreach (var cfc in Info.GetInstance(InfoGuid, this).UserFieldControls) {
				Info.GetInstance(InfoGuid, this).CustomFields[cfc.Field.CustomFieldID] = cfc.GetValue();
				if (cfc.IsRequired && cfc.Visible) {
					if (String.IsNullOrEmpty(cfc.GetValue()) || cfc.GetValue().Trim().Length == 0) {
						var name = cfc.DisplayName;
						name = GlobalStringNoReplaceIfNotPresent(name);
						ResultFailure = String.Format(Strings.Chat.frmClientPreChat.ErrorRequired, name);
						return;
					}
				}
			}
			foreach (var mapping in CustomDataFieldInCustomTemplateEntity.GetByCustomTemplateID(Info.GetInstance(InfoGuid, this).CustomTemplateID, "SortOrder")) {
				var cfID = mapping.CustomFieldID;
				var cf = CustomDataFieldCache.Get(mapping.CustomFieldID);
				ExternalCustomFieldData ecfd = null;
				foreach (var ext in Info.GetInstance(InfoGuid, this).ExternalCustomFieldData) {
					if (ext.CustomFieldName.EqualsInvariant(cf.DisplayName)) {
						ecfd = ext;
					}
				}
				var required = mapping.IsRequired;
				if (ecfd != null) {
					if (ecfd.ChangeRequired) {
						required = ecfd.NewRequiredValue;
					}
				}
				if (required) {
					string val;
					Info.GetInstance(InfoGuid, this).CustomFields.TryGetValue(cfID, out val);
					if (String.IsNullOrEmpty(val) || val.Trim().Length == 0) {
						var name = mapping.DisplayName;
						name = GlobalStringNoReplaceIfNotPresent(name);
						ResultFailure = String.Format(Strings.Chat.frmClientPreChat.ErrorRequired, name);
						return;
					}
				}
			}

			string message;
			int? deptid;
			// The chat provider gets the final say. If it refuses, its message is shown and
			// neither the question nor the language is saved.
			if (!CallCustomChatProvider(TheDepartment, out message, out deptid)) {
				ResultFailure = message;
				return;
			}
			// The question and the translation language are stored in session only after every
			// check has passed.
			Info.GetInstance(InfoGuid, this).InitialQuestion = txtQuestion.Text.Trim();
			Info.GetInstance(InfoGuid, this).GoogleTranslationLanguage = GoogleTranslateLanguage.SelectedValue;
			RedirectToChatPage();
		}

		private void ShowAndHideDepartmentItems() {
			// With no chat-enabled departments, Next is disabled and a message says live chat is
			// not enabled.
			if (DepartmentList.Items.Count == 0) //no departments have chat enabled
			{
				DepartmentNextIcon.Enabled = false;
				lblChatOverview.Text = Strings.Chat.frmClientPreChat.LiveChatNotEnabled;
				return;
			}
			DepartmentNextIcon.Enabled = true;
			DepartmentList.Focus();
		}

		private void Timer1_Tick(object sender, EventArgs e) {
			// The timer refreshes the agent availability message for the department currently
			// chosen.
			ShowWaitMessage();
		}

		private void DepartmentList_SelectedIndexChanged(object sender, EventArgs e) {
			int id;
			// The "choose one" item has the value 0, which sets DepartmentID to 0 so that
			// TheDepartment becomes null. A value that does not parse leaves DepartmentID as it
			// was.
			if (Int32.TryParse(DepartmentList.SelectedValue, out id)) {
				Info.GetInstance(InfoGuid, this).DepartmentID = id;
			}
			ShowWaitMessage();
		}

		/// <summary>
		/// When the queue reports no active agents, this shows the department's own no-agents text,
		/// translated, or the default text if that is blank. Otherwise it clears the message.
		/// </summary>
		private void ShowWaitMessage() {
			if (TheDepartment == null) {
				lblWaitMessage.Text = "";
				return;
			}
			int position, timeToWait;
			bool configured, active;
			ChatManager.GetQueueWaitPositionAndTimeEstimate(TheDepartment, out position, out timeToWait, out active, out configured);
			if (!active) {
				if (TheDepartment.ChatNoAgentsMessage.Trim().Length == 0) {
					lblWaitMessage.Text = GlobalStrings.ChatMessage_NoAgentsAvailable + "&nbsp;<br />";
				} else {
					lblWaitMessage.Text = TranslationHelper.GetTranslation(TheDepartment.ChatNoAgentsMessage) + "&nbsp;<br />";
				}
				return;
			}
			lblWaitMessage.Text = "";
		}

		/// <summary>
		/// Requires a chosen department that has active agents. It then loads the pre-chat text,
		/// takes the template from the department, rebuilds the field controls and calls the PRE
		/// field provider. Finally it moves to the search view, the question view or the wait page.
		/// </summary>
		protected void DepartmentNextIcon_Click(object sender, EventArgs e) {
			if (TheDepartment == null) {
				ResultFailure = Strings.Chat.frmClientPreChat.ErrorChooseDepartment;
				DepartmentList.Focus();
				return;
			}
			//make sure someone is here to answer the question
			int position, timeToWait;
			bool configured, active;
			ChatManager.GetQueueWaitPositionAndTimeEstimate(TheDepartment, out position, out timeToWait, out active, out configured);
			if (!active) {
				ResultFailure = GlobalStrings.ChatMessage_NoAgentsAvailable;
				DepartmentList.Focus();
				return;
			}
			PreChatMessage1.Text = TranslationHelper.GetTranslation(DepartmentSettingsCache.GetSetting(TheDepartment.DepartmentID, DepartmentSettingEntity.Keys.ChatPreSubmitText));
			// The generic blurb is shown only when the department has no pre-submit text of its
			// own.
			CustomFieldBlurb.Visible = PreChatMessage1.Text.Length == 0;
			// Setting the template through the property clears the cached template and mappings
			// before SearchPageNeeded reads them.
			CustomTemplateID = TheDepartment.CustomTemplateID_Chat;
			InitializeChatCustomFields();

			InitCustomFieldControls();
			string message;
			bool canStart = CallCustomFieldProvider(TheDepartment, true, out message);
			if (!canStart) {
				ResultFailure = message;
				return;
			}
			if (SearchPageNeeded()) {
				ChatLocation = ChatLocations.CustomSearch;
				SetActiveView();
				return;
			}
			if (QuestionPageNeeded()) {
				ChatLocation = ChatLocations.ChatQuestion;
				SetActiveView();
				return;
			}
			RedirectToChatPage();
		}

		/// <summary>
		/// Builds one control for every custom field, not only the template's fields, each with the
		/// ID "field&lt;id&gt;". Names starting with "@" are looked up as resource keys. For a
		/// logged-in portal user, fields with the special mappings UserEmailAddress and
		/// UserDisplayName are prefilled. Replacing the list drops any values set on earlier
		/// controls.
		/// </summary>
		private void InitializeChatCustomFields() {
			var ufcList = new List<UserFieldControl>();
			//create a control for every field
			foreach (var field in CustomDataFieldCache.GetAll()) {
				var ufc = new UserFieldControl(field);
				ufc.ID = "field" + field.CustomFieldID;
				ufc.DisplayName = field.DisplayName;
				if (ufc.DisplayName.StartsWith("@")) {
					ufc.DisplayName = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(ufc.DisplayName);
				}
				ufc.AutoFill = true;
				ufc.UseCustomerSideClasses = true;
				ufc.InChat = true;
				if (UserHelper.PortalUser.UserData != null) {
					if (field.SpecialMapping == "UserEmailAddress") {
						ufc.SetValue(UserHelper.PortalUser.UserData.Email);
					}
					if (field.SpecialMapping == "UserDisplayName") {
						ufc.SetValue(UserHelper.PortalUser.UserData.DisplayName);
					}
				}
				ufcList.Add(ufc);
				ufc.SetupControl(this);
			}
			Info.GetInstance(InfoGuid, this).UserFieldControls = ufcList;

			// Mappings holds the template's fields in sort order, or is empty when there is no
			// template.
			if (Info.GetInstance(InfoGuid, this).CustomTemplateID != 0) {
				Info.GetInstance(InfoGuid, this).Mappings =
					new List<CustomDataFieldInCustomTemplateEntity>(CustomDataFieldInCustomTemplateEntity.GetByCustomTemplateID(
						Info.GetInstance(InfoGuid, this).CustomTemplateID, "SortOrder"));
			} else {
				Info.GetInstance(InfoGuid, this).Mappings = new List<CustomDataFieldInCustomTemplateEntity>();
			}
		}

		/// <summary>
		/// Both tables get the session Info and are emptied on every request; IsPre marks which one
		/// is the pre-search table.
		/// </summary>
		private void CreateCustomFieldControls() {
			CustomFieldTablePre.CI = Info.GetInstance(InfoGuid, this);
			CustomFieldTablePost.CI = Info.GetInstance(InfoGuid, this);
			CustomFieldTablePre.IsPre = true;
			CustomFieldTablePost.IsPre = false;

			CustomFieldTablePre.Controls.Clear();
			CustomFieldTablePost.Controls.Clear();
		}

		/// <summary>
		/// Lists chat-enabled departments of the current brand. With a non-zero chat config id,
		/// only departments listed in that config are offered.
		/// </summary>
		private void FillDepartmentList() {
			var images = new List<DepartmentInChatImageConfigEntity>();
			if (LiveChatConfigID != 0) {
				images = new List<DepartmentInChatImageConfigEntity>(DepartmentInChatImageConfigCache.GetByChatImageConfigID(LiveChatConfigID));
			}
			//display the custom message
			var msg = Global.Settings.DB_DepartmentSelectionText;
			if (!String.IsNullOrEmpty(msg)) {
				lblDepartmentSelectionText.Visible = true;
				msg = TranslationHelper.GetTranslation(msg);
				// The translated text goes through GlobalString only when it starts with the
				// "@DepartmentSelectionBlurb" key.
				msg = msg.StartsWith("@DepartmentSelectionBlurb") ? GlobalString(msg) : msg;
				lblDepartmentSelectionText.Text = msg;
			}
			var depts = DepartmentCache.GetAll();
			var deptsForChat = new List<DepartmentEntity>(); //temp variable
			foreach (var dept in depts) {
				if (dept.ChatEnabled && dept.BrandID == BrandCache.GetCurrentBrandFromContext(Context).BrandID) {
					var found = false;
					if (LiveChatConfigID == 0) {
						found = true;
					} else {
						foreach (var dc in images) {
							if (dc.DepartmentID == dept.DepartmentID) {
								found = true;
							}
						}
					}
					if (found) {
						deptsForChat.Add(dept);
					}
				}
			}
			// A "choose one" item with the value 0 comes first only when there are two or more
			// departments.
			if (deptsForChat.Count > 1) {
				DepartmentList.Items.Add(GlobalStrings.ChooseOne, "0");
			}
			foreach (var dept in deptsForChat) {
				DepartmentList.Items.Add(TranslationHelper.GetTranslation(dept.DisplayName), dept.DepartmentID);
			}
		}

		#region Things the chat guids keep track of

		/// <summary>
		/// Holds all state for one pre-chat flow. It is serializable so that it can be kept in
		/// session.
		/// </summary>
		[Serializable]
		public class Info {
			/// <summary>
			/// The session key is the guid in "n" format, 32 hex digits without dashes. On first
			/// use a new instance is seeded from the config and deptid query values and stored;
			/// later calls return the stored instance and ignore the query.
			/// </summary>
			public static Info GetInstance( Guid InfoGuid, CustomPage page ) {
				var CI = page.Session[InfoGuid.ToString("n")] as Info;
				if ( CI == null ) {
					CI = new Info {
						ChatGuid = InfoGuid,
						LiveChatConfigID = page.GetQueryInt( "config" ),
						DepartmentID = page.GetQueryInt( "deptid" )
					};
					page.Session[InfoGuid.ToString( "n" )] = CI;
				}
				return CI;
			}

			/// <summary>
			/// Finds the control by field id with a linear scan and returns null when there is
			/// none.
			/// </summary>
			public UserFieldControl GetFieldControl( int id ) {
				foreach ( var ufc in UserFieldControls ) {
					if ( id == ufc.Field.CustomFieldID ) {
						return ufc;
					}
				}
				return null;
			}

			/// <summary>
			/// Builds a new list that keeps the order, putting the given control in place of any
			/// control with that id. It then stores this instance in session again under ChatGuid.
			/// </summary>
			public void UpdateFieldControl( int id, UserFieldControl field, CustomPage page ) {
				var ls = new List<UserFieldControl>();
				foreach ( var ufc in UserFieldControls ) {
					if ( id == ufc.Field.CustomFieldID ) {
						ls.Add( field );
					} else {
						ls.Add( ufc );
					}
				}
				UserFieldControls = ls;
				page.Session[ChatGuid.ToString( "n" )] = this;
			}

			/// <summary>
			/// Set from the InfoGuid when the instance is created, so it equals the session key.
			/// </summary>
			public Guid ChatGuid;
			public ChatLocations ChatLocation;
			/// <summary>
			/// Field id mapped to value, written by the field controls, searches and providers.
			/// </summary>
			public Dictionary<int, string> CustomFields = new Dictionary<int, string>();
			public int CustomTemplateID;
			public int DepartmentID;
			/// <summary>
			/// Per-field data from the most recent field provider call, used to override required
			/// flags.
			/// </summary>
			public List<ExternalCustomFieldData> ExternalCustomFieldData = new List<ExternalCustomFieldData>();
			public string InitialQuestion = "";
			public string GoogleTranslationLanguage = "";
			public int LiveChatConfigID;
			public List<CustomDataFieldInCustomTemplateEntity> Mappings = new List<CustomDataFieldInCustomTemplateEntity>();
			public List<UserFieldControl> UserFieldControls = new List<UserFieldControl>();
		}
		#region Chat locations

		/// <summary>
		/// Steps in flow order. DepartmentChoice is the default value, so a new Info starts there.
		/// </summary>
		public enum ChatLocations {
			DepartmentChoice,
			CustomSearch,
			ChatQuestion
		}

		#endregion

		#region Components

		/// <summary>
		/// Empty until OnInit reads it from the query or creates it.
		/// </summary>
		public Guid InfoGuid = Guid.Empty;

		/// <summary>
		/// This cache and the two below belong to the current request only; they are not kept in
		/// session.
		/// </summary>
		private List<CustomDataSearchInCustomTemplateEntity> _templateSearchMappings;

		private DepartmentEntity _theDepartment;

		private CustomTemplateEntity _theTemplate;

		#endregion

		#endregion
	}
}
