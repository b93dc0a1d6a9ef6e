<%@ Control Language="C#" Inherits="CaltaVan.Example.Web.GreetingControl" %>
