/*
 * Tests the data layer against a fresh test database. Each test seeds tables through TestDb, sets
 * the static GlobalFunction fields that the calls read, such as language, font code, template
 * database and update query, then checks the results. Because these fields persist between tests,
 * each test sets what it relies on, and the ayanamsa test restores its index in a finally block.
 * The storage tests write a prediction with one routine and read it back with another, through the
 * same row.
 */
using System;
using System.Collections;
using System.Data;
using DallaRa;
using Xunit;

namespace DallaRa.Tests
{
    /// <summary>Data jobs: ayanamsa table, texts, horary master, prediction storage, text coding, SQL paths.</summary>
    public class DataTests
    {
        /// <summary>
        /// Recreates the database and runs the seed SQL, if there is one, before SetDBPath is
        /// assigned, because the first test relies on that assignment loading the seeded Ayanamsa
        /// rows. Lmt1 follows from Lmt, so 12964 gives 10964.
        /// </summary>
        static void Open(string seed)
        {
            TestDb.Create();
            if (seed != null) TestDb.Exec(seed);
            GlobalFunction.SetDBPath = "LeoMaster";
            GlobalFunction.Lmt = 12964;
            GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;
        }

        [Fact]
        public void SetDBPath_LoadsTheAyanamsaTable_AndTheSelectedRowIsUsed()
        {
            // row 1: 24 degrees at 01/01/2000, no drift
            Open("insert into Ayanamsa values(1,'Fixed24','01/01/2000',24.0,0);");
            GlobalFunction.OptAyanamsaIndex = 1;
            // Resets OptAyanamsaIndex in finally so that later tests, which share the static, read
            // 0 even if the assertion fails. The expected window is 0.02 either side of 280.369
            // less 24, which is 256.369.
            try
            {
                // Sun's apparent longitude at 2000-01-01 12:00 UT is 280.369 (tropical); less the table's 24
                Assert.InRange(new Astronomy().CalcDegreePanchang(1, 0.5), 256.35, 256.39);
            }
            finally { GlobalFunction.OptAyanamsaIndex = 0; }
        }

        [Fact]
        public void Texts_ComeWithTheirLanguage_AndAMissingHeaderIsEmpty()
        {
            Open("insert into LanguageSetting values('Hindi',2);" +
                 "insert into Predictions(TableName,S1,S2,Z1,Text) values('Nakshatra',5,2,1,'Rohini charan 2');" +
                 "insert into Shlokas values('YogaShloka',3,1,'shloka text','its meaning');" +
                 "insert into TableHeaders values('Horary',null,'MainHead2',1,'Prashna');" +
                 "insert into MundaneText(TableName,ColumnName,IndexVal,Text) values('Cloud','CloudNo',3,'Pushkara');");
            GlobalFunction.ActiveSet = new SetClass();

            // Returns nothing; the text, the language name and the font family from the
            // LanguageSetting row all arrive in GlobalFunction statics.
            GlobalFunction.GetNakshatraPrediction("Nakshatra", 5, 2, 1, 1);
            Assert.Equal("Rohini charan 2", GlobalFunction.gPredictionText);
            Assert.Equal("Hindi", GlobalFunction.TableLangName);
            Assert.Equal(2, GlobalFunction.PredictionFontFamily);          // Hindi in font 2 is Kruti Dev
            GlobalFunction.GetShlokas("YogaShloka", 3, 1, 1);
            Assert.Equal("shloka text", GlobalFunction.gPredictionText);
            Assert.Equal("its meaning", GlobalFunction.GetShlokasMeaning("YogaShloka", 3, 1, 1));
            Assert.Equal("Pushkara", new DBModule().GetCloudSnakeString("Cloud", "CloudNo", 3));
            Assert.Equal("Prashna", GlobalFunction.GetTable_Header("Horary", 1, 2));
            // Only MainHead2 is seeded, so asking for header 3 yields an empty string rather than
            // null or an exception.
            Assert.Equal("", GlobalFunction.GetTable_Header("Horary", 1, 3));
        }

