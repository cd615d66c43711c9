<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmManageLogsRead" CodeBehind="frmManageLogsRead.aspx.cs" %>
