<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Admin.SystemBackup" %>
<html>
<head><meta charset="utf-8" /><title>数据备份</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<table>
		<tr><td>备份文件</td><td><asp:TextBox ID="txtFilePath" runat="server" Columns="50" /></td></tr>
		<tr><td></td><td><asp:Button ID="btnBackupDB" runat="server" Text="备份数据库" /> <asp:Button ID="btnRestoreDB" runat="server" Text="还原数据库" /></td></tr>
	</table>
</form>
</body>
</html>
