-- Schema of db.mdb (columns in the order the readers use them by ordinal).
-- Prices and dates hold what the program writes: text in the user's culture.
CREATE TABLE kategorien (
  id INTEGER PRIMARY KEY,
  eltern_id INTEGER NOT NULL DEFAULT 0,
  kategorie_name TEXT
);
CREATE TABLE artikel (
  id INTEGER PRIMARY KEY AUTOINCREMENT,
  webId INTEGER NOT NULL DEFAULT 0,
  kategorieId INTEGER NOT NULL DEFAULT 0,
  lagerNr TEXT,
  bezeichnung TEXT,
  preis TEXT NOT NULL DEFAULT '0',
  mwst INTEGER NOT NULL DEFAULT 0,
  versandKosten TEXT NOT NULL DEFAULT '0',
  bestandMenge INTEGER NOT NULL DEFAULT 0,
  status INTEGER NOT NULL DEFAULT 0,
  beschreibung TEXT,
  zustand TEXT,
  schlagworte TEXT,
  versandZusatz TEXT,
  zahlungZusatz TEXT,
  adminTop INTEGER NOT NULL DEFAULT 0,
  userTop INTEGER NOT NULL DEFAULT 0,
  userFeld1Name TEXT,
  userFeld1Inhalt TEXT,
  userFeld2Name TEXT,
  userFeld2Inhalt TEXT,
  userFeld3Name TEXT,
  userFeld3Inhalt TEXT,
  gekauftBei TEXT,
  gekauftPreis TEXT NOT NULL DEFAULT '0',
  inKommission TEXT,
  webStamp TEXT,
  mustWebChange INTEGER NOT NULL DEFAULT 0,
  mustWebDelete INTEGER NOT NULL DEFAULT 0,
  mustWebAdd INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE bilder (
  id INTEGER PRIMARY KEY AUTOINCREMENT,
  artikelId INTEGER NOT NULL DEFAULT 0,
  lfdId INTEGER NOT NULL DEFAULT 0,
  lfdNr INTEGER NOT NULL DEFAULT 0,
  fileNameExt TEXT,
  webStamp TEXT,
  mustWebChange INTEGER NOT NULL DEFAULT 0,
  mustWebDelete INTEGER NOT NULL DEFAULT 0,
  mustWebAdd INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE historie (
  id INTEGER PRIMARY KEY AUTOINCREMENT,
  artikelId INTEGER NOT NULL DEFAULT 0,
  zeitpunkt TEXT,
  aktion TEXT
);
