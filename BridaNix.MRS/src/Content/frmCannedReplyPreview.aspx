<%@ Page Language="C#" Inherits="BridaNix.MRS.Content.frmCannedReplyPreview" CodeBehind="frmCannedReplyPreview.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPreview.master" %>
<%@ Register TagPrefix="cc" Namespace="BridaNix.MRS.Content.Controls" Assembly="BridaNix.MRS" %>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server" SelectedIndex="0">
        <Tabs>
            <telerik:RadTab ID="tabContent" runat="server" Text="@Content" />
            <telerik:RadTab ID="tabStatistics" runat="server" Text="@Statistics" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PVContent" runat="server">
            <asp:Literal ID="Results" runat="server" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVStatistics" runat="server">
            <cc:CannedReplyStatisticsPanel ID="CannedReplyStatisticsPanel1" runat="server" />
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
