<%@ Page Language="C#" AutoEventWireup="true" Codebehind="ErrorPage.aspx.cs" Inherits="Bralerio.Web.UI.MF.ErrorPage" %>
<html>
<head><title>Error</title><link rel="stylesheet" href="Styles.css" /></head>
<body>
<form id="Form1" runat="server">
  <h3>Sorry, an error has occurred.</h3>
  <p>The error has been logged. Please <a href="Login.aspx">sign in</a> again or try later.</p>
</form>
</body>
</html>
