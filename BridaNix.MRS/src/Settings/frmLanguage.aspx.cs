/*
 * Form for adding or viewing a supported language. A languageid in the query string loads the
 * stored language and shows its culture in read-only dropdowns. Without one, the user picks a
 * neutral culture, then a culture filtered by it. Saving fills a LanguageEntity and rejects it
 * when another stored language has the same culture display name. Otherwise it adds the entity and
 * returns to the list page.
 */
namespace BridaNix.MRS.Settings
{
    #region Using Directives

    using System;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using BridaNix.Business;
    using BridaNix.Data;
    using BridaNix.MRS.HelperClasses;

    #endregion Using Directives

    public partial class frmLanguage : CustomPage
    {
        #region Properties

        private int LanguageId
        {
            // A missing or zero languageid means a new language.
            get { return Request.QueryInt("languageid", 0); }
        }

        #endregion Properties

        #region Events

        protected override void OnInit(EventArgs e)
        {
            // The handler is attached in OnInit so it is in place before postback change events
            // fire.
            ddlLanguage.SelectedIndexChanged += ddlLanguage_SelectedIndexChanged;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = BridaNix.Data.Strings.Settings.frmLanguages.Title;
            if (!IsPostBack)
            {
                LoadLanguageList();
            }
        }

        private void LoadLanguageList()
        {
            // The invariant culture has an empty name and is filtered out, leaving neutral
            // cultures sorted by English name.
            var items = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures).Where(c => c.Name.HasValue()).OrderBy(c => c.EnglishName).Select(c => new { c.EnglishName, c.Name });

            ddlLanguage.Items.Clear();
            foreach (var item in items)
            {
                ddlLanguage.Items.Add(item.EnglishName, item.Name);
            }

            if (LanguageId != 0)
            {
                var language = LanguageEntity.GetByLanguageID(LanguageId);
                var supportedCulture = System.Globalization.CultureInfo.GetCultureInfo(language.FullCultureName);

                // For "de-AT" the parent "de" is chosen. For a neutral "de" the parent is the
                // invariant culture with an empty name, so "de" itself is used.
                var culture = supportedCulture.Parent.Name.HasValue() ? supportedCulture.Parent.Name : supportedCulture.Name;
                ddlLanguage.SelectedValue = culture;
                ddlLanguage.LabelForReadOnlyMode.Text = System.Globalization.CultureInfo.GetCultureInfo(culture).EnglishName;
                ddlLanguage.ReadOnly = true;
                ddlSubLanguage.SelectedValue = supportedCulture.Name;
                ddlSubLanguage.LabelForReadOnlyMode.Text = System.Globalization.CultureInfo.GetCultureInfo(supportedCulture.Name).EnglishName;
                ddlSubLanguage.ReadOnly = true;

                chkDefaultLanguage.Checked = language.IsDefault;
                chkVisible.Checked = language.IsVisible;
            }
            else
            {
                // A new entry starts on the first neutral culture, and its sub-languages are
                // filled at once so the second list is never empty.
                ddlLanguage.SelectedValue = ddlLanguage.Items[0].Value;
                FillSubLanguages();
            }
        }

        private void ddlLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillSubLanguages();
        }

        private void FillSubLanguages()
        {
            // Uses a name prefix test: with "de" selected, "de", "de-AT" and "de-DE" are listed.
            var items = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures | System.Globalization.CultureTypes.SpecificCultures)
                .Where(c => c.Name.StartsWithInvariant(ddlLanguage.SelectedValue) && c.Name.HasValue())
                .OrderBy(c => c.EnglishName)
                .Select(c => new { c.EnglishName, c.Name });

            ddlSubLanguage.Items.Clear();
            foreach (var item in items)
            {
                ddlSubLanguage.Items.Add(item.EnglishName, item.Name);
            }
        }

        protected void SaveIcon_Click(object sender, EventArgs e)
        {
            LanguageEntity language;

            if (LanguageId > 0)
            {
                language = LanguageEntity.GetByLanguageID(LanguageId);
            }
            else
            {
                language = new LanguageEntity();
            }

            // Culture fields are set only for new entities, so an existing language keeps its
            // culture and only its flags change.
            if (language.LanguageID == 0)
            {
                var culture = System.Globalization.CultureInfo.GetCultureInfo(ddlSubLanguage.SelectedValue);
                // Splits at the first hyphen only. "de-AT" gives CultureName "de" and LanguageName
                // "AT". A neutral "de" gives one part and leaves LanguageName unset.
                var cultureSplit = ddlSubLanguage.SelectedValue.Split(new[] { '-' }, 2);

                language.CultureName = cultureSplit[0];
                if (cultureSplit.Length > 1)
                    language.LanguageName = cultureSplit[1];
                language.LCID = culture.LCID;
            }
            language.IsDefault = chkDefaultLanguage.Checked;
            language.IsVisible = chkVisible.Checked;

            // Compares display names against every other stored language after the fields above
            // are filled. Any match stops the save with a message.
            foreach (LanguageEntity entity in LanguageEntity.GetAll())
            {
                var languageToAdd = System.Globalization.CultureInfo.GetCultureInfo(language.FullCultureName).DisplayName;
                // The ID check skips the entity being saved. A new entity has ID 0, so it is
                // compared against every stored language.
                if (entity.LanguageID != language.LanguageID && System.Globalization.CultureInfo.GetCultureInfo(entity.FullCultureName).DisplayName.EqualsInvariant(languageToAdd))
                {
                    ResultFailure = GlobalStrings.LanguageSupported;
                    return;
                }
            }

            // Add is called for both new and existing entities, then the browser is sent back to
            // the language list.
            LanguageEntity.Add(language);
            Response.Redirect("frmLanguages.aspx");
        }

        #endregion Events
    }
}
