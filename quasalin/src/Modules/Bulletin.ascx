<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.Bulletin" %>
<div><b><%= GetResourceString("Bulletin") %></b> <%= GetBulletin(config.BulletinSizeInIndex) %></div>
