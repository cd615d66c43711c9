<%@ WebService Language="C#" Class="BridaNix.MRS.Services.svcOrganization" CodeBehind="svcOrganization.asmx.cs" %>
