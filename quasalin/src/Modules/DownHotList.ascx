<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.DownHotList" %>
<div><b><%= GetResourceString("SoftHotList") %></b></div>
<% BindDownHotList(10); %>
<asp:Repeater ID="rptSoftHotList" runat="server">
	<ItemTemplate><%# Eval("SoftName") %> <%# GetResourceString("Hits") %><%# Eval("AllHits") %><br /></ItemTemplate>
</asp:Repeater>