        [Fact]
        public void HoraryMaster_ListsCategoriesAndQuestions_SavesAndDeletes()
        {
            Open("insert into LanguageSetting values('English',0);" +
                 "insert into HoraryMaster values(1,1,'Health','Will I recover?','6','1');" +
                 "insert into HoraryMaster values(2,2,'Travel','Will the trip happen?','9','5');");
            // Categories come back in the order the rows were inserted, compared element by
            // element.
            GlobalFunction.GetCategoryFromHMaster(out ArrayList cats, 0);
            Assert.Equal(new object[] { "Health", "Travel" }, cats.ToArray());

            var q = new DataTable();
            // The table gets the HoraryMaster column names before it is passed by ref and filled.
            foreach (string c in new[] { "Sno_Cat", "Sno_Ques", "category", "Question", "House", "Planet" }) q.Columns.Add(c);
            Assert.Equal(2, GlobalFunction.SaveDataToHoraryMaster(0, "Travel", "Is the road safe?", "3", "7", 2, 0));
            GlobalFunction.GetQuestionsFromHMaster(2, ref q, 0);
            Assert.Equal(new[] { "Will the trip happen?", "Is the road safe?" }, new[] { q.Rows[0]["Question"], q.Rows[1]["Question"] });
            Assert.Equal("3", q.Rows[1]["House"]);

            // Mode 1 with an existing category and question deletes that row, leaving only the
            // question added just before.
            GlobalFunction.SaveDataToHoraryMaster(1, "Travel", "Will the trip happen?", "", "", 2, 0);
            GlobalFunction.GetQuestionsFromHMaster(2, ref q, 0);
            Assert.Equal(1, q.Rows.Count);
        }

        [Fact]
        public void PredictionStorage_CompressesEncodesAndSavesThroughTheHostQuery()
        {
            // Both finds start with 'Sat', so the longer 'Saturn' must be replaced first or it
            // would become 'Yurn'.
            Open("insert into FindRepCompressLeo98 values('Sat','Y',3);" +
                 "insert into FindRepCompressLeo98 values('Saturn','X',6);" +
                 "insert into Translate values('font text','14,16,26','Hindi1');" +
                 "insert into TableHeaders values('MyPred',null,'BodyText',1,'Body');" +
                 "create table MyPred(No INTEGER, Pred BLOB); insert into MyPred values(1,null); insert into MyPred values(2,null);");
            GlobalFunction.SetDBNameForTemplate = "LeoMaster";
            GlobalFunction.TableLangName = "Hindi";
            GlobalFunction.LanguageFontCode = 1;

            // longest find first: "Saturn Sat" -> "X Y", then each char less 1, 2, 3
            Assert.Equal(new byte[] { 87, 30, 86 }, DBModule.GetCompressedBytes("Saturn Sat"));

            // The comma list '14,16,26' in the Translate row comes back parsed as a ushort array.
            GlobalFunction.GetConnectionForTable("MyPred", "Hindi");
            Assert.Equal("font text", GlobalFunction.FontText);
            Assert.Equal(new ushort[] { 14, 16, 26 }, GlobalFunction.FontInnerWordSpace);
            Assert.Equal("Body", GlobalFunction.GetTable_EditedBody("MyPred", 1, 0));

            GlobalFunction.PredictionUpdateQueryStr = "Update MyPred set Pred=@p1 where No=1";
            // Kept as a delegate so each call re-reads row 1 after the latest update.
            Func<object> stored = () => DBModule.GetExecuteScalar("Select Pred from MyPred where No=1", "LeoMaster", true);
            // Mode 2 stores the compressed bytes: "X Y" is 88, 32, 89, and less 1, 2 and 3 gives
            // 87, 30, 86.
            GlobalFunction.UpdatePrediction("Saturn Sat", 2);
            Assert.Equal(new byte[] { 87, 30, 86 }, stored());
            // Mode 1 skips the find/replace step: 'A' 65 less 1 and 'B' 66 less 2 both give 64.
            GlobalFunction.UpdatePrediction("AB", 1);                  // encoded only
            Assert.Equal(new byte[] { 64, 64 }, stored());
            GlobalFunction.UpdateYogaShloka("AB");                      // kept as it is
            Assert.Equal(new byte[] { 65, 66 }, stored());

            GlobalFunction.PredictionUpdateQueryStr = "Update MyPred set Pred=@p1 where No=2";
            GlobalFunction.UpdateYogaName("Raj Yoga");
            // Row 2 is read back as text, and the font name comes out through the out parameter.
            GlobalFunction.GetUserPredictionWithColumnName("No=2", "MyPred", "Pred", out string font, 1);
            Assert.Equal("Raj Yoga", GlobalFunction.gPredictionText);
            Assert.Equal("PMD", font);
        }

