namespace BridaNix.MRS.Common.Controls
{
    public partial class ChooseBrandsList
    {
        protected global::EvbeDex.HyperControls.SettingsContainer BrandsListSettings;

        protected global::EvbeDex.HyperControls.CheckBoxSetting chkAllBrands;

        protected global::EvbeDex.HyperControls.CheckBoxListSetting chklistBrands;
    }
}
