<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.NewsList" %>
<div><%= GetTitlePic("", GetResourceString("News")) %></div>
<div><%= GetNews(0, 10) %></div>
