<%@ Page Language="C#" AutoEventWireup="true" Codebehind="ReLogin.aspx.cs" Inherits="Bralerio.Web.UI.MF.ReLogin" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<html>
<head><title>Re-Login</title><link rel="stylesheet" href="Styles.css" /></head>
<body>
<form id="Form1" runat="server">
  <uc:Header ID="HeaderControl1" runat="server" />
  <h3><asp:Label ID="lblAppName" runat="server" /></h3>
  <p><asp:Label ID="Label1" runat="server" /></p>
</form>
</body>
</html>
