-- DallaRa database schema (SQLite).
-- Build a database with:  sqlite3 "$DALLARA_DATA/LeoMaster.db" < src/Data/Schema.sql
-- The stand-ins in stubs/ (the maker's web service and the SQL Server client) read the database
-- "X" from the file <DALLARA_DATA>/X.db. LeoMaster holds the tables below; a template database
-- named by GlobalFunction.SetDBNameForTemplate (Translate, FindRepCompress*, TableHeaders and the
-- host's own prediction tables) may be built from the same file. The rows are the user's data, except the
-- Lahiri row of Ayanamsa, which ships here.
-- Day numbers (Date, StartDate, EndDate) are days since 2000-01-01 00:00 UT (JD - 2451544.5).

-- ---------------------------------------------------------------- transit records (AccessingBinaryFile, Panchang, Muhurta)
CREATE TABLE IF NOT EXISTS TransitHeader (FileType TEXT, TotalRec INTEGER, StartDate REAL, EndDate REAL);       -- FileType 'N1'..'N5'
CREATE TABLE IF NOT EXISTS TransitMasterRec1_2000 (Sno INTEGER PRIMARY KEY, Date REAL, Value TEXT);             -- Value: comma list
CREATE TABLE IF NOT EXISTS TransitMasterRec2_2000 (Sno INTEGER PRIMARY KEY, Date REAL, Value TEXT);
CREATE TABLE IF NOT EXISTS TransitMasterRec3_2000 (Sno INTEGER PRIMARY KEY, Date REAL, Value TEXT);
CREATE TABLE IF NOT EXISTS TransitMasterRec4_2000 (Sno INTEGER PRIMARY KEY, Date REAL, Value TEXT);
CREATE TABLE IF NOT EXISTS TransitKrantiSamya (Sno INTEGER PRIMARY KEY, StartDate REAL, EndDate REAL);
CREATE TABLE IF NOT EXISTS TransitMasterEclipse (Sno INTEGER PRIMARY KEY, StartDate REAL, EndDate REAL, [Percent] REAL, VisibleInIndia INTEGER);
CREATE TABLE IF NOT EXISTS TransitEclipseNakshatra (Sno INTEGER PRIMARY KEY, StartDate REAL, EndDate REAL, Nakshatra INTEGER);
CREATE TABLE IF NOT EXISTS TransitJupiterInLeoSign (Sno INTEGER PRIMARY KEY, StartDate REAL, EndDate REAL);

-- ---------------------------------------------------------------- Astrology.CallForceCalc (SelectFlag 1 = use these masses)
CREATE TABLE IF NOT EXISTS MassOfPlanets (SelectFlag INTEGER, Sun REAL, Mon REAL, Mar REAL, Mer REAL, Jup REAL, Ven REAL, Sat REAL);

-- ---------------------------------------------------------------- festivals (Panchang)
CREATE TABLE IF NOT EXISTS EventMaster (EventID INTEGER PRIMARY KEY, EventName TEXT, EventVal REAL, EventText TEXT, EventCategory INTEGER,
    SpecialRule TEXT, Place TEXT, AdhikMahRule INTEGER, MasikFestivalFlag INTEGER, EventTextH TEXT);
CREATE TABLE IF NOT EXISTS Events (Name TEXT, Events TEXT, SubEvents TEXT);        -- Events: group ids "a,b"; SubEvents: "x,y#z"

-- ---------------------------------------------------------------- Muhurta rules (GlobalFunction.GetConnectionForMuhurta -> dtMaster)
CREATE TABLE IF NOT EXISTS MuhurthaAccess (CategoryIndex INTEGER, SubIndex INTEGER, FromTime TEXT, ToTime TEXT, Period TEXT,
    Nakshatra TEXT, Tithi TEXT, Karan TEXT, Yoga TEXT, Vaar TEXT, SunInSign TEXT, TaraBala TEXT, ChandraBala TEXT, SuryaBala TEXT,
    VivahSpecial TEXT, VastuSpecial TEXT, YatraSpecialCheck TEXT, PlanetCombust TEXT, InauspiciousYoga TEXT, InauspiciousTithi TEXT,
    AuspiciousYoga TEXT, AuspiciousTithi TEXT, MoonInHouse TEXT, LagnaNature TEXT, PlanetInHouse TEXT, Chaugharia TEXT, Hora TEXT,
    RahuKaal TEXT, Direction_TimeSetting TEXT, MoonInSign TEXT, SpecialCheck TEXT, Eclipse TEXT, MahPaksh TEXT, SunInSign_Sayan TEXT);

-- ---------------------------------------------------------------- ayanamsas (GlobalFunction.SetDBPath -> ic/TDiff/TDiff1)
-- One row per ayanamsa index, numbered from 0 without gaps (0 = Lahiri, shipped here; read by SelectedAyanamsa(day, 0)):
-- epoch date 'dd/mm/yyyy', ayanamsa in degrees at the epoch, change in degrees per day.
CREATE TABLE IF NOT EXISTS Ayanamsa (AyanamsaIndex INTEGER PRIMARY KEY, Name TEXT, EpochDate TEXT, Degree REAL, Rate REAL);
INSERT OR IGNORE INTO Ayanamsa VALUES (0, 'Lahiri', '01/01/2000', 23.857073, 0.0000382531);

-- ---------------------------------------------------------------- texts the web service answers
-- The language name and font code that every text answer carries (one row).
CREATE TABLE IF NOT EXISTS LanguageSetting (Language TEXT, FontCode INTEGER);
-- DBModule.Getprediction / GetUserPrediction: table name (tag) and keys; Sex NULL = either sex.
CREATE TABLE IF NOT EXISTS Predictions (TableName TEXT, S1 INTEGER DEFAULT 0, S2 INTEGER DEFAULT 0, Z1 INTEGER DEFAULT 0,
    Z2 INTEGER DEFAULT 0, Z3 INTEGER DEFAULT 0, Z4 INTEGER DEFAULT 0, Z5 INTEGER DEFAULT 0, Z6 INTEGER DEFAULT 0,
    Z7 INTEGER DEFAULT 0, Sex INTEGER, Text TEXT);
-- GetShlokasEnglish / GetShlokasMeaning
CREATE TABLE IF NOT EXISTS Shlokas (TableName TEXT, Val1 INTEGER, ShlokaNo INTEGER, Shloka TEXT, Meaning TEXT);
-- GetYogaNameFromDb / GetcategoryDetails (ScrNo = screen number the host asks for)
CREATE TABLE IF NOT EXISTS YogaName (YogaNo INTEGER PRIMARY KEY, Text TEXT);
CREATE TABLE IF NOT EXISTS YogaDetails (ScrNo INTEGER, YogaNo INTEGER, Prediction TEXT, Probability TEXT);
-- Horary question master: one row per question (Sno_Cat/Category = its category)
CREATE TABLE IF NOT EXISTS HoraryMaster (Sno_Cat INTEGER, Sno_Ques INTEGER, Category TEXT, Question TEXT, House TEXT, Planet TEXT);
-- Mundane texts: GetSamvatsarString (IndexVal, CouncilNo), GetCloudSnakeString (CouncilNo 0) with the table and
-- column names Mundane sends (Cloud/CloudNo, SamvatsarReading/Text ...), and these fixed names:
-- Saptnadi/Text (IndexVal nadi, CouncilNo sub number), PlanetOnRasi/Text and PlanetOnNakshatra/Text
-- (IndexVal planet, CouncilNo sign or nakshatra), NakshatraData/Text (IndexVal chart number).
CREATE TABLE IF NOT EXISTS MundaneText (TableName TEXT, ColumnName TEXT, IndexVal INTEGER, CouncilNo INTEGER DEFAULT 0, Text TEXT);
-- Table headers and notes: TableInfo 'MainHead', 'MainNotes', 'BodyText', 'NotesBodyText' followed by the
-- menu index when above 0; PartName NULL for the whole table; LangCode as GlobalFunction.SetLanguageChanges.
CREATE TABLE IF NOT EXISTS TableHeaders (TableName TEXT, PartName TEXT, TableInfo TEXT, LangCode INTEGER, Text TEXT);

-- ---------------------------------------------------------------- fonts and compression (template database, GlobalFunction.sqlConn)
-- Language: language name followed by the font code (read with "like '%<code>'"); Pos: comma list of positions.
CREATE TABLE IF NOT EXISTS Translate (Text TEXT, Pos TEXT, Language TEXT);
CREATE TABLE IF NOT EXISTS FindRepCompress (Find TEXT, Replace TEXT, Length INTEGER);
CREATE TABLE IF NOT EXISTS FindRepCompressLeo98 (Find TEXT, Replace TEXT, Length INTEGER);
CREATE TABLE IF NOT EXISTS FindRepCompressKrutiDev010 (Find TEXT, Replace TEXT, Length INTEGER);
CREATE TABLE IF NOT EXISTS FindRepCompressLeoGuj (Find TEXT, Replace TEXT, Length INTEGER);
CREATE TABLE IF NOT EXISTS FindRepCompressLeoGuj1 (Find TEXT, Replace TEXT, Length INTEGER);
CREATE TABLE IF NOT EXISTS FindRepCompressTamil (Find TEXT, Replace TEXT, Length INTEGER);
CREATE TABLE IF NOT EXISTS FindRepCompressTelugu (Find TEXT, Replace TEXT, Length INTEGER);
CREATE TABLE IF NOT EXISTS FindRepCompressOriya (Find TEXT, Replace TEXT, Length INTEGER);
