<%@ WebService Language="C#" Class="BridaNix.MRS.Services.svcLocal" CodeBehind="svcLocal.asmx.cs" %>
