<%@ Page Language="C#" AutoEventWireup="false" ValidateRequest="false" Inherits="quasalin.Admin.HelpAdd" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="quasalin" %>
<html>
<head><meta charset="utf-8" /><title>帮助信息</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<h3><asp:Label ID="lbTitle" runat="server" Text="帮助信息添加" /></h3>
	<table>
		<tr><td>帮助类别</td><td><asp:DropDownList ID="ddlCategory" runat="server" /></td></tr>
		<tr><td>标题</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
		<tr><td>内容</td><td><FTB:FreeTextBox ID="ftbContent" runat="server" /></td></tr>
		<tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="保存" /> <asp:Button ID="btnCancel" runat="server" Text="返回" /></td></tr>
	</table>
</form>
</body>
</html>
