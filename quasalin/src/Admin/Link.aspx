<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Admin.Link" %>
<html>
<head><meta charset="utf-8" /><title>友情链接</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<p><a href="LinkAdd.aspx">添加链接</a></p>
	<asp:DataGrid ID="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="LinkID">
		<Columns>
			<asp:TemplateColumn HeaderText="网站名称"><ItemTemplate><a href='<%# Eval("Url") %>' target="_blank"><%# Eval("Name") %></a></ItemTemplate></asp:TemplateColumn>
			<asp:TemplateColumn HeaderText="标志"><ItemTemplate><%# GetLogo(Eval("Url").ToString(), Eval("Logo").ToString()) %></ItemTemplate></asp:TemplateColumn>
			<asp:BoundColumn DataField="Remark" HeaderText="说明" />
			<asp:TemplateColumn HeaderText="首页显示"><ItemTemplate><%# Convert.ToBoolean(Eval("Home")) ? "是" : "否" %></ItemTemplate></asp:TemplateColumn>
			<asp:TemplateColumn><ItemTemplate><a href='LinkAdd.aspx?LinkID=<%# Eval("LinkID") %>&amp;type=<%# Server.UrlEncode(Request.QueryString["type"]) %>'>编辑</a></ItemTemplate></asp:TemplateColumn>
			<asp:ButtonColumn Text="删除" CommandName="Delete" ButtonType="PushButton" />
		</Columns>
	</asp:DataGrid>
</form>
</body>
</html>
