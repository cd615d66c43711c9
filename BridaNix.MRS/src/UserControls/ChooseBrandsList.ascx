<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.ChooseBrandsList" CodeBehind="ChooseBrandsList.ascx.cs" %>
<hc:SettingsContainer ID="BrandsListSettings" runat="server">
    <hc:CheckBoxSetting ID="chkAllBrands" runat="server" LabelResourceID="@Brands" CheckBoxResourceID="@AllBrands" />
    <hc:CheckBoxListSetting ID="chklistBrands" runat="server" />
</hc:SettingsContainer>
