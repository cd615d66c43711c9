<%@ Page Language="C#" Inherits="BridaNix.MRS.Alerts.frmAlert" CodeBehind="frmAlert.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <ev:ButtonBarIcon ID="btnSave" runat="server" ResourceIDGlobal="ButtonBar_Save" />
    <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
    <ev:ButtonBarIcon ID="btnAdd" runat="server" ResourceIDGlobal="@AddAction" />
    <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="HyperGrid1" NavigateTarget="doubleclick" />
    <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="HyperGrid1" />
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server" SelectedIndex="0">
        <Tabs>
            <telerik:RadTab ID="Tab1" runat="server" Text="@Options" />
            <telerik:RadTab ID="Tab2" runat="server" Text="@Actions" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server" SelectedIndex="0">
        <telerik:RadPageView ID="OptionsTab" runat="server">
            <asp:UpdatePanel ID="up1" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="SettingsContainer1" runat="server">
                        <hc:TextSetting ID="txtHookName" runat="server" LabelResourceID="@Name" RequiresValue="true" />
                        <hc:DropDownSetting ID="ddlEventGroup" runat="server" LabelResourceID="@EventGroup" />
                        <hc:DropDownSetting ID="ddlEventCategory" runat="server" LabelResourceID="@EventCategory" AutoPostBack="true" />
                        <hc:DropDownSetting ID="ddlEventType" runat="server" LabelResourceID="@EventType" AutoPostBack="true" />
                    </hc:SettingsContainer>
                    <asp:Table ID="OptionsTable" runat="server" />
                    <asp:Table ID="ConditionsTable" runat="server">
                        <asp:TableRow>
                            <asp:TableCell CssClass="Indent Fixed"><ev:GlobalizedCheckbox ID="enabled_timeofday" runat="server" ResourceIDGlobal="@EventCondition_TimeOfDay" /></asp:TableCell>
                            <asp:TableCell CssClass="Setting">
                                <asp:DropDownList ID="conditiontype_timeofday" runat="server" />
                                <telerik:RadTimePicker ID="condition_timeofday" runat="server" />
                                <ev:GlobalizedLabel ID="GlobalizedLabel7" runat="server" ResourceIDGlobal="@and" />
                                <telerik:RadTimePicker ID="condition2_timeofday" runat="server" />
                            </asp:TableCell>
                        </asp:TableRow>
                    </asp:Table>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="ActionsTab" runat="server">
            <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <hc:HyperGrid ID="HyperGrid1" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
