<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.Header" %>
<div>
	<div><%= string.IsNullOrEmpty(logo) ? config.SiteLogo : logo %></div>
	<h1><%= name ?? config.SiteTitle %></h1>
	<div><%= string.IsNullOrEmpty(headAd) ? config.DefaultHeadAD : headAd %></div>
	<div><%= GetCategorys() %></div>
</div>
