<%@ WebService Language="C#" Class="BridaNix.MRS.Services.svcCleaner" CodeBehind="svcCleaner.asmx.cs" %>
