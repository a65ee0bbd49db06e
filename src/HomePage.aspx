<%@ Page Language="C#" AutoEventWireup="true" Codebehind="HomePage.aspx.cs" Inherits="Bralerio.Web.UI.MF.HomePage" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="FooterControl.ascx" %>
<html>
<head><title>Home</title><link rel="stylesheet" href="Styles.css" /></head>
<body>
<form id="Form1" runat="server">
  <uc:Header ID="HeaderControl1" runat="server" />
  <table id="Table5" runat="server" width="100%" class="toolbar"><tr>
    <td><asp:Label ID="lblGrpHeadNm" runat="server" CssClass="trebeuchet13black" /><br />
      <asp:Label ID="lblNAV" runat="server" CssClass="trebeuchet11black" /></td>
    <td align="right">
      <asp:DropDownList ID="cmbReports" runat="server" OnSelectedIndexChanged="cmbReports_SelectedIndexChanged" />
      <asp:ImageButton ID="btnGO" runat="server" AlternateText="GO" CausesValidation="false" />
      <asp:LinkButton ID="lnkChangeLogin" runat="server" Text="Change Login" OnClick="lnkChangeLogin_Click" CausesValidation="false" /> |
      <asp:LinkButton ID="lnlChangePassword" runat="server" Text="Change Password" OnClick="lnlChangePassword_Click" CausesValidation="false" /> |
      <asp:LinkButton ID="lnkLogOff" runat="server" Text="Log Off" OnClick="lnkLogOff_Click" CausesValidation="false" />
    </td></tr></table>
  <igtbl:UltraWebGrid ID="grdPortfolio" runat="server" Width="100%" />
  <uc:Footer ID="FooterControl1" runat="server" />
</form>
</body>
</html>
