/*
 * Declares two plain enums, one of custom field levels and one of widget colors.
 */
using EvbeDex.ReportEngine;
using System.Web.UI.WebControls;

namespace BridaNix.MRS.Common.Controls
{
    #region Enums
    public enum GlobalCustomFieldLevel { Brand, Department, Group, User }

    public enum WidgetColorTypes { Green, Blue, Yellow, Gray }
    
    #endregion
}
