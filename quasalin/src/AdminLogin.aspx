<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.AdminLogin" %>
<html>
<head><meta charset="utf-8" /><title>管理员登录</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<table>
		<tr><td>用户名</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
		<tr><td>密码</td><td><asp:TextBox ID="txtPass" runat="server" TextMode="Password" /></td></tr>
		<tr style="display:<%= NeedCode %>"><td>验证码</td><td><asp:TextBox ID="logincode" runat="server" /> <img src="LoginCode.aspx" alt="" /></td></tr>
		<tr><td></td><td><asp:DropDownList ID="ddlKeepLogin" runat="server">
			<asp:ListItem Value="0" />
			<asp:ListItem Value="1" />
			<asp:ListItem Value="7" />
			<asp:ListItem Value="30" />
			<asp:ListItem Value="365" />
		</asp:DropDownList></td></tr>
		<tr><td></td><td><asp:Button ID="btnLogin" runat="server" /></td></tr>
	</table>
</form>
</body>
</html>
