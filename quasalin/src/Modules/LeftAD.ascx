<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.LeftAD" %>
<asp:Repeater ID="rptLeftADs" runat="server">
	<ItemTemplate><div><%# Eval("Content") %></div></ItemTemplate>
</asp:Repeater>
