<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.CatNav" %>
<div><%= GetTitlePic("", GetResourceString("ProductCategory")) %></div>
<% BindNavList(); %>
<asp:DataList ID="dlNavList" runat="server" DataKeyField="CategoryID">
	<ItemTemplate>
		<a href='List.aspx?CatID=<%# Eval("CategoryID") %>'><b><%# Eval("Name") %></b></a>
		<asp:DataList ID="dlChild" runat="server" RepeatDirection="Horizontal">
			<ItemTemplate><a href='List.aspx?CatID=<%# Eval("CategoryID") %>'><%# Eval("Name") %></a></ItemTemplate>
		</asp:DataList>
	</ItemTemplate>
</asp:DataList>
