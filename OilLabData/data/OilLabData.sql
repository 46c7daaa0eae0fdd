-- The lab database's tables and seed rows (SQLite). The build runs this file into a new SQLite file,
-- OilLabData.tpl next to the exe: the template every new database is copied from, and the source of the
-- Units table (gblInfo.LoadUnits). The OleDb stand-in (stubs/OleDb) opens it as the Jet database.
-- Dates are text 'yyyy-MM-dd HH:mm:ss' (as the stand-in stores them); text compares regardless of case, as
-- in Jet. Columns the code reads without a null check have non-null defaults. WAL lets a second connection
-- to the same file write while the first still reads.
PRAGMA journal_mode = WAL;

CREATE TABLE Databases (RecKey INTEGER PRIMARY KEY AUTOINCREMENT, Description VARCHAR(40) COLLATE NOCASE DEFAULT '');
CREATE TABLE Area (RecKey INTEGER PRIMARY KEY AUTOINCREMENT, OwnerKey INTEGER DEFAULT -1, ID CHAR(4) COLLATE NOCASE DEFAULT '',
	Description CHAR(32) COLLATE NOCASE DEFAULT '', Alarm SMALLINT DEFAULT -1);
CREATE TABLE Equipment (RecKey INTEGER PRIMARY KEY AUTOINCREMENT, OwnerKey INTEGER DEFAULT -1, ID CHAR(10) COLLATE NOCASE DEFAULT '',
	Description CHAR(28) COLLATE NOCASE DEFAULT '', Alarm SMALLINT DEFAULT -1);
CREATE TABLE Point (RecKey INTEGER PRIMARY KEY AUTOINCREMENT, OwnerKey INTEGER DEFAULT -1, ID CHAR(3) COLLATE NOCASE DEFAULT '',
	Description CHAR(32) COLLATE NOCASE DEFAULT '', UnitID CHAR(26) COLLATE NOCASE DEFAULT '', RefId INTEGER DEFAULT -1,
	Alarm SMALLINT DEFAULT -1);
-- Usages below 0 mean "not entered"; severities and Alarm -1 mean "no data" (gblInfo.LSEVtoRTVS); Marked 2 flags a
-- sample for action.
CREATE TABLE Sample (RecKey INTEGER PRIMARY KEY AUTOINCREMENT, OwnerKey INTEGER DEFAULT -1,
	SampleNum CHAR(10) COLLATE NOCASE NOT NULL DEFAULT ' ', SampleDate DATETIME DEFAULT (datetime('now', 'localtime')),
	UnitUsage REAL DEFAULT -1, OilUsage REAL DEFAULT -1, OilAdded REAL DEFAULT -1, WearSev SMALLINT DEFAULT -1,
	ContamSev SMALLINT DEFAULT -1, ChemSev SMALLINT DEFAULT -1, Alarm SMALLINT DEFAULT -1, Marked SMALLINT DEFAULT 0,
	Comments TEXT COLLATE NOCASE);
CREATE TABLE SampleDetails (RecKey INTEGER PRIMARY KEY AUTOINCREMENT, OwnerKey INTEGER DEFAULT -1, ParmID SMALLINT DEFAULT 0,
	ItemValue REAL DEFAULT 0, Severity TINYINT DEFAULT 0);
CREATE INDEX SampleOwner ON Sample (OwnerKey);
CREATE INDEX DetailOwner ON SampleDetails (OwnerKey, ParmID);
-- BatchType 0: import batch, 1: LIMS batch. A batch's opening row has SampleKey 0.
CREATE TABLE BatchInfo (RecKey INTEGER PRIMARY KEY AUTOINCREMENT, BatchType INTEGER DEFAULT 0,
	BatchDate DATETIME DEFAULT (date('now', 'localtime') || ' 00:00:00'), BatchNumber INTEGER DEFAULT 0,
	LabNumber INTEGER DEFAULT 0, SampleKey INTEGER DEFAULT 0, OwnerKey INTEGER DEFAULT -1);
