<%@ Page Language="C#" AutoEventWireup="true" CodeFile="radar.aspx.cs" Inherits="Common_UserControls_flotr_radar" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title></title>
    <style type="text/css">
        .flotr-legend {
            font-family: 微軟正黑體;
        }
    </style>
</head>
<body>
    <form id="form1" runat="server">
    <div id="divContainer" runat="server">
    </div>
    </form>
</body>
</html>
<%= SetRadarScript() %>
