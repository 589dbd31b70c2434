<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.LoginForm" %>
<div><%= GetTitlePic("", GetResourceString("MemberLogin")) %></div>
<form method="post" action="login.aspx">
	<%= GetResourceString("UserName") %> <input type="text" name="txtName" /><br />
	<%= GetResourceString("Password") %> <input type="password" name="txtPass" /><br />
	<% if (hasCode) { %><%= GetResourceString("LoginCode") %> <input type="text" name="logincode" size="4" /> <img src="LoginCode.aspx" alt="" /><br /><% } %>
	<input type="submit" value="<%= GetResourceString("Login") %>" />
</form>
