using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// The table that holds a form's setting rows: each BaseSetting is one row with its label cell
    /// and its setting cell, and the controls inside read their own posted values back. The short
    /// label layout set here is handed on to every setting row when the table is rendered.
    /// </summary>
    [ToolboxData("<{0}:SettingsContainer runat=server></{0}:SettingsContainer>")]
    public class SettingsContainer : Table
    {
        public SettingsContainer()
        {
            CssClass = "SettingsContainer";
        }

        public bool ShortLabelColumn { get; set; }

        /// <summary>
        /// False hides the label cell of every setting row.
        /// </summary>
        public bool ShowLabelColumn
        {
            get { return (bool)(ViewState["ShowLabelColumn"] ?? true); }
            set { ViewState["ShowLabelColumn"] = value; }
        }

        /// <summary>
        /// Adds space above the table.
        /// </summary>
        public bool MarginTop { get; set; }

        protected override void OnPreRender(EventArgs e)
        {
            foreach (TableRow row in Rows)
            {
                BaseSetting setting = row as BaseSetting;
                if (setting == null)
                    continue;
                if (ShortLabelColumn)
                    setting.ShortLabelColumn = true;
                if (!ShowLabelColumn)
                    setting.ShowLabelColumn = false;
            }
            base.OnPreRender(e);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            string css = CssClass;
            if (MarginTop)
                CssClass = css + " MarginTop";
            base.AddAttributesToRender(writer);
            CssClass = css;
        }
    }
}
