<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Step1" %>
<html>
<head><meta charset="utf-8" /><title>安装向导 - 检查环境</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<h2>第一步：检查环境</h2>
	<%= GetCheckInfo() %>
	<asp:Button ID="Next" runat="server" Text="下一步" />
</form>
</body>
</html>
