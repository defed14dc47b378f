CREATE TABLE SäljOrganisation (ID INTEGER, OrganisationsID TEXT, Namn TEXT, Telefon TEXT, Email TEXT, URL TEXT, Kundnr TEXT, Levnr TEXT, Besöksadress TEXT, Utdelningsadress TEXT, Postadress TEXT, Förändringsdatum TEXT);
CREATE TABLE SäljKontakt (ID INTEGER, OrganisationsID TEXT, Namn TEXT, Titel TEXT, Avdelning TEXT, Telefon TEXT, Mobiltel TEXT, Email TEXT, Hemadress TEXT, Postadress TEXT, Förändringsdatum TEXT);
INSERT INTO SäljOrganisation VALUES (1, 'O1', 'Acme AB', '08-123 45 67; 08-123 45 00', 'info@acme.example', 'www.acme.example', 'K100', NULL, 'Storgatan 1', NULL, '123 45 Storstad', date('now', 'localtime'));
INSERT INTO SäljOrganisation VALUES (2, 'O2', 'Bult och Mutter HB', '031-765 43 21', NULL, NULL, NULL, 'L200', NULL, 'Box 2', '412 34 Göteborg', date('now', 'localtime'));
INSERT INTO SäljOrganisation VALUES (3, 'O3', 'Gammal AB', '040-11 22 33', NULL, NULL, 'K300', NULL, NULL, NULL, NULL, '2001-01-01');
INSERT INTO SäljKontakt VALUES (7, 'O1', 'Anna Andersson', 'Inköpschef', 'Inköp', '08-123 45 68', '070-111 22 33', 'anna@acme.example', NULL, NULL, date('now', 'localtime'));