        [Fact]
        public void CompressedPrediction_ReadsBackWithTheWordsOfTheTemplateDatabase()
        {
            // The find/replace table is created only in MyTemplate, so the round trip can succeed
            // only if both the write and the read use the template database.
            Open(null);
            TestDb.Exec("create table FindRepCompressLeo98(Find TEXT, Replace TEXT, Length INTEGER);" +
                        "insert into FindRepCompressLeo98 values('Saturn', char(14)||char(32), 6);" +
                        "create table MyPred(No INTEGER, Pred BLOB); insert into MyPred values(1,null);", "MyTemplate");
            GlobalFunction.SetDBNameForTemplate = "MyTemplate";
            GlobalFunction.TableLangName = "Hindi";
            GlobalFunction.LanguageFontCode = 1;
            GlobalFunction.LoadedLangName = null;
            GlobalFunction.PredictionUpdateQueryStr = "Update MyPred set Pred=@p1 where No=1";
            GlobalFunction.UpdatePrediction("Saturn in the 7th", 2);
            GlobalFunction.GetUserPredictionWithColumnName("No=1", "MyPred", "Pred", out _, 1);
            // Compression followed by decompression restores the original sentence.
            Assert.Equal("Saturn in the 7th", GlobalFunction.gPredictionText);
        }

        [Fact]
        public void EncodeString_ShiftsBlocksOfEight_AndDecodeStringUndoesIt()
        {
            Assert.Equal("@@@@@@@@HH", DBModule.EncodeString("ABCDEFGHIJ"));
            Assert.Equal("Mars in Aries, 7th house", DBModule.DecodeString(DBModule.EncodeString("Mars in Aries, 7th house")));
        }

        [Fact]
        public void MuhurtaAndTransitTables_ReadThroughBothSqlPaths_UnknownTableGivesNoRows()
        {
            Open("insert into MuhurthaAccess(CategoryIndex,SubIndex,Tithi) values(1,1,'2,3'),(1,2,'5'),(3,1,'7');" +
                 "insert into TransitMasterRec1_2000 values(1,1.0,'1,2'),(2,2.0,'3,4'),(3,3.0,'5,6');");
            var dt = new DataTable();
            GlobalFunction.GetCategoryFromMuhurtha(0, ref dt);
            // Categories 1 and 3 come back once each, as long values, hence 1L and 3L.
            Assert.Equal(new object[] { 1L, 3L }, new[] { dt.Rows[0][0], dt.Rows[1][0] });
            GlobalFunction.GetSubCategoryFromMuhurtha(0, ref dt, 1);
            Assert.Equal(2, dt.Rows.Count);
            GlobalFunction.GetCategory_SubCatFromMuhurtha(0, ref dt, 1, 2);
            Assert.Equal("5", dt.Rows[0]["Tithi"]);
            GlobalFunction.GetConnectionForMuhurta();
            // All MuhurthaAccess rows load into dtMaster, which the Select then filters by
            // category and sub-index.
            Assert.Equal(34, GlobalFunction.dtMaster.Columns.Count);
            Assert.Equal("7", GlobalFunction.dtMaster.Select("categoryindex=3 and subindex=1")[0]["Tithi"]);

            // With the flag set, the 'top 1' form still runs and returns the first row past Date
            // 1.5, which is Sno 2.
            Assert.Equal(2L, DBModule.GetDataTable("Select top 1 * from TransitMasterRec1_2000  where Date>1.5", "LeoMaster", true).Rows[0]["Sno"]);
            Assert.Equal(3, DBModule.GetDataTable("Select * from TransitMasterRec1_2000 Order By Sno", "LeoMaster").Rows.Count);
            // An unknown table gives an empty table instead of an exception.
            Assert.Equal(0, DBModule.GetDataTable("Select * from NoSuchTable", "LeoMaster", true).Rows.Count);
        }
    }
}
