<%@ Page Language="C#" Inherits="BridaNix.MRS.Content.frmNewsItemPreview" CodeBehind="frmNewsItemPreview.aspx.cs" MasterPageFile="~/MasterPages/Horizon/InnerPreview.master" %>
<%@ Register TagPrefix="cc" Namespace="BridaNix.MRS.Content.Controls" Assembly="BridaNix.MRS" %>
<%@ Register TagPrefix="uc" TagName="NewsItemTranslationList" Src="~/UserControls/NewsItemTranslationList.ascx" %>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server" SelectedIndex="0">
        <Tabs>
            <telerik:RadTab ID="tabContent" runat="server" Text="@Content" />
            <telerik:RadTab ID="tabStatistics" runat="server" Text="@Statistics" />
            <telerik:RadTab ID="tabTranslationList" runat="server" Text="@Translations" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PVContent" runat="server">
            <asp:Literal ID="Results" runat="server" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVStatistics" runat="server">
            <cc:NewsStatisticsPanel ID="NewsStatisticsPanel1" runat="server" />
        </telerik:RadPageView>
        <telerik:RadPageView ID="PVTranslations" runat="server">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <uc:NewsItemTranslationList ID="TranslationList" runat="server" IsPreview="true" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
