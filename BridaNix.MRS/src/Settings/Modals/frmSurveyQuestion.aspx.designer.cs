namespace BridaNix.MRS.Settings.Modals
{
	public partial class frmSurveyQuestion
	{
		protected EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;

		protected EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;

		protected System.Web.UI.UpdatePanel MainUpdatePanel;

		protected EvbeDex.HyperControls.SettingsContainer Settings2;

		protected EvbeDex.HyperControls.DropDownSetting QuestionTypeDropDown;

		protected System.Web.UI.WebControls.PlaceHolder QuestionEditorPlaceHolder;
	}
}
