<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.CustomFields" CodeBehind="CustomFields.ascx.cs" %>
<asp:UpdatePanel ID="UP1" runat="server">
    <ContentTemplate>
        <div id="LoadingDiv" runat="server" class="NoItems"><ev:GlobalizedLabel runat="server" ResourceIDGlobal="@PleaseWaitForData" /></div>
        <div id="LoadedDiv" runat="server">
            <asp:Label ID="Result" runat="server" />
            <div id="NoResultsDiv" runat="server" class="NoItems"><asp:Label ID="NoCustomFields" runat="server" /></div>
            <asp:Panel ID="SearchPanel" runat="server">
                <hc:SettingsContainer runat="server">
                    <hc:DropDownSetting ID="ddlSearchType" runat="server" LabelResourceID="@Search" AutoPostBack="true" />
                </hc:SettingsContainer>
                <table>
                    <tr id="InputFieldRow1" runat="server"><td><asp:Label ID="InputFieldName1" runat="server" /></td><td><ev:HyperTextBox ID="InputFieldText1" runat="server" /></td></tr>
                    <tr id="InputFieldRow2" runat="server"><td><asp:Label ID="InputFieldName2" runat="server" /></td><td><ev:HyperTextBox ID="InputFieldText2" runat="server" /></td></tr>
                    <tr id="InputFieldRow3" runat="server"><td><asp:Label ID="InputFieldName3" runat="server" /></td><td><ev:HyperTextBox ID="InputFieldText3" runat="server" /></td></tr>
                    <tr><td id="ButtonAreaLabel" runat="server"></td><td><ev:ButtonBarIcon ID="SearchIcon" runat="server" ResourceIDGlobal="ButtonBar_Search" /></td></tr>
                </table>
            </asp:Panel>
            <asp:Table ID="CustomFieldTable" runat="server" />
            <table id="SaveRow" runat="server"><tr><td><ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" /></td></tr></table>
        </div>
        <asp:HiddenField ID="hdnSaveType" runat="server" />
        <asp:HiddenField ID="hdnChatId" runat="server" />
        <asp:HiddenField ID="hdnTicketId" runat="server" />
        <asp:HiddenField ID="hdnSessionId" runat="server" />
        <asp:HiddenField ID="hdnTemplateId" runat="server" />
        <asp:HiddenField ID="hdnLoaded" runat="server" />
        <asp:LinkButton ID="CustomFieldsLinkButton" runat="server" />
    </ContentTemplate>
</asp:UpdatePanel>
