<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Admin.Help" %>
<html>
<head><meta charset="utf-8" /><title>帮助管理</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<p><a href="HelpAdd.aspx">添加帮助</a></p>
	<p><asp:TextBox ID="txtKeyword" runat="server" /> <asp:DropDownList ID="ddlCategory" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="搜索" /></p>
	<asp:DataGrid ID="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="ArticleID">
		<Columns>
			<asp:BoundColumn DataField="Title" HeaderText="标题" />
			<asp:BoundColumn DataField="AddTime" HeaderText="添加时间" />
			<asp:HyperLinkColumn Text="编辑" DataNavigateUrlField="ArticleID" DataNavigateUrlFormatString="HelpAdd.aspx?ArticleID={0}" />
			<asp:ButtonColumn Text="删除" CommandName="Delete" ButtonType="PushButton" />
		</Columns>
	</asp:DataGrid>
</form>
</body>
</html>
