<%@ Page Language="C#" Inherits="BridaNix.MRS.Tickets.frmTicketSearch" CodeBehind="frmTicketSearch.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="SearchIcon" runat="server" ResourceIDGlobal="ButtonBar_Search" OnClick="SearchIcon_Click" />
    <ev:ButtonBarIcon ID="ClearSearchIcon" runat="server" ResourceIDGlobal="ButtonBar_Clear" OnClick="ClearSearchIcon_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server">
        <Tabs>
            <telerik:RadTab ID="tabOptions" runat="server" Text="Options" PageViewID="PageViewOptions" Selected="true" />
            <telerik:RadTab ID="tabCustomFields" runat="server" Text="Custom Fields" PageViewID="PageViewCustomFields" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="PageViewOptions" runat="server">
            <hc:SettingsContainer ID="SettingsContainerOptions" runat="server">
                <hc:TextSetting ID="txtTicketNumber" runat="server" LabelResourceID="@TicketNumber" />
                <hc:TextSetting ID="txtSearchString" runat="server" LabelResourceID="@Search" />
                <hc:TextSetting ID="txtEmailAddress" runat="server" LabelResourceID="@Email" />
                <ev:DateTimeRangeSetting ID="DateRange" runat="server" LabelResourceID="@DateRange" />
                <hc:DropDownSetting ID="ddlDepartmentOrGroup" runat="server" LabelResourceID="@Group" />
                <hc:DropDownSetting ID="ddlAgent" runat="server" LabelResourceID="@Agent" />
                <hc:DropDownSetting ID="ddlStatus" runat="server" LabelResourceID="@Status" />
                <hc:DropDownSetting ID="ddlPriority" runat="server" LabelResourceID="@Priority" />
                <hc:DropDownSetting ID="ddlSortResults" runat="server" LabelResourceID="Tickets.frmTicketSearch_SortResults" />
                <hc:DropDownSetting ID="ddlMaxResults" runat="server" LabelResourceID="@MaxResults" />
            </hc:SettingsContainer>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewCustomFields" runat="server">
            <hc:SettingsContainer ID="SettingsContainerCF" runat="server" />
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
