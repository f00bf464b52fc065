-- The site's database (MariaDB): ads, their clicks, the procedures the site calls, and its login.
CREATE DATABASE FlashAdRotator;
USE FlashAdRotator;

CREATE TABLE Ads (
	id INT PRIMARY KEY,
	url VARCHAR(100) NOT NULL,
	clickcount INT NOT NULL DEFAULT 0,
	impressions INT NOT NULL DEFAULT 0
);

CREATE TABLE Clicks (
	adid INT NOT NULL,
	ipaddress VARCHAR(30) NOT NULL,
	clickdate DATETIME NOT NULL
);

-- The two ads of ads.xml: 1 the Flash ad, 2 the image ad.
INSERT INTO Ads (id, url) VALUES (1, 'http://flash.example.com/'), (2, 'http://image.example.com/');

CREATE PROCEDURE CountImpression(adid INT)
	UPDATE Ads SET impressions = impressions + 1 WHERE Ads.id = adid;

CREATE PROCEDURE GetAdClicks(id INT, OUT clickcount INT, OUT url VARCHAR(100))
	SELECT Ads.clickcount, Ads.url INTO clickcount, url FROM Ads WHERE Ads.id = id;

-- The count goes up by one here, not to the page's clickcount (the count it read plus one), so
-- clicks at the same time are all counted.
DELIMITER //
CREATE PROCEDURE SaveAdClicks(id INT, clickcount INT, ipaddress VARCHAR(30), clickdate DATETIME)
BEGIN
	UPDATE Ads SET Ads.clickcount = Ads.clickcount + 1 WHERE Ads.id = id;
	INSERT INTO Clicks (adid, ipaddress, clickdate) VALUES (id, ipaddress, clickdate);
END//
DELIMITER ;

CREATE USER IF NOT EXISTS 'adsite'@'localhost' IDENTIFIED BY 'adsite';
GRANT EXECUTE ON FlashAdRotator.* TO 'adsite'@'localhost';
