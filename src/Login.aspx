<%@ Page Language="C#" AutoEventWireup="true" Codebehind="Login.aspx.cs" Inherits="Bralerio.Web.UI.MF.Login" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<html>
<head runat="server"><link rel="stylesheet" href="Styles.css" /></head>
<body>
<form id="Form1" runat="server">
  <uc:Header ID="HeaderControl1" runat="server" />
  <h3><asp:Label ID="lblAppName" runat="server" /></h3>
  <asp:Image ID="img1" runat="server" AlternateText="" />
  <table>
    <tr><td colspan="2"><asp:Label ID="lblError" runat="server" CssClass="error" /></td></tr>
    <tr><td>Login Name</td><td><asp:TextBox ID="txtLoginName" runat="server" />
      <asp:RequiredFieldValidator ID="reqValidator1" runat="server" ControlToValidate="txtLoginName" ErrorMessage="Please enter the login name" CssClass="error" /></td></tr>
    <tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
      <asp:RequiredFieldValidator ID="reqValidator2" runat="server" ControlToValidate="txtPassword" ErrorMessage="Please enter the password" CssClass="error" /></td></tr>
    <tr><td></td><td><asp:ImageButton ID="btnSignIn" runat="server" AlternateText="Sign In" /></td></tr>
    <tr><td></td><td><a href="ForgotPassword.aspx">Forgot password?</a></td></tr>
  </table>
</form>
</body>
</html>
