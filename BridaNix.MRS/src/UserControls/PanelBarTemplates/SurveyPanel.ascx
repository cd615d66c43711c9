<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.PanelBarTemplates.SurveyPanel" CodeBehind="SurveyPanel.ascx.cs" %>
<telerik:RadTreeView ID="SurveyNav" runat="server" />
