<%@ WebService Language="C#" Class="BridaNix.MRS.Services.svcActivation" CodeBehind="svcActivation.asmx.cs" %>
