<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Default" %>
<html>
<head><meta charset="utf-8" /><title>安装向导</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<h2>安装向导</h2>
	<p>欢迎使用网上商店安装向导。下一步将检查目录权限和数据库脚本，然后创建数据库并写入 web.config。</p>
	<asp:Button ID="Next" runat="server" Text="下一步" />
</form>
</body>
</html>
