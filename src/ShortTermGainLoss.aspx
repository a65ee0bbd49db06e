<%@ Page Language="C#" AutoEventWireup="true" Codebehind="ShortTermGainLoss.aspx.cs" Inherits="Bralerio.Web.UI.MF.ShortTermGainLoss" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<html>
<head runat="server"><link rel="stylesheet" href="Styles.css" />
<script type="text/javascript">
// GO does nothing when the report list shows this report (8).
function CheckCurrentPage() { return document.getElementById('cmbReports').value != '8'; }
</script>
</head>
<body>
<form id="PortfolioSummary" runat="server">
  <uc:Header ID="HeaderControl1" runat="server" />
  <table width="100%" class="toolbar"><tr>
    <td><asp:Label ID="lblCustName" runat="server" CssClass="trebeuchet13black" /><br />
      <asp:Label ID="lblNAV" runat="server" CssClass="trebeuchet11black" /> <asp:Label ID="lblLastUpdated" runat="server" /></td>
    <td align="right">
      <asp:DropDownList ID="cmbReports" runat="server" />
      <asp:ImageButton ID="btnGO" runat="server" AlternateText="GO" CausesValidation="false" />
      <asp:CheckBox ID="chkDefaultPage" runat="server" Text="Make this my default page" AutoPostBack="true" OnCheckedChanged="chkDefaultPage_CheckedChanged" />
      <asp:ImageButton ID="btnHome" runat="server" AlternateText="Home" CausesValidation="false" />
      <asp:ImageButton ID="btnChanLogi" runat="server" AlternateText="Change Login" CausesValidation="false" />
      <asp:ImageButton ID="btnChanPass" runat="server" AlternateText="Change Password" CausesValidation="false" />
      <asp:ImageButton ID="btnPDF" runat="server" AlternateText="PDF" CausesValidation="false" /><img id="imgPDF" runat="server" alt="" />
      <asp:ImageButton ID="btnLogOff" runat="server" AlternateText="Log Off" CausesValidation="false" />
      <asp:Button ID="btntech" runat="server" Text="Tech" OnClick="btntech_Click" CausesValidation="false" />
    </td></tr></table>
  <h3>Long/Short Term Gain/Loss</h3>
  <table id="Table12" runat="server"><tr>
    <td>Financial Year</td>
    <td><asp:DropDownList ID="filterYear1" runat="server" /></td>
    <td><asp:ImageButton ID="btnGoData" runat="server" AlternateText="Go" /></td>
    <td><asp:Label ID="lblError" runat="server" CssClass="error" /></td>
  </tr></table>
  <table id="Table2" runat="server" width="100%"><tr><td>
    <igtbl:UltraWebGrid ID="UgShortTermGainData" runat="server" Width="100%" />
  </td></tr></table>
  <%-- The bank account and address pages these links opened are not part of this site. --%>
  <table id="Table11" runat="server"><tr><td>
    <asp:LinkButton ID="Banklink" runat="server" Text="Bank Details" Visible="false" />
    <asp:LinkButton ID="Addresslink" runat="server" Text="Address" Visible="false" />
  </td></tr></table>
</form>
</body>
</html>
