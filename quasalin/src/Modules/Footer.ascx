<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.Footer" %>
<div>
	<%= config.Copyright %><br />
	<%= config.CompanyName %> <%= GetResourceString("Address") %><%= config.Address %> <%= GetResourceString("Phone") %><%= config.Phone %> <%= GetResourceString("Email") %><%= config.Email %>
</div>
