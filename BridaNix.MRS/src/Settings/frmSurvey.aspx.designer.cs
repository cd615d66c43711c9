namespace BridaNix.MRS.Settings
{
	public partial class frmSurvey
	{
		protected global::System.Web.UI.UpdatePanel ButtonUpdatePanel;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon PreviewIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon AddQuestionIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarEditIcon EditQuestionIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon DeleteQuestionIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
		protected global::Telerik.Web.UI.RadTabStrip MainTabStrip;
		protected global::Telerik.Web.UI.RadTab OptionsTab;
		protected global::Telerik.Web.UI.RadTab QuestionsTab;
		protected global::Telerik.Web.UI.RadMultiPage MainMultiPage;
		protected global::Telerik.Web.UI.RadPageView OptionsPageView;
		protected global::EvbeDex.HyperControls.SettingsContainer OptionsSettingsContainer;
		protected global::EvbeDex.HyperControls.TextSetting NameSetting;
		protected global::EvbeDex.HyperControls.MultiLineTextSettingEx HeaderTextSetting;
		protected global::EvbeDex.HyperControls.MultiLineTextSettingEx ThankYouTextSetting;
		protected global::Telerik.Web.UI.RadPageView QuestionsPageView;
		protected global::System.Web.UI.UpdatePanel QuestionsGridUpdatePanel;
		protected global::System.Web.UI.WebControls.LinkButton RefreshLink;
		protected global::System.Web.UI.WebControls.LinkButton MoveLink;
		protected global::EvbeDex.Web.Controls.HyperContextMenu QuestionGridMenu;
		protected global::EvbeDex.HyperControls.HyperGrid QuestionsGrid;
	}
}
