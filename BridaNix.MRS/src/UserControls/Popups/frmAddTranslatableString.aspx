<%@ Page Language="C#" Inherits="BridaNix.MRS.UserControls.Popups.frmAddTranslatableString" CodeBehind="frmAddTranslatableString.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPopup.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveIcon_Click" />
    <ev:ButtonBarIcon ID="SaveIconInner" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveIconInner_Click" Visible="false" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" ClientSideScriptOnClick="ClosePopup()" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <ev:ScriptBlock ID="manager" runat="server" />
    <asp:HiddenField ID="TokenID" runat="server" />
    <table>
        <tr><td><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDPage="TokenName" /></td><td><evv:VTextBox ID="TokenName" runat="server" /></td></tr>
        <tr><td><ev:GlobalizedLabel ID="GL1" runat="server" ResourceIDGlobal="@Description" /></td><td><evv:VTextBox ID="TokenDescription" runat="server" /></td></tr>
        <asp:Repeater ID="TranslationRepeater" runat="server" OnItemDataBound="TranslationRepeater_ItemDataBound">
            <ItemTemplate>
                <tr>
                    <td><asp:Label ID="lblLanguage" runat="server" /><asp:HiddenField ID="hidLanguageID" runat="server" /><asp:HiddenField ID="hidTranslatedID" runat="server" /></td>
                    <td><evv:VTextBox ID="txtLanguage" runat="server" /></td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
</asp:Content>
