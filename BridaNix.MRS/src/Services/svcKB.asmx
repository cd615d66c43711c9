<%@ WebService Language="C#" Class="BridaNix.MRS.Services.svcKB" CodeBehind="svcKB.cs" %>
