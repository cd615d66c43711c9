using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.HelperClasses.Interface;
using BridaNix.HelperClasses.Interface.Calls;
using BridaNix.HelperClasses.Interface.Chats;
using BridaNix.HelperClasses.Interface.Tickets;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Common.Controls
{
	/// <summary>
	/// User control for the brand drop down menu, located at the top of the left nav for the Live Chat,
	/// Tickets, and Call Log/SmarterVoice sections.
	/// </summary>
	public partial class BrandTreeMenu : UserControl
	{
		/// <summary>
		/// This is the persisted selected brand ID to be stored in the session
		/// </summary>
		private string _SectionSessionID;

		/// <summary>
		/// Set this section ID so that the proper drop-down menu can be filled
		/// and the proper brand id is set after one is selected.
		/// </summary>
		private BrandTreeSectionID SectionID;

		/// <summary>
		/// This is the persisted selected brand ID to be stored in the session
		/// This property has to be here so that multple brand menus can exist on the same tab.
		/// </summary>
		private string SectionSessionID
		{
			get
			{
				// Until Initialize runs, every instance shares the "BrandTreeMenu_Null" key, so
				// menus on one tab only keep separate selections once a section is set.
				if (_SectionSessionID == null)
				{
					_SectionSessionID = "BrandTreeMenu_Null";
				}
				return _SectionSessionID;
			}
			set
			{
				// The prefix is added here, so callers pass only the section name; for a Tickets
				// section the stored key becomes "BrandTreeMenu_Tickets".
				_SectionSessionID = "BrandTreeMenu_" + value;
			}
		}

		protected override void OnInit(EventArgs e)
		{
			// Items are added during init, before view state and posted values are applied, so the
			// posted selection can match an item and SelectedIndexChanged can fire.
			LoadBrands();
			ddlBrands.SelectedIndexChanged += ddlBrand_SelectedIndexChanged;
			base.OnInit(e);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			LoadBrandMenu();
		}

		/// <summary>
		/// Describe the section -- tickets, livechat, call log
		/// </summary>
		/// <param name="section"></param>
		public void Initialize(BrandTreeSectionID section)
		{
			SectionID = section;
			// SectionID picks the refresh branch after a change and the session key keeps the
			// choice apart from other sections.
			SectionSessionID = (section).ToString();
		}

		/// <summary>
		/// This handler is fired when a brand from the pull down is selected.
		/// The brand id for that selection is stored, and the screen is refreshed.
		/// </summary>
		private void ddlBrand_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The value is stored before any branch runs, so it persists even in modes that skip
			// the frame refresh.
			Session[SectionSessionID] = ddlBrands.SelectedValue;

			switch (SectionID)
			{
				case BrandTreeSectionID.Tickets:
				{
					var meta = TicketMetaData.GetLocalInstance();
					if (meta.ViewMode == TicketGridViewMode.QuickResponses)
					{
						//Return if QR because that menu doesn't get the pulldown.
						break;
					}
					if (meta.Settings.DepartmentID != null || meta.Settings.GroupID != null)
					{
						// Department and group filters are cleared only for a specific brand;
						// choosing "all brands" (value 0) leaves them in place.
						if (ddlBrands.SelectedValueInt() != 0)
						{
							meta.Settings.DepartmentID = null;
							meta.Settings.GroupID = null;
							meta.Settings.UserID = UserHelper.ManagementUser.UserID;
							meta.Settings.IsActive = true;
							meta.Settings.IsOpen = true;
							meta.Settings.IsGlobal = false;
							meta.Settings.IsDeleted = false;
							meta.Save();
						}
					}

					// Every UpdateFrame call uses the same script key, so at most one frame
					// refresh is registered per postback.
					var builder = "&lastview=1";
					// IsGlobal is nullable; only an explicit true adds the flag to the query
					// string.
					if (meta.Settings.IsGlobal != null)
					{
						if (meta.Settings.IsGlobal.Value)
						{
							builder += "&IsGlobal=1";
						}
					}
					ScriptManager.RegisterStartupScript(this, GetType(), "UpdateFrame", "UpdateFrame('/Tickets/frmTickets.aspx?pagesrc=KBArticles" + builder + "');", true);
					break;
				}
				case BrandTreeSectionID.LiveChat:
				{
					var meta = ChatsMetaData.GetLocalInstance();
					if (meta.Mode == ChatGridViewMode.Tags)
					{
						break;
					}
					if (meta.Settings.DepartmentID != null || meta.Settings.GroupID != null)
					{
						if (ddlBrands.SelectedValueInt() != 0)
						{
							meta.Settings.DepartmentID = null;
							meta.Settings.GroupID = null;
							meta.Settings.UserID = UserHelper.ManagementUser.UserID;
							meta.Settings.IsActive = true;
							meta.Settings.IsDeleted = false;
							meta.Save();
						}
					}

					var builder = "&lastview=1";
					ScriptManager.RegisterStartupScript(this, GetType(), "UpdateFrame", "UpdateFrame('/Chat/frmChats.aspx?pagesrc=Chats" + builder + "');", true);
					break;
				}
				case BrandTreeSectionID.CallLogs:
				{
					var meta = CallLogMetaData.GetLocalInstance();
					if (meta.Settings.DeptID != null || meta.Settings.GroupID != null)
					{
						if (ddlBrands.SelectedValueInt() != 0)
						{
							meta.Settings.DeptID = null;
							meta.Settings.GroupID = null;
							meta.Settings.UserID = UserHelper.ManagementUser.UserID;
							meta.Settings.IsDeleted = false;
							meta.Save();
						}
					}

					var builder = "&lastview=1";
					ScriptManager.RegisterStartupScript(this, GetType(), "UpdateFrame", "UpdateFrame('/CallLogs/frmCallLogs.aspx?pagesrc=CallLogs" + builder + "');", true);
					break;
				}
				case BrandTreeSectionID.KnowledgeBase:
				{
					var meta = KbArticlesMetaData.GetLocalInstance();
					if (meta.Mode != KbArticlesMetaData.Modes.QuickResponse &&
						meta.Mode != KbArticlesMetaData.Modes.QuickResponseAll)
					{
						var mode = meta.Mode.ToString();
						// A missing category is sent as 0, formatted with the invariant culture so
						// the query string does not depend on the server locale.
						var categoryid = (meta.KbCategoryID ?? 0).ToString(System.Globalization.CultureInfo.InvariantCulture);
						ScriptManager.RegisterStartupScript(this, GetType(), "UpdateFrame", "UpdateFrame('/KnowledgeBase/frmKBArticles.aspx?mode=" + mode + "&categoryid=" + categoryid + "&pagesrc=KBArticles');", true);
					}
					break;
				}
				case BrandTreeSectionID.News:
				{
					var mode = NewsItemMetaData.GetLocalInstance().Mode.ToString();
					ScriptManager.RegisterStartupScript(this, GetType(), "UpdateFrame", "UpdateFrame('/NewsItems/frmNewsItems.aspx?mode=" + mode + "&pagesrc=NewsItems');", true);
					break;
				}
				case BrandTreeSectionID.WhosOn:
				{
					WhosOnMetaData metaData = WhosOnMetaData.GetLocalInstance();
					if (metaData.Mode != WhosOnMetaData.WhosOnMode.Scheduled)
					{
						ScriptManager.RegisterStartupScript(this, GetType(), "UpdateFrame", "UpdateFrame('/WhosOn/frmWhosOn.aspx?pagesrc=WhosOn');", true);
					}
					break;
				}
			}
		}

		/// <summary>
		/// This fills the pull down menu with all the brands that are set up and the admin has permission to see.  
		/// If there is only one brand or less to choose from, the menu is hidden.
		/// If there is no brand selected (or previously persisted for the user), then the first brand in the list is selected by default.
		/// </summary>
		private void LoadBrands()
		{
			//This is current behavior, all of these are individually cached
			BrandEntity.Cache.GetAll();

			// The "all brands" entry is always first with value 0; the count check in
			// LoadBrandMenu relies on that.
			ddlBrands.Items.Add(GlobalStrings.AllBrandsForDropDown, 0);

			foreach (var brand in BrandEntity.Cache.GetAll().OrderBy(b => b.BrandName))
			{
				ddlBrands.Items.Add(brand.BrandName, brand.BrandID);
			}
		}

		/// <summary>
		/// Select the persisted brand from the pull down and set the state so the appropriate filtering can be done.
		/// Set the menu as hidden if there is only one brand.
		/// </summary>
		private void LoadBrandMenu()
		{
			int brandID;
			// The stored choice is re-applied on every load, so returning to the section restores
			// the brand picked earlier in the session.
			if (Session[SectionSessionID] != null && int.TryParse(Session[SectionSessionID].ToString(), out brandID))
			{
				ddlBrands.SelectedValue = brandID.ToString();
			}
			else if (ddlBrands.Items.Count > 0)
			{
				// With nothing stored, the first item ("all brands", value 0) becomes the default,
				// because it is always added first.
				Session[SectionSessionID] = ddlBrands.Items[0].Value;
			}

			//The all option counts as 1
			if (ddlBrands.Items.Count <= 2)
			{
				Visible = false;
			}
		}
	}
}
