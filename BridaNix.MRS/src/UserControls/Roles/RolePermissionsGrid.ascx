<%@ Control Language="C#" Inherits="BridaNix.MRS.UserControls.Roles.RolePermissionsGrid" CodeBehind="RolePermissionsGrid.ascx.cs" %>
<asp:Repeater ID="FolderPermissionsRepeater" runat="server" />
