<%@ Page Language="C#" Inherits="GaldaVio._Default" %>
<!DOCTYPE html>
<html>
<head id="Head" runat="server"><title></title></head>
<body>
<form id="FAP" runat="server"><div id="Sheet" runat="server"></div></form>
</body>
</html>
