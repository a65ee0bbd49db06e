<%@ Page Language="C#" AutoEventWireup="true" Codebehind="GroupMembers.aspx.cs" Inherits="Bralerio.Web.UI.MF.GroupMembers" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="HeaderControl.ascx" %>
<html>
<head><title>Group Members</title><link rel="stylesheet" href="Styles.css" />
<script type="text/javascript">
// Puts the user IDs of the ticked members into the User ID box.
function ShowUserID() {
  var grid = document.getElementById('grdGroupMembers'), heads = grid.tHead.rows[0].cells, col = -1, ids = [];
  for (var i = 0; i < heads.length; i++) if (heads[i].innerHTML == 'UserID') col = i;
  for (var r = 0; r < grid.tBodies[0].rows.length; r++) {
    var row = grid.tBodies[0].rows[r];
    if (row.getElementsByTagName('input')[0].checked) ids.push(row.cells[col].innerHTML);
  }
  document.getElementById('txtUserID').value = ids.join(', ');
  return false;
}
</script>
</head>
<body>
<form id="frmGroupMembers" runat="server">
  <uc:Header ID="HeaderControl1" runat="server" />
  <table width="100%" class="toolbar"><tr>
    <td><asp:Label ID="lblCustName" runat="server" CssClass="trebeuchet13black" /><br />
      <asp:Label ID="lblNAV" runat="server" CssClass="trebeuchet11black" /> <asp:Label ID="lblLastUpdated" runat="server" /></td>
    <td align="right">
      <asp:DropDownList ID="cmbReports" runat="server" />
      <asp:ImageButton ID="btnGO" runat="server" AlternateText="GO" CausesValidation="false" />
      <asp:ImageButton ID="btnHome" runat="server" AlternateText="Home" CausesValidation="false" />
      <asp:ImageButton ID="btnChanLogi" runat="server" AlternateText="Change Login" CausesValidation="false" />
      <asp:ImageButton ID="btnChanPass" runat="server" AlternateText="Change Password" CausesValidation="false" />
      <img id="imgPDF" runat="server" alt="" />
      <asp:ImageButton ID="btnLogOff" runat="server" AlternateText="Log Off" CausesValidation="false" />
    </td></tr></table>
  <igtbl:UltraWebGrid ID="grdGroupMembers" runat="server" Width="100%" OnInitializeLayout="grdGroupMembers_InitializeLayout" />
  <table id="Table12" runat="server">
    <tr><td>User ID</td><td><asp:TextBox ID="txtUserID" runat="server" Width="300" />
      <asp:Button ID="btnOK" runat="server" Text="OK" OnClientClick="return ShowUserID();" /></td></tr>
    <tr><td>Distributor Code</td><td><asp:TextBox ID="txtDistributorCode" runat="server" /></td></tr>
  </table>
</form>
</body>
</html>
