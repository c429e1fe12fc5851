// DallaRa example: sets up a birth chart and place the way a host program does,
// then prints the planets and the day's sunrise, sunset, tithi and nakshatra.
// Usage: dotnet run --project examples/DallaRa.Example -- dd/mm/yyyy hh:mm:ss 28:38N 77:12E 82:30E [data folder]
using System;
using System.IO;
using DallaRa;
using Microsoft.Data.Sqlite;

/// <summary>
/// Parses the command-line date, time, latitude, longitude and zone into a SetClass, makes it
/// GlobalFunction.ActiveSet and then calls Astronomy.SetAstroData, after which the set's planet
/// degrees and retrograde flags are printed. The SQLite database it reads is made from
/// Data/Schema.sql when absent.
/// </summary>
class Program
{
    static readonly string[] Signs = { "Aries", "Taurus", "Gemini", "Cancer", "Leo", "Virgo", "Libra", "Scorpio", "Sagittarius", "Capricorn", "Aquarius", "Pisces" };
    static readonly string[] Stars = { "Ashwini", "Bharani", "Krittika", "Rohini", "Mrigashira", "Ardra", "Punarvasu", "Pushya", "Ashlesha", "Magha", "Purva Phalguni", "Uttara Phalguni", "Hasta", "Chitra", "Swati", "Vishakha", "Anuradha", "Jyeshtha", "Mula", "Purva Ashadha", "Uttara Ashadha", "Shravana", "Dhanishta", "Shatabhisha", "Purva Bhadrapada", "Uttara Bhadrapada", "Revati" };
    static readonly string[] Planets = { "Lagna", "Sun", "Moon", "Mars", "Mercury", "Jupiter", "Venus", "Saturn", "Rahu", "Ketu", "Uranus", "Neptune", "Pluto" };

    static int Main(string[] args)
    {
        // Fewer than five arguments prints the usage and exits with 1; the data folder is an
        // optional sixth.
        if (args.Length < 5)
        {
            Console.WriteLine("usage: DallaRa.Example dd/mm/yyyy hh:mm:ss lat(28:38N) long(77:12E) zone(82:30E) [data folder]");
            return 1;
        }
        // The stand-in database folder: built from the shipped schema when it is new.
        string data = args.Length > 5 ? args[5] : Path.Combine(Path.GetTempPath(), "dallara-example");
        Directory.CreateDirectory(data);
        // LocalDb.Folder reads this variable, so database "X" opens as X.db inside this folder.
        Environment.SetEnvironmentVariable("DALLARA_DATA", data);
        string db = Path.Combine(data, "LeoMaster.db");
        // An existing file is kept unchanged; the schema runs only for a new one.
        if (!File.Exists(db))
            using (var con = new SqliteConnection("Data Source=" + db))
            {
                con.Open();
                var cmd = con.CreateCommand();
                // Schema.sql is read from Data beside the executable and run as one command.
                cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Schema.sql"));
                cmd.ExecuteNonQuery();
            }

        GlobalFunction.SetDBPath = "LeoMaster";
        GlobalFunction.Lmt = 12964;
        GlobalFunction.Lmt1 = GlobalFunction.Lmt - 2000;

        var set = new SetClass();
        set.DOB.StrToDtType(args[0]);
        set.TOB.StrToTmType(args[1]);
        set.Latitude.StrToLatLongType(args[2]);
        set.Longitude.StrToLatLongType(args[3]);
        set.Zone.StrToLatLongType(args[4]);
        set.TCor = 0;
        GlobalFunction.ActiveSet = set;

        var astro = new Astronomy();
        astro.SetAstroData();

        Console.WriteLine("Chart for {0} {1} at {2} {3}", set.DOB.DateToStr(), set.TOB.TimeToStr(), args[2], args[3]);
        // Only slots 0..9, Lagna to Ketu, are printed.
        for (int i = 0; i < 10; i++)
        {
            double deg = set.PlanetDegree[i];
            // For 125.5 degrees: 125.5 / 30 gives 4, Leo, 5.50 into the sign; 125.5 / 13.333 gives
            // 9, Magha. The % 12 and % 27 map exactly 360 back to index 0.
            Console.WriteLine("{0,-8} {1,8:F3}  {2,-12} {3,6:F2}  {4}{5}", Planets[i], deg, Signs[(int)(deg / 30) % 12], deg % 30,
                Stars[(int)(deg / (360.0 / 27)) % 27], set.Retro[i] == 1 ? "  (R)" : "");
        }

        // The same day number serves sunrise and sunset; TimeStr formats each result.
        double day = astro.Days(set.DOB, set.TOB);
        var t = new TmType();
        Console.WriteLine("Sunrise  {0}", t.TimeStr(astro.SunRise(day)));
        Console.WriteLine("Sunset   {0}", t.TimeStr(astro.SunSet(day)));

        double[] p;
        new Panchang().CallPanchangCalc(set.DOB, out p);
        // A value of 1 in p[3] prints Krishna and any other value Shukla; p[4] is printed as it
        // is.
        Console.WriteLine("Tithi    {0} {1}", p[3] == 1 ? "Krishna" : "Shukla", p[4]);
        Console.WriteLine("Nakshatra {0}", Stars[(int)p[9] % 27]);
        return 0;
    }
}
