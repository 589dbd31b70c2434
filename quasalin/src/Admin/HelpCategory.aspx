<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Admin.HelpCategory" %>
<html>
<head><meta charset="utf-8" /><title>帮助分类</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<p><a href="HelpCategoryAdd.aspx">添加类别</a></p>
	<asp:DataGrid ID="dgCategoryList" runat="server" AutoGenerateColumns="false" DataKeyField="ArticleCategoryID">
		<Columns>
			<asp:BoundColumn DataField="CategoryName" HeaderText="类别名称" />
			<asp:BoundColumn DataField="Url" HeaderText="链接地址" />
			<asp:BoundColumn DataField="Number" HeaderText="文章数" />
			<asp:HyperLinkColumn Text="编辑" DataNavigateUrlField="ArticleCategoryID" DataNavigateUrlFormatString="HelpCategoryAdd.aspx?CategoryID={0}" />
			<asp:ButtonColumn Text="删除" CommandName="Delete" ButtonType="PushButton" />
		</Columns>
	</asp:DataGrid>
</form>
</body>
</html>
