<%@ Page Language="C#" AutoEventWireup="true" Codebehind="ForgotPassword.aspx.cs" Inherits="Bralerio.Web.UI.MF.ForgotPassword" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<html>
<head runat="server"><link rel="stylesheet" href="Styles.css" /></head>
<body>
<form id="Form1" runat="server">
  <uc:Header ID="HeaderControl1" runat="server" />
  <h3><asp:Label ID="lblAppName" runat="server" /></h3>
  <p><asp:Label ID="Label1" runat="server" Text="Enter your login name; your password will be mailed to you." /></p>
  <table>
    <tr><td colspan="2"><asp:Label ID="lblError" runat="server" CssClass="error" /></td></tr>
    <tr><td>Login Name</td><td><asp:TextBox ID="txtLogin" runat="server" />
      <asp:RequiredFieldValidator ID="loginValidator" runat="server" ControlToValidate="txtLogin" ErrorMessage="Please enter the login name" CssClass="error" /></td></tr>
    <tr><td></td><td><asp:ImageButton ID="btnSubmit" runat="server" AlternateText="Submit" />
      <asp:ImageButton ID="btnCancel" runat="server" AlternateText="Cancel" CausesValidation="false" /></td></tr>
  </table>
</form>
</body>
</html>
