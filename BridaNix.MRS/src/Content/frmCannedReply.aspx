<%@ Page Language="C#" Inherits="BridaNix.MRS.Content.frmCannedReply" CodeBehind="frmCannedReply.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<%@ Register TagPrefix="cc" Namespace="BridaNix.MRS.Content.Controls" Assembly="BridaNix.MRS" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SaveIcon" runat="server" ResourceIDGlobal="ButtonBar_Save" OnClick="SaveButton_Click" />
    <ev:ButtonBarIcon ID="DeleteIcon" runat="server" ResourceIDGlobal="ButtonBar_Delete" />
    <ev:ButtonBarIcon ID="MarkReviewedIcon" runat="server" ResourceIDGlobal="ButtonBar_MarkReviewed" />
    <ev:ButtonBarIcon ID="CancelIcon" runat="server" ResourceIDGlobal="ButtonBar_Cancel" OnClick="CancelButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server" SelectedIndex="0">
        <Tabs>
            <telerik:RadTab ID="tabCompose" runat="server" Text="@Compose" />
            <telerik:RadTab ID="tabOptions" runat="server" Text="@Options" />
            <telerik:RadTab ID="tabStats" runat="server" Text="@Statistics" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadWindowManager ID="RadWindowManager1" runat="server">
        <Windows>
            <telerik:RadWindow ID="GenericWindow" runat="server" />
        </Windows>
    </telerik:RadWindowManager>
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageViewCompose" runat="server">
            <div><ev:GlobalizedLabel ID="GlobalizedLabel2" runat="server" ResourceIDGlobal="@Subject" /> <evv:VTextBox ID="txtResponseName" runat="server" /></div>
            <div><ev:GlobalizedLabel ID="GlobalizedLabel1" runat="server" ResourceIDGlobal="@Folder" /> <asp:DropDownList ID="lstCategory" runat="server" /></div>
            <div><ev:GlobalizedLabel ID="GlobalizedLabel3" runat="server" ResourceIDPage="AssignTo" /> <asp:DropDownList ID="lstAssignTo" runat="server" /></div>
            <div><ev:GlobalizedLabel ID="GlobalizedLabel4" runat="server" ResourceIDGlobal="@Language" /> <asp:DropDownList ID="lstLanguage" runat="server" /></div>
            <asp:TextBox ID="txtResponseBodyPlain" runat="server" TextMode="MultiLine" />
            <telerik:RadEditor ID="RadText" runat="server" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewOptions" runat="server">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer runat="server">
                        <hc:DropDownSetting ID="ddlCannedReplyType" runat="server" LabelResourceID="CannedReplyType" />
                        <hc:CheckBoxSetting ID="chkDraft" runat="server" CheckBoxResourceID="@MarkAsDraft" />
                        <hc:CheckBoxSetting ID="chkNeedsReview" runat="server" CheckBoxResourceID="@MarkAsNeedsReview" />
                        <hc:CheckBoxSetting ID="chkStale" runat="server" CheckBoxResourceID="Stale" Enabled="false" />
                        <hc:TextSetting ID="txtNeedsAttentionNote" runat="server" LabelResourceID="@ToClearNeedsAttentionFlag" ReadOnly="true" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewStats" runat="server">
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <cc:CannedReplyStatisticsPanel ID="CannedReplyStatisticsPanel1" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
