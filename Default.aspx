<%@ Page Language="C#" %>
<%@ Register TagPrefix="dv" Namespace="DorleVia" Assembly="AdSite" %>
<html>
<body>
	<dv:FlashAdRotatorDemo runat="server" AdvertisementFile="ads.xml" Width="300" Height="250" />
</body>
</html>
