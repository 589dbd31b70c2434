<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.News" %>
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
<% BindTopNav(); %>
<asp:DataList ID="dlTopNav" runat="server" RepeatDirection="Horizontal">
	<ItemTemplate><%# GetNavLink(Eval("CategoryID").ToString(), Eval("Name").ToString(), "") %></ItemTemplate>
</asp:DataList>
<div><%= GetNavList() %></div>
<table width="100%">
	<tr valign="top">
		<td width="20%"><%= BindLeftNav() %></td>
		<td>
			<% BindNews(); %>
			<asp:DataList ID="dlNews" runat="server">
				<ItemTemplate>
					<div><a href='NewsList.aspx?id=<%# Eval("ArticleCategoryID") %>'><b><%# Eval("CategoryName") %></b></a></div>
					<asp:Repeater runat="server" DataSource='<%# GetNewList(Eval("ArticleCategoryID").ToString(), 10) %>'>
						<ItemTemplate>· <a href='NewsDetail.aspx?nid=<%# Eval("ArticleID") %>'><%# Eval("Title") %></a> [<%# Eval("AddTime", "{0:yyyy-MM-dd}") %>]<br /></ItemTemplate>
					</asp:Repeater>
				</ItemTemplate>
			</asp:DataList>
		</td>
	</tr>
</table>
<uc:Helper ID="ucHelper" runat="server" />
<uc:Footer ID="ucFooter" runat="server" />
</body>
</html>
