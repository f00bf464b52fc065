<%@ Page Language="C#" %>
<%@ Register TagPrefix="dv" Namespace="DorleVia" Assembly="AdSite" %>
<dv:FlashAdRotatorDemo runat="server" AdvertisementFile="ads.xml" KeywordFilter="flash" Width="300" Height="250" />
<dv:FlashAdRotatorDemo runat="server" AdvertisementFile="ads.xml" KeywordFilter="image" />
<dv:FlashAdRotatorDemo runat="server" AdvertisementFile="ads.xml" KeywordFilter="bad" />
<dv:FlashAdRotatorDemo runat="server" AdvertisementFile="ads.xml" KeywordFilter="flash" />
