<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmSignature" CodeBehind="frmSignature.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="window.close()" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="SignatureTabStrip" runat="server">
        <Tabs>
            <telerik:RadTab ID="ComposeTab" Text="@Compose" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="SignatureMultiPage" runat="server">
        <telerik:RadPageView ID="ComposePageView" runat="server">
            <asp:UpdatePanel ID="DropDownUpdatePanel" runat="server">
                <ContentTemplate>
                    <ev:GlobalizedLabel ID="GlobalizedLabel3" runat="server" ResourceIDGlobal="@Brand" />
                    <asp:DropDownList ID="BrandDropDown" runat="server" AutoPostBack="true" />
                    <ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@Department" />
                    <asp:DropDownList ID="DepartmentDropDown" runat="server" AutoPostBack="true" />
                    <ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDGlobal="@Group" />
                    <asp:DropDownList ID="GroupDropDown" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
            <ev:RadEditorEx ID="SignatureEditor" runat="server" OnSetupVariables="SignatureEditor_SetupVariables" />
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
