<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.CustomFields.frmTemplate" CodeBehind="frmTemplate.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveTextImageButton_Click" />
    <ev:ButtonBarIcon ID="btnAddField" runat="server" ResourceIDGlobal="ButtonBar_AddItem" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server" MultiPageID="MP1" SelectedIndex="0">
        <Tabs>
            <telerik:RadTab ID="tabSettings" Text="@Settings" />
            <telerik:RadTab ID="tabFields" Text="#Settings.CustomFields.frmTemplate_FieldDefinitions" />
            <telerik:RadTab ID="tabSearches" Text="#Settings.CustomFields.frmTemplate_SearchDefinitions" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageViewSettings" runat="server">
            <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                <hc:TextSettingEx ID="txtDisplayName" runat="server" LabelResourceID="@DisplayName" RequiresValue="true" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewFields" runat="server">
            <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <hc:HyperGrid ID="HyperGrid1" runat="server" />
                    <asp:LinkButton ID="RefreshHiddenField" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewSearches" runat="server">
            <asp:PlaceHolder ID="SearchDefinitions" runat="server" />
            <div id="NoSearchDefinitionsDiv" runat="server">
                <ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDPage="NoSearchDefinitions" />
            </div>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
<asp:Content ContentPlaceHolderID="NavPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <hc:HyperPager ID="HyperPager1" runat="server" HyperGridControl="HyperGrid1" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="Scripts" runat="server">
    <script type="text/javascript">function DoubleClickBehavior() { <%= EditButtonPostbackScript %>; }</script>
</asp:Content>
