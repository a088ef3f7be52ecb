<%@ Page Language="C#" Inherits="GaldaVio.Status._Status" %>
<!DOCTYPE html>
<html>
<head id="Head" runat="server"><title></title></head>
<body>
<form id="StatusForm" runat="server">
<table id="connectionTable" runat="server"></table>
<div id="statusDiv" runat="server"></div>
<div id="copyrightDiv" runat="server"></div>
</form>
</body>
</html>
