<%@ Page Language="C#" Inherits="BridaNix.MRS.Settings.frmSpoolMessage" CodeBehind="frmSpoolMessage.aspx.cs" %>
