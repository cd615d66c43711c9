<%@ Page Language="C#" Inherits="BridaNix.MRS.Alerts.frmAlertPopup" CodeBehind="PopupAlert.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel4" runat="server">
        <ContentTemplate>
            <telerik:RadTabStrip ID="TabStrip" runat="server" SelectedIndex="0">
                <Tabs>
                    <telerik:RadTab ID="tabUser" runat="server" PageViewID="UsersTab" />
                    <telerik:RadTab ID="tabSystem" runat="server" PageViewID="SystemTab" Visible="false" />
                </Tabs>
            </telerik:RadTabStrip>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <st:FlashSoundControl ID="flashSoundPlayer" runat="server" />
    <ev:HyperContextMenu ID="HyperContextMenuUser" runat="server" />
    <ev:HyperContextMenu ID="HyperContextMenuSystem" runat="server" />
    <asp:Timer ID="tmrRefresh" runat="server" Interval="60000" />
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="UsersTab" runat="server">
            <asp:UpdatePanel ID="UP1" runat="server" UpdateMode="Conditional">
                <ContentTemplate>
                    <hc:HyperGrid ID="HyperGridUser" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <asp:Label ID="lblInfoUser" runat="server" />
                    <asp:LinkButton ID="lnkItemSelectedUser" runat="server" style="display: none" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="SystemTab" runat="server" Visible="false">
            <asp:UpdatePanel ID="Up3" runat="server" UpdateMode="Conditional">
                <ContentTemplate>
                    <hc:HyperGrid ID="HyperGridSystem" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:UpdatePanel ID="UpdatePanel3" runat="server">
                <ContentTemplate>
                    <asp:Label ID="lblInfoSystem" runat="server" />
                    <asp:LinkButton ID="lnkItemSelectedSystem" runat="server" style="display: none" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnDismiss" runat="server" ResourceIDGlobal="@Dismiss" />
    <ev:ButtonBarIcon ID="btnDismissAll" runat="server" ResourceIDGlobal="@DismissAll" />
    <ev:ButtonBarIcon ID="btnSnooze" runat="server" ResourceIDGlobal="@Snooze" />
    <asp:DropDownList ID="ddSnooze" runat="server" />
    <ev:GlobalizedCheckbox ID="chkShowSnooze" runat="server" ResourceIDGlobal="@ShowSnoozed" AutoPostBack="true" />
    <ev:ButtonBarIcon ID="btnClose" runat="server" ResourceIDGlobal="ButtonBar_Close" ClientSideScriptOnClick="ClosePopup();" />
</asp:Content>
