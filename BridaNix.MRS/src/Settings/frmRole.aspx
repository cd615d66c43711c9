<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmRole" CodeBehind="frmRole.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" NavigateURL="frmRoles.aspx" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <telerik:RadTabStrip ID="TabStrip" runat="server" MultiPageID="MP1" SelectedIndex="0">
                <Tabs>
                    <telerik:RadTab ID="tabOptions" Text="#Settings.frmRole_Options" PageViewID="PageViewOptions" />
                    <telerik:RadTab ID="tabKBArticles" Text="#Settings.frmRole_KbArticles" PageViewID="PageViewKbArticles" />
                    <telerik:RadTab ID="tabNewsItems" Text="#Settings.frmRole_NewsArticles" PageViewID="PageViewNewsItems" />
                    <telerik:RadTab ID="tabTickets" Text="#Settings.frmRole_Tickets" PageViewID="PageViewTickets" />
                    <telerik:RadTab ID="tabReports" Text="#Settings.frmRole_Reports" PageViewID="PageViewReports" />
                    <telerik:RadTab ID="tabManagementArea" Text="@ManagementArea" PageViewID="PageViewManagementArea" />
                </Tabs>
            </telerik:RadTabStrip>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageViewOptions" runat="server">
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <table class="SettingsContainer">
                        <hc:TextSetting ID="RoleName" runat="server" LabelResourceID="@RoleName" RequiresValue="true" />
                        <hc:DropDownSetting ID="RoleCategory" runat="server" LabelResourceID="@RoleType" AutoPostBack="true" />
                        <hc:DropDownSetting ID="KbArticlePermissions_Employee" runat="server" LabelResourceID="@KnowledgeBase" />
                        <hc:DropDownSetting ID="NewsItemPermissions_Employee" runat="server" LabelResourceID="@NewsItems" />
                        <hc:DropDownSetting ID="TicketPermissions" runat="server" LabelResourceID="@Tickets" />
                        <hc:DropDownSetting ID="ReportPermissions" runat="server" LabelResourceID="Reports" />
                        <hc:DropDownSetting ID="KbArticlePermissions_User" runat="server" LabelResourceID="@KnowledgeBase" />
                        <hc:DropDownSetting ID="NewsItemPermissions_User" runat="server" LabelResourceID="@NewsItems" />
                        <hc:DropDownSetting ID="ManagePermissions" runat="server" LabelResourceID="@ManagementArea" />
                    </table>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewReports" runat="server">
            <asp:UpdatePanel ID="UpdatePanelReports" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="scReports" runat="server">
                        <hc:CheckBoxListSetting ID="chkReports" runat="server" LabelResourceID="Reports" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewKbArticles" runat="server">
            <asp:UpdatePanel ID="UpdatePanelKb" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="scKbArticlesOptions" runat="server">
                        <hc:CheckBoxSetting ID="ApplyParentKbCategoryPermissions" runat="server" CheckBoxResourceID="ApplyParentPermissions" />
                    </hc:SettingsContainer>
                    <hc:SettingsContainer ID="scLabel" runat="server">
                        <hc:ExtensibleSetting ID="exSetting1" runat="server" LabelResourceID="KbArticles" />
                    </hc:SettingsContainer>
                    <hc:SettingsContainer ID="scKbArticles" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewNewsItems" runat="server">
            <asp:UpdatePanel ID="UpdatePanelNews" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="scNewsItems" runat="server">
                        <hc:CheckBoxListSetting ID="chkNewsItems" runat="server" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewTickets" runat="server">
            <asp:UpdatePanel ID="UpdatePanelTickets" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="scTickets" runat="server">
                        <hc:CheckBoxListSetting ID="chkTickets" runat="server" LabelResourceID="Tickets" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewManagementArea" runat="server">
            <asp:UpdatePanel ID="UpdatePanelManagementArea" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="scManagementArea" runat="server">
                        <hc:CheckBoxListSetting ID="chkManagementArea" runat="server" LabelResourceID="@ManagementArea" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
