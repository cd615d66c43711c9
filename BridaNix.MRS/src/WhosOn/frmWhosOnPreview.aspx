<%@ Page Language="C#" Inherits="BridaNix.MRS.WhosOn.frmWhosOnPreview" CodeBehind="frmWhosOnPreview.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPreview.master" %>
<%@ Register TagPrefix="uc" TagName="WhosOnVisitor" Src="~/UserControls/WhosOnControls/WhosOnVisitor.ascx" %>
<%@ Register TagPrefix="uc" TagName="WhosOnPageHistory" Src="~/UserControls/WhosOnControls/WhosOnPageHistory.ascx" %>
<%@ Register TagPrefix="uc" TagName="WhosOnPageSummary" Src="~/UserControls/WhosOnControls/WhosOnPageSummary.ascx" %>
<%@ Register TagPrefix="uc" TagName="WhosOnInvitationHistory" Src="~/UserControls/WhosOnControls/WhosOnInvitationHistory.ascx" %>
<%@ Register TagPrefix="uc" TagName="WhosOnInvitationSummary" Src="~/UserControls/WhosOnControls/WhosOnInvitationSummary.ascx" %>
<%@ Register TagPrefix="uc" TagName="WhosOnCustomVariables" Src="~/UserControls/WhosOnControls/WhosOnCustomVariables.ascx" %>
<%@ Register TagPrefix="uc" TagName="MapControl" Src="~/UserControls/MapControl.ascx" %>
<asp:Content ContentPlaceHolderID="BrPH" runat="server">
    <ev:ButtonBarIcon ID="btnPrint" runat="server" ResourceIDGlobal="ButtonBar_Print" ClientSideScriptOnClick="PrintInNewWindow()" />
    <ev:ButtonBarIcon ID="btnRefresh" runat="server" ResourceIDGlobal="ButtonBar_Refresh" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server">
        <Tabs>
            <telerik:RadTab ID="tabVisitor" runat="server" Text="Visitor" PageViewID="PVVisitor" />
            <telerik:RadTab ID="tabPageHistory" runat="server" Text="Page History" PageViewID="PVPageHistory" />
            <telerik:RadTab ID="tabPageSummary" runat="server" Text="Page Summary" PageViewID="PVPageSummary" />
            <telerik:RadTab ID="tabInvitationHistory" runat="server" Text="Invitation History" PageViewID="PVInvitationHistory" />
            <telerik:RadTab ID="tabInvitationSummary" runat="server" Text="Invitation Summary" PageViewID="PVInvitationSummary" />
            <telerik:RadTab ID="tabCustomVariables" runat="server" Text="Custom Variables" PageViewID="PVCustomVariables" />
            <telerik:RadTab ID="tabMap" runat="server" Text="Map" PageViewID="PVMap" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server">
        <telerik:RadPageView ID="PVVisitor" runat="server">
            <asp:UpdatePanel ID="UpdatePanel5" runat="server">
                <ContentTemplate><uc:WhosOnVisitor ID="pgeVisitor" runat="server" /></ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVPageHistory" runat="server">
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate><uc:WhosOnPageHistory ID="pgePageHistory" runat="server" /></ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVPageSummary" runat="server">
            <asp:UpdatePanel ID="UpdatePanel3" runat="server">
                <ContentTemplate><uc:WhosOnPageSummary ID="pgePageSummary" runat="server" /></ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVInvitationHistory" runat="server">
            <asp:UpdatePanel ID="UpdatePanel4" runat="server">
                <ContentTemplate><uc:WhosOnInvitationHistory ID="pgeInvitationHistory" runat="server" /></ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVInvitationSummary" runat="server">
            <asp:UpdatePanel ID="UpdatePanel6" runat="server">
                <ContentTemplate><uc:WhosOnInvitationSummary ID="pgeInvitationSummary" runat="server" /></ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVCustomVariables" runat="server">
            <asp:UpdatePanel ID="UpdatePanel7" runat="server">
                <ContentTemplate><uc:WhosOnCustomVariables ID="pgeCustomVariables" runat="server" /></ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVMap" runat="server">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <uc:MapControl ID="Map" runat="server" />
                    <asp:LinkButton ID="MapLinkButton" runat="server" Style="display: none" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
