<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Admin.LinkAdd" %>
<html>
<head><meta charset="utf-8" /><title>友情链接</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<h3><asp:Label ID="lbTitle" runat="server" Text="友情链接添加" /></h3>
	<table>
		<tr><td>网站名称</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
		<tr><td>网址</td><td><asp:TextBox ID="txtUrl" runat="server" /></td></tr>
		<tr><td>标志地址</td><td><asp:TextBox ID="txtLogo" runat="server" /></td></tr>
		<tr><td>说明</td><td><asp:TextBox ID="txtremark" runat="server" TextMode="MultiLine" /></td></tr>
		<tr><td>首页显示</td><td><asp:CheckBox ID="cbTop" runat="server" /></td></tr>
		<tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="保存" /> <asp:Button ID="btnCancel" runat="server" Text="返回" /></td></tr>
	</table>
</form>
</body>
</html>
