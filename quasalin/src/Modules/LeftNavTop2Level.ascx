<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.LeftNavTop2Level" %>
<asp:Repeater ID="rptTopCategory" runat="server">
	<ItemTemplate>
		<div><a href='List.aspx?CatID=<%# Eval("CategoryID") %>'><b><%# Eval("Name") %></b></a></div>
		<div><%# GetStrSubCategory(Eval("CategoryID").ToString(), " ") %></div>
	</ItemTemplate>
</asp:Repeater>
<asp:DataList ID="dlLeftNav" runat="server" />
