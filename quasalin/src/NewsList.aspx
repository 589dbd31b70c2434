<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.NewsList" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="Modules/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="NavBar" Src="Modules/NavBar.ascx" %>
<%@ Register TagPrefix="uc" TagName="Currency" Src="Modules/Currency.ascx" %>
<%@ Register TagPrefix="uc" TagName="Helper" Src="Modules/Helper.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="Modules/Footer.ascx" %>
<html>
<head><meta charset="utf-8" /><title><%= config.SiteTitle %></title></head>
<body>
<uc:Header ID="ucHeader" runat="server" />
<uc:NavBar ID="ucNavBar" runat="server" />
<uc:Currency ID="ucCurrency" runat="server" />
<form id="Form1" method="post" runat="server">
<table width="100%">
	<tr valign="top">
		<td width="20%"><%= BindLeftNav() %></td>
		<td>
			<div><%= GetNewsCategoryName() %></div>
			<% BindNewsList(20); %>
			<asp:DataList ID="dlNewsList" runat="server">
				<ItemTemplate>· <a href='NewsDetail.aspx?nid=<%# Eval("ArticleID") %>'><%# Eval("Title") %></a> [<%# Eval("AddTime", "{0:yyyy-MM-dd}") %>]</ItemTemplate>
			</asp:DataList>
			<div>
				<asp:Label ID="lblTotalPage" runat="server" /> <asp:Label ID="lblCurrentPage" runat="server" />
				<asp:HyperLink ID="hplPrev" runat="server" Text="上一页" /> <asp:Label ID="lbPage" runat="server" /> <asp:HyperLink ID="hplNext" runat="server" Text="下一页" />
				<asp:TextBox ID="txtGO" runat="server" Columns="3" /> <asp:Button ID="btnGoPage" runat="server" Text="GO" />
			</div>
		</td>
	</tr>
</table>
</form>
<uc:Helper ID="ucHelper" runat="server" />
<uc:Footer ID="ucFooter" runat="server" />
</body>
</html>
