<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.HelpList" %>
<%@ Register TagPrefix="uc" TagName="Header" Src="Modules/Header.ascx" %>
<%@ Register TagPrefix="uc" TagName="NavBar" Src="Modules/NavBar.ascx" %>
<%@ Register TagPrefix="uc" TagName="Currency" Src="Modules/Currency.ascx" %>
<%@ Register TagPrefix="uc" TagName="Footer" Src="Modules/Footer.ascx" %>
<html>
<head><meta charset="utf-8" /><title><%= help.Title %></title></head>
<body>
<uc:Header ID="ucHeader" runat="server" />
<uc:NavBar ID="ucNavBar" runat="server" />
<uc:Currency ID="ucCurrency" runat="server" />
<h2><%= help.Title %></h2>
<div><%= help.Content %></div>
<asp:Repeater ID="rptCategories" runat="server">
	<ItemTemplate>
		<h3><a href='HelpList.aspx?id=<%# Eval("ArticleCategoryID") %>'><%# Eval("CategoryName") %></a></h3>
		<asp:Repeater runat="server" DataSource='<%# GetHelps(Eval("ArticleCategoryID")) %>'>
			<ItemTemplate>· <a href='HelpList.aspx?id=<%# Eval("ArticleCategoryID") %>&aid=<%# Eval("ArticleID") %>'><%# Eval("Title") %></a><br /></ItemTemplate>
		</asp:Repeater>
	</ItemTemplate>
</asp:Repeater>
<uc:Footer ID="ucFooter" runat="server" />
</body>
</html>
