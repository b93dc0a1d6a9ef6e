<%@ Page Language="C#" Inherits="CaltaVan.Example.Web.DefaultPage" %>
<%@ Register TagPrefix="example" TagName="Greeting" Src="~/Greeting.ascx" %>
<html>
<body>
<asp:Literal id="Output" runat="server" />
<example:Greeting id="Greeting" runat="server" />
</body>
</html>
