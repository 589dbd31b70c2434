<%@ Control Language="C#" AutoEventWireup="false" Inherits="quasalin.Modules.Currency" %>
<div><%= GetResourceString("Currency") %> <%= quasalin.WebUtils.GetCurrency() %></div>
