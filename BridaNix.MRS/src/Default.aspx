<%@ Page Language="C#" Inherits="BridaNix.MRS.DefaultPage" CodeBehind="DefaultPage.aspx.cs" %>
