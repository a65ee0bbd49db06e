<%@ Page Language="C#" AutoEventWireup="true" Codebehind="BenchmarkSnap.aspx.cs" Inherits="Bralerio.Web.UI.MF.BenchmarkSnap" %>
<html>
<head><title>Fund against Benchmark</title><link rel="stylesheet" href="Styles.css" /></head>
<body>
<form id="Form1" runat="server">
  <asp:Label ID="Label14" runat="server" CssClass="trebeuchet11bold" Text="Fund against Benchmark" />
  <asp:Label ID="Label18" runat="server" Text="Benchmark" />
  <asp:DropDownList ID="cmbBenchmark" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBenchmark_SelectedIndexChanged" />
  <asp:Label ID="Label19" runat="server" Text="Returns" />
  <asp:RadioButton ID="rdoAbs" runat="server" Text="Absolute" GroupName="ReturnType" AutoPostBack="true" OnCheckedChanged="rdoAbs_CheckedChanged" />
  <asp:RadioButton ID="rdoCAGR" runat="server" Text="CAGR" GroupName="ReturnType" Checked="true" AutoPostBack="true" OnCheckedChanged="rdoCAGR_CheckedChanged" />
  <igtbl:UltraWebGrid ID="grdBenchmarkReturns" runat="server" Width="100%" />
  <igchart:UltraChart ID="ultraChartBenchmarkReturns" runat="server" Width="100%" />
</form>
</body>
</html>
