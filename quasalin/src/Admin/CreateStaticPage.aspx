<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Admin.CreateStaticPage" %>
<html>
<head><meta charset="utf-8" /><title>生成静态页</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<asp:Label ID="lblMessage" runat="server" ForeColor="Red" Visible="false" />
	<table>
		<tr><td>首页及栏目页</td><td><asp:Button ID="btnCreateHomes" runat="server" Text="生成" /></td></tr>
		<tr><td>商品详细页：从第 <asp:TextBox ID="txt_1" runat="server" Columns="5" /> 件到第 <asp:TextBox ID="txt_2" runat="server" Columns="5" /> 件（共 <asp:Label ID="lbltotal" runat="server" /> 件）</td><td><asp:Button ID="btnCreateProductDetails" runat="server" Text="生成" /></td></tr>
		<tr><td>新闻详细页</td><td><asp:Button ID="btnCreateNewsDetails" runat="server" Text="生成" /></td></tr>
		<tr><td>帮助页</td><td><asp:Button ID="btnCreateHelpDetails" runat="server" Text="生成" /></td></tr>
		<tr><td>商品类别页</td><td><asp:Button ID="btnCreateCategory" runat="server" Text="生成" /></td></tr>
		<tr><td>新闻类别页</td><td><asp:Button ID="btnCreateNews" runat="server" Text="生成" /></td></tr>
		<tr><td>公告详细页</td><td><asp:Button ID="btnBulletinDetails" runat="server" Text="生成" /></td></tr>
		<tr><td>整站</td><td><asp:Button ID="btnCreateAll" runat="server" Text="生成" /></td></tr>
	</table>
</form>
</body>
</html>
