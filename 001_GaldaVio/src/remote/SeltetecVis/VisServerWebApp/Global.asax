<%@ Application Language="C#" Inherits="GaldaVio.App.Global" %>
