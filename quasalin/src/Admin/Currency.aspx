<%@ Page Language="C#" AutoEventWireup="false" Inherits="quasalin.Admin.Currency" %>
<html>
<head><meta charset="utf-8" /><title>货币管理</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<h3><asp:Label ID="lblAction" runat="server" /></h3>
	<p><a href="Currency.aspx?Action=Manage">货币管理</a> | <a href="Currency.aspx?Action=Add">货币添加</a></p>
<% if (Request.QueryString["Action"] == "Manage") { %>
	<asp:DataGrid ID="dgCurrency" runat="server" AutoGenerateColumns="false" DataKeyField="CurrencyID">
		<Columns>
			<asp:BoundColumn DataField="Name" HeaderText="名称" />
			<asp:BoundColumn DataField="Code" HeaderText="代码" />
			<asp:BoundColumn DataField="Sign" HeaderText="符号" />
			<asp:BoundColumn DataField="Rate" HeaderText="汇率" />
			<asp:TemplateColumn HeaderText="默认"><ItemTemplate><%# Convert.ToBoolean(Eval("IsDefault")) ? "默认" : "" %></ItemTemplate></asp:TemplateColumn>
			<asp:HyperLinkColumn Text="修改" DataNavigateUrlField="CurrencyID" DataNavigateUrlFormatString="Currency.aspx?Action=Modify&amp;CID={0}" />
			<asp:ButtonColumn Text="删除" CommandName="Delete" ButtonType="PushButton" />
		</Columns>
	</asp:DataGrid>
<% } else { %>
	<table>
		<tr><td>货币名称</td><td><asp:DropDownList ID="ddlName" runat="server" AutoPostBack="true">
			<asp:ListItem Value="0">自定义货币</asp:ListItem>
			<asp:ListItem Value="CNY">人民币</asp:ListItem>
			<asp:ListItem Value="HKD">港币</asp:ListItem>
			<asp:ListItem Value="TWD">新台币</asp:ListItem>
			<asp:ListItem Value="USD">美元</asp:ListItem>
			<asp:ListItem Value="EUR">欧元</asp:ListItem>
			<asp:ListItem Value="GBP">英镑</asp:ListItem>
			<asp:ListItem Value="CAD">加拿大元</asp:ListItem>
			<asp:ListItem Value="AUD">澳大利亚元</asp:ListItem>
			<asp:ListItem Value="KRW">韩元</asp:ListItem>
			<asp:ListItem Value="SGD">新加坡元</asp:ListItem>
			<asp:ListItem Value="JPY">日元</asp:ListItem>
		</asp:DropDownList></td></tr>
		<tr><td>货币代码</td><td><asp:TextBox ID="txtCode" runat="server" /></td></tr>
		<tr><td>货币符号</td><td><asp:TextBox ID="txtSign" runat="server" /></td></tr>
		<tr><td>当前汇率</td><td><asp:TextBox ID="txtRate" runat="server" /></td></tr>
		<tr><td>默认货币</td><td><asp:CheckBox ID="cbxDefault" runat="server" /></td></tr>
		<tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="保存" /> <asp:Button ID="btnCancel" runat="server" Text="取消" /></td></tr>
	</table>
<% } %>
</form>
</body>
</html>
