/*
 * Popup page that creates or edits a translatable string token and its text in each language.
 * Page_Load fills the name, description and hidden TokenID from the query-string id, then binds
 * every language to a repeater whose rows are filled from any existing translation. Save validates
 * the token name, rejects duplicate names, saves the string, clears the string cache and then
 * saves each non-empty language row. With a "notpopup" query value the page runs inside the inner
 * master page and redirects after saving; otherwise it stays a RadWindow and hands the token back
 * through a startup script.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.ValidatedControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data.Caching;
using EvbeDex.Web;

namespace BridaNix.MRS.UserControls.Popups
{
    public partial class frmAddTranslatableString : CustomPage
    {
        /// <summary>
        /// The query-string id, or 0 when absent, which means a new string; a non-numeric id makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private int TranslatableStringId
        {
            get { return Request.QueryString["id"] == null ? 0 : Convert.ToInt32(Request.QueryString["id"]); }
        }

        /// <summary>
        /// The master page can only be switched in PreInit, so the non-popup layout is chosen here.
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            base.OnPreInit(e);
            if (Request.QueryString["notpopup"].HasValue())
            {
                MasterPageFile = WebPath.VirtualAppPath + "/MasterPages/" + Theme + "/Inner.master";
            }
        }

        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            // Outside a popup the inner save button is used, and Cancel navigates to the strings
            // list instead of running its client script.
            if (Request.QueryString["notpopup"].HasValue())
            {
                SaveIcon.Visible = false;
                SaveIconInner.Visible = true;
                CancelIcon.ClientSideScriptOnClick = "";
                CancelIcon.NavigateURL = WebPath.VirtualAppPath + "Settings/frmTranslatableStrings.aspx";
            }

            AddNoCacheHeadItems();

            PopupStyle = PopupType.RadWindow;

            if (!IsPostBack)
            {
                // TokenID carries the id across postbacks and Save reads it instead of the query
                // string; "0" marks a new string.
                if (TranslatableStringId > 0)
                {
                    TranslatableStringEntity TranslatableString = TranslatableStringEntityBase.GetByTranslatableStringID(TranslatableStringId);
                           
		           TokenName.Text = TranslatableString.TranslatableString;
		           TokenDescription.Text = TranslatableString.TranslatableDescription;
                            
		           TokenID.Value = TranslatableStringId.ToString();
                   
                }
                else
                {
                    TokenName.Text = GlobalStrings.DefaultTokenFormat;
                    TokenID.Value = 0.ToString();
                }

                LoadTranslations();
            }
        }

        /// <summary>
        /// Runs once per bound language; header and footer rows are skipped.
        /// </summary>
        protected void TranslationRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if ((e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem))
            {
                LanguageEntity language = e.Item.DataItem as LanguageEntity;

                // The lookup uses the query-string id, which is 0 for a new string.
                TranslatedStringEntity fill = TranslatedStringEntity.GetByTranslatableStringAndLanguageIDs(TranslatableStringId, language.LanguageID);

                Label lbl = e.Item.FindControl("lblLanguage") as Label;
                VTextBox txt = e.Item.FindControl("txtLanguage") as VTextBox;
                HiddenField hidLanguageID = e.Item.FindControl("hidLanguageID") as HiddenField;
                HiddenField hidTranslatedID = e.Item.FindControl("hidTranslatedID") as HiddenField;

                CultureInfo culture = CultureInfo.GetCultureInfo(language.FullCultureName);

                lbl.Text = culture.EnglishName;

                // hidLanguageID is always set, while hidTranslatedID is set only when a
                // translation exists, so an empty value tells Save to create a new row.
                hidLanguageID.Value = language.LanguageID.ToString();
                if (fill != null)
                {
                    txt.Text = fill.TranslatedValue;
                    hidTranslatedID.Value = fill.TranslatedStringID.ToString();
                }
            }
        }

        #endregion

        #region Control Events

        protected void SaveIconInner_Click(object sender, EventArgs e)
        {
            // If save succeeded, redirect to tokens page
            if (Save(false))
            {
                Response.Redirect(WebPath.VirtualAppPath + "Settings/frmTranslatableStrings.aspx");
            }
        }

        /// <summary>
        /// Popup save: the page stays put and the startup script registered by Save handles
        /// closing.
        /// </summary>
        protected void SaveIcon_Click(object sender, EventArgs e)        
        {
            Save(true);
        }

        private bool Save(bool radWindow)
        {
            if (ValidateToken())
            {
                int id = 0;

                TranslatableStringEntity translatableFill;
                // A missing, "0" or non-numeric TokenID creates a new entity.
                if (TokenID.Value != null && TokenID.Value != "0" && int.TryParse(TokenID.Value, out id))
                {
                    translatableFill = TranslatableStringEntityBase.GetByTranslatableStringID(id);
                }
                else
                {
                    translatableFill = new TranslatableStringEntity();
                }

                // Matching uses EqualsInvariant across all cached strings; a match is allowed only
                // when the entity being edited already has exactly this name, so keeping "Welcome"
                // on its own record passes but renaming another record to "Welcome" fails.
                var exists = TranslatableStringCache.GetAll().Exists(p => p.TranslatableString.EqualsInvariant(TokenName.Text));

                if (exists && translatableFill.TranslatableString != TokenName.Text)
                {
                    ResultFailure = BridaNix.Data.Strings.UserControls.Popups.frmAddTranslatableString.TokenExists;
                    return false;
                }

                translatableFill.TranslatableString = TokenName.Text;
                translatableFill.TranslatableDescription = TokenDescription.Text;
                		
                translatableFill.Save();
                
                // Cleared after saving so later reads of the cache, including the next duplicate
                // check, pick up the saved name.
                TranslatableStringCache.Clear();

                foreach (RepeaterItem repeaterItem in TranslationRepeater.Items)
                {
                    HiddenField hidLanguageID = repeaterItem.FindControl("hidLanguageID") as HiddenField;
                    HiddenField hidTranslatedID = repeaterItem.FindControl("hidTranslatedID") as HiddenField;
                    TextBox txt = repeaterItem.FindControl("txtLanguage") as TextBox;

                    int languageID = 0;
                    int translatedID = 0;

                    // Empty rows are skipped, so clearing a box leaves any stored translation as
                    // it is.
                    if (txt.Text == string.Empty)
                    {
                        continue;
                    }

                    if (hidLanguageID != null)
                    {
                        languageID = !string.IsNullOrEmpty(hidLanguageID.Value) ? Convert.ToInt32(hidLanguageID.Value) : 0;
                    }

                    if (hidTranslatedID != null)
                    {
                        // An unparsable translated ID falls back to 0, which saves a new
                        // translation instead of updating one.
                        if (!string.IsNullOrEmpty(hidTranslatedID.Value))
                        {
                            try
                            {
                                translatedID = Convert.ToInt32(hidTranslatedID.Value);
                            }
                            catch (Exception)
                            {
                                translatedID = 0;
                            }
                        }
                        else
                        {
                            translatedID = 0;
                        }
                    }

                    string value = txt.Text;

                    TranslatedStringEntity fill = translatedID != 0
                        ? TranslatedStringEntityBase.GetByTranslatedStringID(translatedID)
                        : new TranslatedStringEntity();

                    
		           fill.LanguageID = languageID;
		           // Each translation is linked to the parent through its TranslatableStringID,
		           // read after the parent's Save call.
		           fill.TranslatableStringID = translatableFill.TranslatableStringID;
		           fill.TranslatedValue = value;
		           
                    fill.Save();
                }

                if (radWindow)
                {
                    // Send token back to caller
                    string token = translatableFill.TranslatableString;
		            // JavaScriptSerializer turns the token into a quoted JavaScript string, so
		            // quotes in the name are escaped inside the SetTokenResult call.
		            string closeScript = "SetTokenResult(" + new JavaScriptSerializer().Serialize(token) + ");";
            
		            // Notify the radwindow manager to close the window
		            Page.ClientScript.RegisterStartupScript(GetType(), "InsertTokenAndClose", closeScript, true);
                }
                

                return true;
            }
            // Reached only when ValidateToken fails; nothing is saved.
            ResultFailure = BridaNix.Data.Strings.UserControls.Popups.frmAddTranslatableString.InvalidTokenFormat;
            return false;
        }

        private void LoadTranslations()
        {
            List<LanguageEntity> languages = LanguageEntity.GetAll();
            TranslationRepeater.DataSource = languages;
            TranslationRepeater.DataBind();
        }
        #endregion

        /// <summary>
        /// Validates the token
        /// </summary>
        /// <returns><c>True</c> if valid, <c>False</c> otherwise</returns>
        private bool ValidateToken()
        {
	        return TranslationHelper.ValidateTranslatableString(TokenName.Text);
        }
    }   
}
