namespace BridaNix.MRS.UserControls
{
    public partial class ChooseBrandsList
    {
        protected global::EvbeDex.HyperControls.SettingsContainer BrandsListSettings;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkAllBrands;
        protected global::EvbeDex.HyperControls.CheckBoxListSetting chklistBrands;
    }
}
