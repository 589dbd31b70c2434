<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.Poll" %>
<div><%= GetTitlePic("", GetResourceString("Poll")) %></div>
<%= GetPoll() %>
