<%@ Page Language="C#" Inherits="BridaNix.MRS.Main.frmNewTicket" CodeBehind="frmNewTicket.aspx.cs" MasterPageFile="~/MasterPages/Horizon/CustomerEntry.master" %>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <wp:BreadcrumbsPanel ID="BreadcrumbsPanel1" runat="server" />
    <table class="PortalColumns">
        <tr>
            <td class="PortalSide">
                <wp:CustomerLogin ID="CustomerLogin1" runat="server" />
                <wp:LiveChatIndicator ID="LiveChatIndicator1" runat="server" />
            </td>
            <td class="PortalMain">
                <wp:TipTextPanel ID="TipTextPanel1" runat="server" />
                <asp:MultiView ID="MV1" runat="server" ActiveViewIndex="0">
                    <asp:View ID="DepartmentChoiceView" runat="server">
                        <asp:Label ID="DepartmentPageText" runat="server" Visible="false" />
                        <table class="cDataTable">
                            <tr><td><ev:GlobalizedLabel runat="server" ResourceIDGlobal="@Department" /></td><td><asp:DropDownList ID="DepartmentList" runat="server" /></td></tr>
                        </table>
                        <div class="ButtonBar"><ev:SimpleButton ID="DepartmentNextIcon" runat="server" ResourceIDGlobal="ButtonBar_Next" OnClick="DepartmentNextIcon_Click" /></div>
                    </asp:View>
                    <asp:View ID="InformationLookupView" runat="server">
                        <div id="LookupDiv" runat="server">
                            <asp:Panel ID="InformationLookupPanel" runat="server">
                                <h3><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDPage="InformationLookup" /></h3>
                                <p><ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDPage="InformationLookupBlurb" /></p>
                                <table class="cDataTable">
                                    <tr id="SearchTypeRow" runat="server"><td><ev:GlobalizedLabel ID="GlobalizedLabel3" runat="server" ResourceIDPage="SearchType" /></td><td><asp:DropDownList ID="SearchTypeDropDown" runat="server" AutoPostBack="true" /></td></tr>
                                    <tr id="SearchRow1" runat="server"><td><asp:Label ID="SearchLabel1" runat="server" /></td><td><evv:VTextBox ID="SearchBox1" runat="server" /></td></tr>
                                    <tr id="SearchRow2" runat="server"><td><asp:Label ID="SearchLabel2" runat="server" /></td><td><evv:VTextBox ID="SearchBox2" runat="server" /></td></tr>
                                    <tr id="SearchRow3" runat="server"><td><asp:Label ID="SearchLabel3" runat="server" /></td><td><evv:VTextBox ID="SearchBox3" runat="server" /></td></tr>
                                </table>
                            </asp:Panel>
                            <asp:Panel ID="NoInformationLookupPanel" runat="server">
                                <h3><ev:GlobalizedLabel ID="GlobalizedLabel6" runat="server" ResourceIDPage="InformationLookup" /></h3>
                                <p><ev:GlobalizedLabel ID="GlobalizedLabel7" runat="server" ResourceIDPage="CustomFieldPreBlurb" /></p>
                            </asp:Panel>
                            <wp:CustomFieldCollectionControl ID="CustomFieldTablePre" runat="server" />
                        </div>
                        <div class="ButtonBar">
                            <ev:SimpleButton ID="InformationLookupBackIcon" runat="server" ResourceIDGlobal="ButtonBar_Back" OnClick="InformationLookupBackIcon_Click" />
                            <ev:SimpleButton ID="InformationLookupNextIcon" runat="server" ResourceIDGlobal="ButtonBar_Next" OnClick="InformationLookupNextIcon_Click" />
                        </div>
                    </asp:View>
                    <asp:View ID="EnterMessageView" runat="server">
                        <div id="CustomFieldSection" runat="server">
                            <p><ev:GlobalizedLabel ID="GlobalizedLabel4" runat="server" ResourceIDPage="CustomFieldBlurb" /></p>
                            <asp:Label ID="PreTicketMessage1" runat="server" />
                            <wp:CustomFieldCollectionControl ID="CustomFieldTablePost" runat="server" />
                        </div>
                        <table id="FromEmailAddressTable" runat="server" class="cDataTable">
                            <tr><td><evv:VLabel ID="GlobalizedLabel14" runat="server" ResourceIDGlobal="@EmailAddress" IsRequired="true" /></td><td><asp:TextBox ID="EmailAddress" runat="server" /></td></tr>
                        </table>
                        <table class="cDataTable">
                            <tr><td><evv:VLabel ID="GlobalizedLabel9" runat="server" ResourceIDGlobal="@Subject" IsRequired="true" /></td><td><asp:TextBox ID="Subject" runat="server" onchange="SuggestKBArticles()" /></td></tr>
                            <tr><td><evv:VLabel ID="GlobalizedLabel10" runat="server" ResourceIDPage="MessageBody" IsRequired="true" /></td><td><asp:TextBox ID="MessageBody" runat="server" TextMode="MultiLine" Rows="8" onchange="SuggestKBArticles()" /></td></tr>
                        </table>
                        <table id="AttachmentTable" runat="server" class="cDataTable">
                            <tr>
                                <td><ev:GlobalizedLabel ID="AttachmentGlobalizedLabel" runat="server" /></td>
                                <td>
                                    <asp:Panel ID="FileUploadPanel1" runat="server" Visible="false"><asp:FileUpload ID="FileUpload1" runat="server" /></asp:Panel>
                                    <asp:Panel ID="FileUploadPanel2" runat="server" Visible="false"><asp:FileUpload ID="FileUpload2" runat="server" /></asp:Panel>
                                    <asp:Panel ID="FileUploadPanel3" runat="server" Visible="false"><asp:FileUpload ID="FileUpload3" runat="server" /></asp:Panel>
                                    <asp:Panel ID="FileUploadPanel4" runat="server" Visible="false"><asp:FileUpload ID="FileUpload4" runat="server" /></asp:Panel>
                                    <asp:Panel ID="FileUploadPanel5" runat="server" Visible="false"><asp:FileUpload ID="FileUpload5" runat="server" /></asp:Panel>
                                </td>
                            </tr>
                        </table>
                        <table id="CaptchaTable" runat="server" class="cDataTable">
                            <tr><td><ev:GlobalizedLabel ID="GlobalizedLabel12" runat="server" ResourceIDPage="CaptchaLabel" /></td><td><asp:Image ID="imgCaptcha" runat="server" /><br /><asp:TextBox ID="txtCaptcha" runat="server" /></td></tr>
                        </table>
                        <div class="ButtonBar">
                            <ev:SimpleButton ID="SubmitIcon" runat="server" ResourceIDGlobal="@SubmitTicket" OnClick="SubmitIcon_Click" />
                            <ev:SimpleButton ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" OnClick="CancelIcon_Click" />
                        </div>
                        <asp:UpdatePanel ID="UpdatePanel3" runat="server">
                            <ContentTemplate>
                                <wp:KBSearchResults ID="KBSearchResults1" runat="server" />
                                <asp:LinkButton ID="KBSearchLinkButton" runat="server" style="display:none" />
                            </ContentTemplate>
                        </asp:UpdatePanel>
                    </asp:View>
                    <asp:View ID="TicketSubmittedView" runat="server">
                        <h3><ev:GlobalizedLabel ID="GlobalizedLabel13" runat="server" ResourceIDPage="TicketSubmitted" /></h3>
                        <asp:Label ID="PostTicketMessage1" runat="server" />
                        <p><asp:Label ID="TicketSubmittedLabel" runat="server" /></p>
                        <ev:GlobalizedLabel ID="GlobalizedLabel15" runat="server" ResourceIDPage="NewTicketNumber" />
                        <asp:Label ID="TicketNumberLabel" runat="server" />
                    </asp:View>
                </asp:MultiView>
            </td>
        </tr>
    </table>
</asp:Content>
