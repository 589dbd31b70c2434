<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Admin.FlashAD" %>
<html>
<head><meta charset="utf-8" /><title>Flash 广告</title></head>
<body>
<form id="Form1" method="post" enctype="multipart/form-data" runat="server">
	<table>
		<tr><td>图片</td><td><input id="File2" type="file" runat="server" /></td></tr>
		<tr><td>链接</td><td><asp:TextBox ID="txtLink" runat="server" Columns="60" /></td></tr>
		<tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="添加" /> <asp:Button ID="btnCancel" runat="server" Text="取消" /></td></tr>
	</table>
	<a href="FlashADManager.aspx">Flash 广告列表</a>
</form>
</body>
</html>
