<%@ Page Language="C#" Inherits="GaldaVio.SimpleUserManagement.Pages.SubmitChanges" %>
<!DOCTYPE html>
<html>
<head id="Head" runat="server"><title></title></head>
<body>
<form id="SubmitForm" runat="server">
<h1><asp:Label id="submitHeadLabel" runat="server" meta:resourcekey="submitHeadLabel" /></h1>
<p><asp:Label id="submitLabel" runat="server" /></p>
<asp:Button id="submitButton" runat="server" OnClick="SubmitButton_Click" meta:resourcekey="submitButton" />
<asp:Button id="cancelButton" runat="server" OnClick="CancelButton_Click" meta:resourcekey="cancelButton" />
</form>
</body>
</html>
