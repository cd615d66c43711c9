<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmChatChannelSettings" CodeBehind="frmChatChannelSettings.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnSave" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="btnAddPermission" runat="server" ResourceIDGlobal="@AddPermission" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="HyperGrid1" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server">
        <Tabs>
            <telerik:RadTab ID="tabDetails" Text="@Details" />
            <telerik:RadTab ID="tabPermissions" Text="@Permissions" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <telerik:RadMultiPage ID="MP1" runat="server">
                <telerik:RadPageView ID="PageViewDetails" runat="server">
                    <hc:SettingsContainer ID="DetailsContainer" runat="server">
                        <hc:TextSetting ID="txtChatChannel" runat="server" LabelResourceID="@ChannelName" />
                        <hc:CheckBoxSetting ID="chkIsEnabled" runat="server" CheckBoxResourceID="@Enabled" />
                    </hc:SettingsContainer>
                </telerik:RadPageView>
                <telerik:RadPageView ID="PageViewPermissions" runat="server">
                    <hc:HyperGrid ID="HyperGrid1" runat="server" />
                    <asp:LinkButton ID="RefreshHiddenField" runat="server" />
                </telerik:RadPageView>
            </telerik:RadMultiPage>
        </ContentTemplate>
    </asp:UpdatePanel>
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
