<%@ WebService Language="C#" Class="GaldaVio.App.VisServer" %>
