<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.NewsIndex" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="Modules/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="NavBar" Src="Modules/NavBar.ascx" %>
<%@ Register TagPrefix="uc" TagName="Currency" Src="Modules/Currency.ascx" %>
<%@ Register TagPrefix="uc" TagName="Helper" Src="Modules/Helper.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="Modules/Footer.ascx" %>
<%@ Register TagPrefix="uc" TagName="NewsCatNav" Src="Modules/NewsCatNav.ascx" %>
<%@ Register TagPrefix="uc" TagName="News" Src="Modules/News.ascx" %>
<html>
<head><meta charset="utf-8" /><title><%= config.SiteTitle %></title></head>
<body>
<uc:Header ID="ucHeader" runat="server" />
<uc:NavBar ID="ucNavBar" runat="server" />
<uc:Currency ID="ucCurrency" runat="server" />
<table width="100%">
	<tr valign="top">
		<td width="20%"><uc:NewsCatNav ID="ucNewsCatNav" runat="server" /><uc:News ID="ucNews" runat="server" /></td>
		<td>
			<% BindNewsCategory(); %>
			<asp:DataList ID="dlNewsCategories" runat="server">
				<ItemTemplate>
					<div><a href='NewsCat.aspx?CatID=<%# Eval("CategoryID") %>'><b><%# Eval("CategoryName") %></b></a></div>
					<div><%# GetCategoryImageNews(Eval("CategoryID").ToString()) %></div>
					<asp:Repeater runat="server" DataSource='<%# GetNewList(Eval("CategoryID").ToString(), 10) %>'>
						<ItemTemplate>· <a href='NewsShow.aspx?NewsID=<%# Eval("ArticleID") %>'><%# Eval("Title") %></a> [<%# Eval("AddTime", "{0:yyyy-MM-dd}") %>]<br /></ItemTemplate>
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
