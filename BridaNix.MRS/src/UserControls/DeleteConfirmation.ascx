<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.DeleteConfirmation" CodeBehind="DeleteConfirmation.ascx.cs" %>
<div id="DeleteConfirmation" class="DeleteConfirmation" style="display: none">
    <div class="Header"><asp:Literal ID="HeaderText" runat="server" /></div>
    <div id="DeleteConfirmText" class="Text"></div>
    <div id="Button" runat="server" class="ButtonBar">
        <ev:ButtonBarIcon ID="CancelButton" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="document.getElementById('DeleteConfirmation').style.display = 'none'" />
        <ev:ButtonBarIcon ID="SaveButton" runat="server" ResourceIDGlobal="ButtonBar_OK" />
    </div>
</div>
