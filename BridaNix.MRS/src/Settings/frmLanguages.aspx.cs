/*
 * Lists the configured languages in a grid sorted by each culture's display name, and deletes the
 * checked languages. Page_Load attaches the context menu to the grid and builds the grid on the
 * first request. Later rebuilds come from the grid's regenerate event and after deletes.
 * GenerateGrid defines the columns, takes the rows from GetSortedLanguages in key order and binds
 * them; the first column's URL, built from the language ID, opens the edit page on double click.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.Settings
{
    public class frmLanguages : CustomPage
    {
        protected ButtonBarIcon NewIcon;
        protected ButtonBarEditIcon EditIcon;
        protected ButtonBarDeleteIcon DeleteIcon;
        protected HyperContextMenu HyperContextMenu1;
        protected UpdatePanel UpdatePanel1;
        protected HyperGrid HyperGrid1;

        // Used for the grid
        private class LanguageGridItem
        {
            public int LanguageId { get; set; }
            public string CultureName { get; set; }
            public string LanguageName { get; set; }
            public string Isdefault { get; set; }
            public string IsVisible { get; set; }
            public string DisplayName { get; set; }
            public string IsTranslated { get; set; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The menu is attached on every request, postbacks included, while the grid data is
            // bound only on the first request.
            HyperContextMenu1.CreateMenu(HyperGrid1, null, EditIcon, DeleteIcon);
            if (!IsPostBack)
            {
                GenerateGrid();
            }
        }

        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        protected void DeleteIcon_Click(object sender, EventArgs e)
        {
            // Rows are deleted one at a time in checked order. Reaching the default language stops
            // the loop, so rows checked before it stay deleted and rows after it are left, and the
            // failure message names the default's culture.
            foreach (int id in HyperGrid1.CheckedRowIntegers)
            {
                LanguageEntity item;
                item = LanguageEntity.GetByLanguageID(id);
                if(item.IsDefault)
                {
                    ResultFailure = string.Format(PageString("Error.CannotDeleteDefaultLanguage"), item.FullCultureName);
                    GenerateGrid();
                    break;
                }
                LanguageEntity.Delete(id);
            }
            GenerateGrid();
        }

        private void GenerateGrid()
        {
            SortedList<string, LanguageGridItem> sortedLanguages = GetSortedLanguages();
            HyperGrid1.Columns = new List<HGDataColumn>
                {
                    new HGUrlColumn("LanguageID", "~/Settings/frmLanguage.aspx?languageid={0}"),
                    new HGCheckBoxColumn("LanguageID"),
                    new HGDataColumn("DisplayName", GlobalStrings.Language){HorizontalAlign = HorizontalAlign.Left},
                    new HGDataColumn("CultureName", GlobalStrings.Locale){HorizontalAlign = HorizontalAlign.Center},
                    new HGDataColumn("IsDefault", GlobalStrings.Default){HorizontalAlign = HorizontalAlign.Center},
                    new HGDataColumn("IsVisible", GlobalStrings.Enabled){HorizontalAlign = HorizontalAlign.Center},
                    new HGDataColumn("IsTranslated", GlobalStrings.Translated){HorizontalAlign = HorizontalAlign.Center}
                };
            // Index 0 is the URL column created first in the list above, so this cast holds only
            // while that column stays first.
            HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.Columns[0];
            List<LanguageGridItem> languages = new List<LanguageGridItem>();

            foreach (var k in sortedLanguages)
            {
                languages.Add(k.Value);
            }
            HyperGrid1.QuickBind(languages);
        }

        private SortedList<string, LanguageGridItem> GetSortedLanguages()
        {
            SortedList<string, LanguageGridItem> sortedLanguages = new SortedList<string, LanguageGridItem>();
            List<LanguageEntity> languages = LanguageEntity.GetAll();
            foreach (var item in languages)
            {
                // Throws if the stored culture name is not a culture known to .NET, which ends the
                // whole grid build.
                var cultureInfo = CultureInfo.GetCultureInfo(item.FullCultureName);
                var displayname = cultureInfo.DisplayName;
                // Rows are keyed by display name, so a later language with the same display name
                // replaces the earlier one and only one row shows. The yes/no fields are stored as
                // localized strings ready for display.
                sortedLanguages[displayname] = new LanguageGridItem
                {
                    CultureName = item.FullCultureName, 
                    DisplayName = displayname, 
                    Isdefault = item.IsDefault ? GlobalStrings.Yes : GlobalStrings.No,
                    IsTranslated = TranslationHelper.TranslationExists(item.FullCultureName) ? GlobalStrings.Yes : GlobalStrings.No,
                    IsVisible = item.IsVisible ? GlobalStrings.Yes : GlobalStrings.No,
                    LanguageId = item.LanguageID, 
                    LanguageName = item.LanguageName
                };
            }
            return sortedLanguages;
        }
    }
}
