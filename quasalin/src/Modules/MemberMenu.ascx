<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.MemberMenu" %>
<div><%= GetTitlePic("", GetResourceString("MemberMenu")) %></div>
<% if (user.Name != null) { %><div><%= GetResourceString("Welcome") %><%= Server.HtmlEncode(user.Name) %></div><% } %>