CREATE TABLE NextBatch (ID INTEGER PRIMARY KEY, BatchNumber INTEGER DEFAULT 100);
CREATE TABLE Users (RecKey INTEGER PRIMARY KEY AUTOINCREMENT, Description VARCHAR(40) COLLATE NOCASE DEFAULT '');
CREATE TABLE UserDBMap (RecKey INTEGER PRIMARY KEY AUTOINCREMENT, DataBases INTEGER DEFAULT 0, Users INTEGER DEFAULT 0);
CREATE TABLE RefOil (RecKey INTEGER PRIMARY KEY AUTOINCREMENT, Description VARCHAR(50) COLLATE NOCASE DEFAULT '');
-- The lab parameters. nflg's low bits give the class: 1 wear, 2 contamination, 4 chemistry. UNITS indexes Units.
-- GENERIC is the keyword of the generic lab file. Negative New values are the sample fields of that file
-- (gblInfo's APS_ constants); gblInfo.LoadAPS keeps only their GENERIC, at New + 449.
CREATE TABLE APS ("New" INTEGER PRIMARY KEY, PARAMETER VARCHAR(50) DEFAULT '', nflg INTEGER DEFAULT 0,
	UNITS SMALLINT DEFAULT 0, "Precision" SMALLINT DEFAULT 0, GENERIC VARCHAR(20) COLLATE NOCASE DEFAULT '',
	Manual SMALLINT DEFAULT 0);
CREATE TABLE Units ("New" INTEGER PRIMARY KEY, "desc" VARCHAR(50) DEFAULT '');

INSERT INTO NextBatch (ID, BatchNumber) VALUES (1, 100);

INSERT INTO Units ("New", "desc") VALUES (0,'None [-]'), (1,'Parts per million [ppm]'), (2,'Percent [%]'),
(3,'Centistokes [cSt]'), (4,'Milligrams KOH per gram [mg KOH/g]'), (5,'Absorbance per centimetre [Abs/cm]'),
(6,'Particles per millilitre [/ml]'), (7,'ISO 4406 code [code]'), (8,'NAS 1638 class [class]'), (9,'Hours [h]'),
(10,'Litres [l]');
WITH RECURSIVE n(i) AS (SELECT 11 UNION ALL SELECT i + 1 FROM n WHERE i < 84)
INSERT INTO Units ("New", "desc") SELECT i, 'Unit ' || i || ' [u' || i || ']' FROM n;

INSERT INTO APS ("New", PARAMETER, nflg, UNITS, "Precision", GENERIC, Manual) VALUES
(1,'Iron',1,1,1,'FE',0), (2,'Copper',1,1,1,'CU',0), (3,'Lead',1,1,1,'PB',0), (4,'Chromium',1,1,1,'CR',0),
(5,'Aluminum',1,1,1,'AL',0), (6,'Tin',1,1,1,'SN',0), (7,'Nickel',1,1,1,'NI',0), (8,'Silver',1,1,1,'AG',0),
(20,'Silicon',2,1,1,'SI',0), (21,'Sodium',2,1,1,'NA',0), (22,'Potassium',2,1,1,'K',0), (23,'Water',2,2,2,'H2O',1),
(40,'Viscosity 40C',4,3,1,'V40',1), (41,'Viscosity 100C',4,3,2,'V100',1), (42,'TAN',4,4,2,'TAN',1),
(43,'TBN',4,4,2,'TBN',1), (44,'Oxidation',4,5,1,'OXI',0), (45,'Nitration',4,5,1,'NIT',0), (46,'Zinc',4,1,0,'ZN',0),
(47,'Phosphorus',4,1,0,'P',0), (48,'Calcium',4,1,0,'CA',0), (49,'Magnesium',4,1,0,'MG',0), (50,'Molybdenum',4,1,0,'MO',0),
(86,'Particles >2 um',2,6,0,'PC2',0),
(87,'Particles >5 um',2,6,0,'PC5',0),
(88,'Particles >10 um',2,6,0,'PC10',0),
(89,'Particles >15 um',2,6,0,'PC15',0),
(90,'Particles >20 um',2,6,0,'PC20',0),
(91,'Particles >25 um',2,6,0,'PC25',0),
(92,'Particles >30 um',2,6,0,'PC30',0),
(93,'Particles >40 um',2,6,0,'PC40',0),
(94,'Particles >50 um',2,6,0,'PC50',0),
(95,'Particles >75 um',2,6,0,'PC75',0),
(96,'Particles >100 um',2,6,0,'PC100',0),
(97,'ISO code >2 um',2,7,0,'ISO2',0),
(98,'ISO code >5 um',2,7,0,'ISO5',0),
(99,'ISO code >10 um',2,7,0,'ISO10',0),
(100,'ISO code >15 um',2,7,0,'ISO15',0),
(101,'ISO code >20 um',2,7,0,'ISO20',0),
(102,'ISO code >25 um',2,7,0,'ISO25',0),
(103,'ISO code >30 um',2,7,0,'ISO30',0),
(104,'ISO code >40 um',2,7,0,'ISO40',0),
(105,'ISO code >50 um',2,7,0,'ISO50',0),
(106,'ISO code >75 um',2,7,0,'ISO75',0),
(107,'ISO code >100 um',2,7,0,'ISO100',0),
(108,'NAS 2 - 5 um',2,8,0,'NAS2_5',0),
(109,'NAS 5 - 10 um',2,8,0,'NAS5_10',0),
(110,'NAS 5 - 15 um',2,8,0,'NAS5_15',0),
(111,'NAS 10 - 25 um',2,8,0,'NAS10_25',0),
(112,'NAS 15 - 25 um',2,8,0,'NAS15_25',0),
(113,'NAS 25 - 50 um',2,8,0,'NAS25_50',0),
(114,'NAS 50 - 100 um',2,8,0,'NAS50_100',0),
(257,'Oil added',0,10,1,'OILADDED',0), (258,'Oil hours',0,9,0,'OILTIME',0), (259,'Unit hours',0,9,0,'UNITTIME',0);

INSERT INTO APS ("New", GENERIC) VALUES
(-92,'SPECTRO2_HEAD'), (-91,'TBC_PART'), (-90,'COMLIN_CLEANU'), (-89,'WSTUNIT_WSRDATA'), (-88,'SPECTRO1_BADATA'),
(-87,'SPECTRO1_GDATAHEAD'), (-86,'SPECTRO1_BASTDATA'), (-85,'BASTPART_HEAD'),
(-84,'NEWISO'), (-83,'SPP'), (-82,'WDACALW'), (-81,'WDAPPM'), (-80,'MPMISC2'), (-79,'MPMISC1'),
(-78,'MPDOLBYF'), (-77,'MPCOMPID'), (-76,'REFKYS'), (-75,'REFKYP'), (-74,'ALCOMPID'), (-73,'APALITEM'),
(-72,'APALDESC'), (-71,'ALKEY'), (-70,'APKEY'), (-69,'WDAMAG'), (-68,'WDAZOOM'), (-67,'ANNOTATE'),
(-66,'TDDOLBYF'), (-65,'OBS'), (-64,'ACTS'), (-63,'CUDB'), (-62,'CUDESC'), (-61,'CUID'),
(-60,'NOTMAPPED'), (-59,'SEVERITY'), (-58,'RESULT'), (-57,'PNAME'), (-56,'RAW5200'), (-55,'RAW5100CAL'),
(-54,'WDANOTE'), (-53,'WDAIMGNOTE'), (-52,'WDAIMGCAP'), (-51,'WDAIMG'), (-50,'WDAGRID'), (-48,'WDA_RUST'),
(-47,'WDA_OTHER_CONTAM'), (-46,'WDA_DUST'), (-45,'WDA_LUBE_DEGRAD'), (-44,'WDA_OTHER_WEAR'), (-43,'WDA_FRETTING'), (-42,'WDA_FATIGUE'),
(-41,'WDA_ABRASIVE'), (-40,'WDA_BOUNDARY'), (-39,'DCDOLBYF'), (-38,'RAW5100'), (-37,'CSINRID'), (-36,'OVERSTAT'),
(-35,'CHEMSTAT'), (-34,'CONTSTAT'), (-33,'WEARSTAT'), (-32,'COMMENTS2'), (-31,'COMMENTS1'), (-30,'LUID'),
(-29,'SAMPLEDATE'), (-28,'COMMENTS'), (-27,'FILTERTIME'), (-26,'OILOVER'), (-25,'UNITOVER'), (-24,'FUELTYPE'),
(-23,'REFISOGR'), (-22,'REFSAEGR'), (-21,'OILBRAND'), (-20,'OILMAKER'), (-19,'REPTDATE'), (-18,'RECVDATE'),
(-17,'TAKETIME'), (-16,'TAKEDATE'), (-15,'SAMPLEID'), (-14,'AREADESC'), (-13,'AREAID'), (-12,'COMPDESC'),
(-11,'COMPID'), (-10,'UNITDESC'), (-9,'UNITMPID'), (-8,'UNITID'), (-7,'LEVEL4'), (-6,'LEVEL3'),
(-5,'LEVEL2'), (-4,'LEVEL1'), (-3,'LEVEL0'), (-2,'LEVEL00'), (-1,'FILEREV');
