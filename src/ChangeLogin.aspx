<%@ Page Language="C#" AutoEventWireup="true" Codebehind="ChangeLogin.aspx.cs" Inherits="Bralerio.Web.UI.MF.ChangeLogin" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<html>
<head runat="server"><link rel="stylesheet" href="Styles.css" /></head>
<body>
<form id="Form1" runat="server">
  <uc:Header ID="HeaderControl1" runat="server" />
  <h3><asp:Label ID="lblAppName" runat="server" /></h3>
  <table>
    <tr><td>New Login Name</td><td><asp:TextBox ID="txtLoginName" runat="server" />
      <asp:RequiredFieldValidator ID="LoginNameValidator" runat="server" ControlToValidate="txtLoginName" ErrorMessage="Please enter the new login name" CssClass="error" /></td></tr>
    <tr><td></td><td><asp:ImageButton ID="btnSubmit" runat="server" AlternateText="Submit" />
      <asp:ImageButton ID="btnCancel" runat="server" AlternateText="Cancel" CausesValidation="false" /></td></tr>
  </table>
</form>
</body>
</html>
