<%@ Page Language="C#" AutoEventWireup="true" Codebehind="PortfolioAssetAllocationReport.aspx.cs" Inherits="Bralerio.Web.UI.MF.PortfolioAssetAllocationReport" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<html>
<head runat="server"><link rel="stylesheet" href="Styles.css" />
<script type="text/javascript">
// GO does nothing when the report list shows this report (4).
function CheckCurrentPage() { return document.getElementById('cmbReports').value != '4'; }
// A click on a grid's row leaves nothing selected.
function DeselectAll(gridId, tabNo) { if (window.getSelection) window.getSelection().removeAllRanges(); }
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
  <h3>Portfolio Asset Allocation</h3>
  <table id="Table2" runat="server" width="100%"><tr><td>
    <igtab:UltraWebTab ID="UltraWebTab1" runat="server" Width="100%">
      <h4>Company wise</h4>
      <asp:RadioButton ID="rdoShowTopCompany" runat="server" GroupName="Company" Text="Show top" Checked="true" AutoPostBack="true" />
      <asp:DropDownList ID="cmbShowTop" runat="server">
        <asp:ListItem Value="0">Select</asp:ListItem>
        <asp:ListItem Value="3">3</asp:ListItem>
        <asp:ListItem Value="5">5</asp:ListItem>
        <asp:ListItem Value="10" Selected="true">10</asp:ListItem>
        <asp:ListItem Value="15">15</asp:ListItem>
        <asp:ListItem Value="20">20</asp:ListItem>
      </asp:DropDownList>
      <asp:RadioButton ID="rdoShowAllTop" runat="server" GroupName="Company" Text="Show all" AutoPostBack="true" />
      <p><asp:Label ID="lblTopCompany" runat="server" /></p>
      <igtbl:UltraWebGrid ID="UltraWebGrid1" runat="server" Width="100%" />
      <igchart:UltraChart ID="UltraChart1" runat="server" />
      <h4>Sector wise</h4>
      <asp:RadioButton ID="rdoShowTopSector" runat="server" GroupName="Sector" Text="Show top" Checked="true" AutoPostBack="true" />
      <asp:DropDownList ID="cmbShowSector" runat="server" AutoPostBack="true">
        <asp:ListItem Value="0">Select</asp:ListItem>
        <asp:ListItem Value="3">3</asp:ListItem>
        <asp:ListItem Value="5">5</asp:ListItem>
        <asp:ListItem Value="10" Selected="true">10</asp:ListItem>
        <asp:ListItem Value="15">15</asp:ListItem>
        <asp:ListItem Value="20">20</asp:ListItem>
      </asp:DropDownList>
      <asp:RadioButton ID="rdoShowAllSector" runat="server" GroupName="Sector" Text="Show all" AutoPostBack="true" />
      <p><asp:Label ID="lblTopSector" runat="server" /></p>
      <igtbl:UltraWebGrid ID="UltraWebGrid2" runat="server" Width="100%" />
      <igchart:UltraChart ID="UltraChart2" runat="server" />
    </igtab:UltraWebTab>
  </td></tr></table>
</form>
</body>
</html>
