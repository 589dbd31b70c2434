<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.Link" %>
<div><%= GetTitlePic("", GetResourceString("Link")) %></div>
<% BindLinkList(); %>
<asp:DataList ID="dlLinks" runat="server">
	<ItemTemplate><a href="<%# Server.HtmlEncode(Eval("Url").ToString()) %>" target="_blank" title="<%# Server.HtmlEncode(Eval("Remark").ToString()) %>"><%# Eval("Logo").ToString() == "" ? Server.HtmlEncode(Eval("Name").ToString()) : "<img src=\"" + Server.HtmlEncode(Eval("Logo").ToString()) + "\" border=\"0\" height=\"" + config.LinkLogoHeight + "\" width=\"" + config.LinkLogoWidth + "\" alt=\"\" />" %></a></ItemTemplate>
</asp:DataList>
