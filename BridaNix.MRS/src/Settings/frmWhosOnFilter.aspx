<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmWhosOnFilter" CodeBehind="frmWhosOnFilter.aspx.cs" MasterPageFile="~/MasterPages/Horizon/Inner.master" %>
<asp:Content ContentPlaceHolderID="BPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="btnSave" runat="server" ResourceIDGlobal="ButtonBar_Save" />
            <div id="GridButtons">
                <ev:ButtonBarIcon ID="btnAdd" runat="server" ResourceIDGlobal="@AddCondition" />
                <ev:ButtonBarEditIcon ID="btnEdit" runat="server" HyperGridControl="HyperGrid1" />
                <ev:ButtonBarDeleteIcon ID="btnDelete" runat="server" HyperGridControl="HyperGrid1" />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="BrPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <ev:ButtonBarIcon ID="btnCancel" runat="server" ResourceIDGlobal="ButtonBar_Cancel" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="TPH" runat="server">
    <telerik:RadTabStrip ID="TabStrip" runat="server">
        <Tabs>
            <telerik:RadTab ID="tabFilter" Text="@Filter" />
            <telerik:RadTab ID="tabConditions" Text="@Conditions" />
        </Tabs>
    </telerik:RadTabStrip>
</asp:Content>
<asp:Content ContentPlaceHolderID="SPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel5" runat="server">
        <ContentTemplate>
            <ev:GlobalizedLabel ID="lblSearch" runat="server" ResourceIDGlobal="@Search" />
            <ev:HyperTextBox ID="txtSearchString" runat="server" />
            <asp:DropDownList ID="ddSearchType" runat="server" />
            <ev:ButtonBarIcon ID="btnGo" runat="server" ResourceIDGlobal="ButtonBar_Search" />
            <ev:ButtonBarIcon ID="btnClear" runat="server" ResourceIDGlobal="ButtonBar_Clear" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="MPH" runat="server">
    <telerik:RadMultiPage ID="MP1" runat="server">
        <telerik:RadPageView ID="PageViewFilter" runat="server">
            <asp:UpdatePanel ID="UpdatePanel3" runat="server">
                <ContentTemplate>
                    <hc:SettingsContainer ID="FilterContainer" runat="server">
                        <hc:TextSetting ID="txtFilterName" runat="server" LabelResourceID="@FilterName" />
                        <hc:DropDownSetting ID="ddlBrand" runat="server" LabelResourceID="@Brand" />
                        <hc:CheckBoxSetting ID="chkFilterEnabled" runat="server" CheckBoxResourceID="@FilterEnabled" />
                    </hc:SettingsContainer>
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
        <telerik:RadPageView ID="PageViewConditions" runat="server">
            <ev:HyperContextMenu ID="HyperContextMenu1" runat="server" />
            <asp:UpdatePanel ID="UpdatePanel4" runat="server">
                <ContentTemplate>
                    <hc:HyperGrid ID="HyperGrid1" runat="server" />
                    <asp:LinkButton ID="RefreshHiddenField" runat="server" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </telerik:RadPageView>
    </telerik:RadMultiPage>
</asp:Content>
<asp:Content ContentPlaceHolderID="NavPH" runat="server">
    <asp:UpdatePanel ID="UpdatePanel6" runat="server">
        <ContentTemplate>
            <hc:HyperPager ID="HyperPager1" runat="server" HyperGridControl="HyperGrid1" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
<asp:Content ContentPlaceHolderID="Scripts" runat="server">
    <script type="text/javascript">function DoubleClickBehavior() { <%= EditButtonPostbackScript %>; }</script>
</asp:Content>
