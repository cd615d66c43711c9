<%@ WebService Language="C#" Class="BridaNix.MRS.Services.svcProductInfo" CodeBehind="svcProductInfo.asmx.cs" %>
