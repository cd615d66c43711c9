<%@ Page Language="C#" Inherits="BridaNix.MRS.WhosOn.frmWhosOn" CodeBehind="frmWhosOn.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerSplit.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <telerik:RadMenu ID="ActionsMenu" runat="server">
                <Items>
                    <telerik:RadMenuItem ID="InviteMenu" runat="server" Text="Chat">
                        <Items>
                            <telerik:RadMenuItem ID="RadMenuItem2" runat="server" Text="Invite" Value="*SENDINVITE" />
                            <telerik:RadMenuItem ID="RadMenuItem1" runat="server" Text="Force Chat" Value="*FORCECHAT" />
                        </Items>
                    </telerik:RadMenuItem>
                </Items>
            </telerik:RadMenu>
            <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="HyperGrid1" />
            <ev:ButtonBarDeleteIcon ID="btnPurge" runat="server" ResourceIDGlobal="ButtonBar_Purge" HyperGridControl="HyperGrid1" />
            <ev:ButtonBarIcon ID="btnRestore" runat="server" ResourceIDGlobal="@Restore" />
            <ev:ButtonBarIcon ID="btnGridSetup" runat="server" ResourceIDGlobal="@Columns" ClientSideScriptOnClick="ShowGenericRadWindow('../UserControls/Popups/frmGridSetup.aspx?type=whoson', 320, 410, function () { $('[id$=RefreshIcon] a').click(); })" />
            <ev:ButtonBarIcon ID="SearchIcon" runat="server" ResourceIDGlobal="ButtonBar_Search" ClientSideScriptOnClick="$('.SearchRow').toggle()" />
            <ev:ButtonBarIcon ID="RefreshIcon" runat="server" ResourceIDGlobal="ButtonBar_Refresh" OnClick="RefreshImageButton_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="SPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel5" runat="server">
        <ContentTemplate>
            <ev:GlobalizedLabel ID="lblSearch" runat="server" ResourceIDGlobal="@Search" />
            <ev:HyperTextBox ID="txtSearchString" runat="server" />
            <asp:DropDownList ID="drpColumns" runat="server" />
            <asp:DropDownList ID="drpTimeFrame" runat="server" />
            <ev:ButtonBarIcon ID="btnGo" runat="server" ResourceIDGlobal="ButtonBar_Search" OnClick="btnGo_Click" />
            <ev:ButtonBarIcon ID="btnClear" runat="server" ResourceIDGlobal="ButtonBar_Clear" OnClick="btnClear_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:StyledUpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <hc:SuperHyperGrid ID="HyperGrid1" runat="server" />
            <asp:LinkButton ID="lnkRefresh" runat="server" Style="display: none" />
        </ContentTemplate>
    </ev:StyledUpdatePanel>
    <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
    <hc:SessionKeyField ID="SessionKey" runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="CntPH" runat="server">
    <asp:Label ID="MessageCounterLabel" runat="server" />
</asp:Content>
