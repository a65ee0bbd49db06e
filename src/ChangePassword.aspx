<%@ Page Language="C#" AutoEventWireup="true" Codebehind="ChangePassword.aspx.cs" Inherits="Bralerio.Web.UI.MF.ChangePassword" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<html>
<head runat="server"><link rel="stylesheet" href="Styles.css" /></head>
<body>
<form id="Form1" runat="server">
  <uc:Header ID="HeaderControl1" runat="server" />
  <h3><asp:Label ID="lblAppName" runat="server" /></h3>
  <table>
    <tr><td colspan="2"><asp:Label ID="lblError" runat="server" CssClass="error" /></td></tr>
    <tr><td>Old Password</td><td><asp:TextBox ID="txtOldPwd" runat="server" TextMode="Password" />
      <asp:RequiredFieldValidator ID="OldPwdValidator" runat="server" ControlToValidate="txtOldPwd" ErrorMessage="Please enter the old password" CssClass="error" /></td></tr>
    <tr><td>New Password</td><td><asp:TextBox ID="txtNewPwd" runat="server" TextMode="Password" />
      <asp:RequiredFieldValidator ID="NewPwdValidator" runat="server" ControlToValidate="txtNewPwd" ErrorMessage="Please enter the new password" CssClass="error" />
      <asp:CompareValidator ID="CompareOldNewPwd" runat="server" ControlToValidate="txtNewPwd" ControlToCompare="txtOldPwd" Operator="NotEqual" ErrorMessage="The new password must differ from the old one" CssClass="error" /></td></tr>
    <tr><td>Confirm Password</td><td><asp:TextBox ID="txtCfmPwd" runat="server" TextMode="Password" />
      <asp:RequiredFieldValidator ID="CfmPwdValidator" runat="server" ControlToValidate="txtCfmPwd" ErrorMessage="Please confirm the new password" CssClass="error" />
      <asp:CompareValidator ID="CompareNewCfmPwd" runat="server" ControlToValidate="txtCfmPwd" ControlToCompare="txtNewPwd" ErrorMessage="The new and confirm passwords do not match" CssClass="error" /></td></tr>
    <tr><td></td><td><asp:ImageButton ID="btnSubmit" runat="server" AlternateText="Submit" />
      <asp:ImageButton ID="btnCancel" runat="server" AlternateText="Cancel" CausesValidation="false" /></td></tr>
  </table>
</form>
</body>
</html>
