<%@ Page Language="C#" Inherits="BridaNix.MRS.Chat.frmClientPreChat" CodeBehind="frmClientPreChat.aspx.cs" MasterPageFile="~/MasterPages/Horizon/LocalChat.Popup.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:TipTextPanel ID="TipTextPanel1" runat="server" />
    <asp:MultiView ID="MV1" runat="server" ActiveViewIndex="0">
        <asp:View ID="DepartmentView" runat="server">
            <h2><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@LiveChat" /></h2>
            <p><asp:Label ID="lblDepartmentSelectionText" runat="server" Visible="false" /></p>
            <ev:GlobalizedLabel ID="GlobalizedLabel10" runat="server" ResourceIDGlobal="@Department" />
            <asp:DropDownList ID="DepartmentList" runat="server" AutoPostBack="true" />
            <ev:SimpleButton ID="DepartmentNextIcon" runat="server" ResourceIDGlobal="ButtonBar_Next" OnClick="DepartmentNextIcon_Click" />
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <asp:Timer ID="Timer1" runat="server" Interval="20000" />
                    <p><asp:Label ID="lblWaitMessage" runat="server" /></p>
                    <p><asp:Label ID="lblChatOverview" runat="server" /></p>
                </ContentTemplate>
            </asp:UpdatePanel>
        </asp:View>
        <asp:View ID="SearchView" runat="server">
            <div id="LookupDiv" runat="server">
                <h2><ev:GlobalizedLabel ID="GlobalizedLabel3" runat="server" ResourceIDPage="InformationLookup" /></h2>
                <p><ev:GlobalizedLabel ID="GlobalizedLabel4" runat="server" ResourceIDPage="SearchBlurb" /></p>
                <table>
                    <tr id="SearchTypeRow" runat="server">
                        <td><ev:GlobalizedLabel ID="GlobalizedLabel5" runat="server" ResourceIDPage="SearchType" /></td>
                        <td><asp:DropDownList ID="SearchTypeDropDown" runat="server" AutoPostBack="true" /></td>
                    </tr>
                    <tr id="SearchRow1" runat="server"><td><asp:Label ID="SearchLabel1" runat="server" /></td><td><evv:VTextBox ID="SearchBox1" runat="server" /></td></tr>
                    <tr id="SearchRow2" runat="server"><td><asp:Label ID="SearchLabel2" runat="server" /></td><td><evv:VTextBox ID="SearchBox2" runat="server" /></td></tr>
                    <tr id="SearchRow3" runat="server"><td><asp:Label ID="SearchLabel3" runat="server" /></td><td><evv:VTextBox ID="SearchBox3" runat="server" /></td></tr>
                </table>
            </div>
            <wp:CustomFieldCollectionControl ID="CustomFieldTablePre" runat="server" />
            <ev:SimpleButton ID="SearchBackButton" runat="server" ResourceIDGlobal="ButtonBar_Back" />
            <ev:SimpleButton ID="SearchNextButton" runat="server" ResourceIDGlobal="ButtonBar_Next" />
        </asp:View>
        <asp:View ID="QuestionView" runat="server">
            <h2><ev:GlobalizedLabel ID="GlobalizedLabel6" runat="server" ResourceIDPage="CustomFieldHeader" /></h2>
            <p><asp:Label ID="PreChatMessage1" runat="server" /></p>
            <p><ev:GlobalizedLabel ID="CustomFieldBlurb" runat="server" ResourceIDPage="CustomFieldBlurb" /></p>
            <wp:CustomFieldCollectionControl ID="CustomFieldTablePost" runat="server" />
            <table>
                <tr id="AutoTranslateRow" runat="server">
                    <td><evv:VLabel ID="VLabel1" runat="server" ResourceIDPage="GoogleTranslate" /></td>
                    <td><asp:DropDownList ID="GoogleTranslateLanguage" runat="server" /></td>
                </tr>
                <tr>
                    <td><evv:VLabel ID="GlobalizedLabel8" runat="server" ResourceIDPage="Question" IsRequired="true" /></td>
                    <td><asp:TextBox ID="txtQuestion" runat="server" TextMode="MultiLine" Rows="4" /></td>
                </tr>
            </table>
            <ev:SimpleButton ID="QuestionBackIcon" runat="server" ResourceIDGlobal="ButtonBar_Back" OnClick="QuestionBackIcon_Click" />
            <ev:SimpleButton ID="QuestionNextIcon" runat="server" ResourceIDGlobal="ButtonBar_Next" OnClick="QuestionNextIcon_Click" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
