<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.Guest" %>
<div><b><%= quasalin.WebUtils.GetString("Guest") %></b></div>
<% Bind(5); %>
<asp:DataList ID="dgList" runat="server">
	<ItemTemplate>
		<b><%# Server.HtmlEncode(Eval("Name").ToString()) %></b> [<%# Eval("AddTime", "{0:yyyy-MM-dd}") %>]<br />
		<%# Server.HtmlEncode(Eval("Body").ToString()) %><br />
		<%# Eval("Reply").ToString() == "" ? "" : quasalin.WebUtils.GetString("Reply") + Eval("Reply") %>
	</ItemTemplate>
</asp:DataList>
