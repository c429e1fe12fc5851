/*
 * SetClass holds everything about one chart: the birth inputs, the calculation options, and the
 * tables of results derived from them. The constructor allocates each array at a fixed size, and
 * the Copy methods depend on those sizes when they copy from another instance one element at a
 * time. The four Copy methods each copy a separate group of fields: inputs, options, calculation
 * results and horary data. The calc flags record which result groups are filled, and
 * ReSetAllCalcFlag clears the six of them together. Each Copy method wraps its work in a catch
 * that swallows any exception, so a failure partway leaves the fields already copied holding their
 * new values.
 */
using System;
using System.Drawing;

namespace DallaRa
{
    public class SetClass
    {
        public byte gActiveSetNo;
        /// <summary>
        /// Name through TCorString, with Sex, DOB, TOB, the three LatLongType values, TCor, the
        /// group and customer ids and the three TimeCorr strings, make up the input group that
        /// CopyInputVars copies.
        /// </summary>
        public string Name;
        public string Country;
        public string CountryCode;
        public string City;
        public string State;
        public string StateCode;
        public string District;
        public string TCorString;
        public string GroupName;
        public string GroupPathArray;
        public string CityTimeCorr;
        public string StateTimeCorr;
        public string CountryTimeCorr;
        /// <summary>
        /// The three Temp fields and gActiveSetNo are not copied by any of the Copy methods in this
        /// class.
        /// </summary>
        public string TempCountry;
        public string TempCity;
        public string TempState;
        public byte Sex;
        public byte OptAstPaddhatiType;
        public DtType DOB;
        public TmType TOB;
        public LatLongType Longitude;
        public LatLongType Latitude;
        public LatLongType Zone;
        public double TCor;
        public int GroupId;
        public int CustId;
        public int ParentId;
        public byte[] HoraryPlanet;
        public byte[] HoraryHouse;
        public string HoraryQuestion;
        public string HoraryCategory1;
        public int HoraryCategoryNo;
        public int HoraryQuestionNo;
        public bool OptAshtakVarga;
        public bool OptSunRise;
        public byte OptChartStyle;
        public byte OptMatchingStyle;
        public byte OptVarshphalMethod;
        public short OptPredictionYear;
        public bool OptCalculationMode;
        public byte OptCombustionMode;
        public byte OptCalanderMode;
        public byte OptAshtottariMode;
        public byte OptAstHouse;
        public byte OptAstPlanetOrd;
        public byte OptAstRasiOrd;
        public DtType OptDashaDate;
        /// <summary>
        /// These numeric results are copied by CopyCalculations alongside the per-planet arrays.
        /// </summary>
        public double TotCor;
        public double dTCor;
        public double DayNum;
        public double Dayan;
        public double dLongitude;
        public double dLatitude;
        public double dZone;
        public double Rlst;
        public double Lmt;
        /// <summary>
        /// InitReq is neither copied nor cleared by ReSetAllCalcFlag, unlike the calc flags.
        /// </summary>
        public bool InitReq;
        public bool BCFlag;
        /// <summary>
        /// Bitmap is a reference type, so CopyInputVars leaves both instances pointing at the same
        /// image object.
        /// </summary>
        public Bitmap img;
        /// <summary>
        /// The Force arrays hold 10 entries each, unlike the 13-entry planet arrays.
        /// CopyCalculations does not copy them, and ForceCalcFlag is cleared only by
        /// ReSetAllCalcFlag.
        /// </summary>
        public double[] ForceX;
        public double[] ForceY;
        public double[] ForceZ;
        public double[] ForceR;
        public double[] ForceTheeta;
        public double[] ForcePlanetLatitude;
        public double[] ForcePlanetLongitude;
        public double[] ForceDistance;
        public double[] PlanetMass;
        public bool ForceCalcFlag;
        public double[] RetroDegree;
        public double[] PlanetDistance;
        public double[] PlanetLat;
        public double[] PlanetSpeed;
        public double[] PlanetDegree;
        public byte[] Retro;
        public double[] Speed;
        public byte[] Rasi;
        public byte[] Nakshatra;
        public byte[] Combust;
        public byte[] NakshatraLord;
        public byte[] SubLord;
        public byte[] SubSubLord;
        public byte[] RasiLord;
        public double[] plnZen;
        public bool PlanetDegreeCalcFlag;
        public double[] Cusp;
        public double[] Cusp0;
        public double[] Cusp249;
        public byte[] PlanetIncusp;
        public byte[] PlanetIncusp0;
        public byte[] PlanetIncusp249;
        public byte KPNo;
        /// <summary>
        /// SHAD is 26 rows of 8 and Bhava is 6 rows of 12, and CopyCalculations walks exactly those
        /// bounds.
        /// </summary>
        public double[][] SHAD;
        public double[][] Bhava;
        /// <summary>
        /// The internal calc flags can be read and set only from inside this assembly, but
        /// CopyCalculations copies them together with their tables.
        /// </summary>
        internal bool ShadbalaCalcFlag;
        /// <summary>
        /// PPOS is three levels deep: 8 blocks, each 10 rows of 14 shorts.
        /// </summary>
        public short[][][] PPOS;
        public int[][] SarvAshtak;
        public int[,] Trikona;
        public int[,] Ekadhipatya;
        public int[] RASHIPINDA;
        public int[] GRAHAPINDA;
        public int[] SHODYAPINDA;
        public bool AshtakVargaCalcFlag;
        /// <summary>
        /// ChartMatrix is 16 rows of 10 bytes.
        /// </summary>
        public byte[][] ChartMatrix;
        internal bool ChartMatrixCalcFlag;
        public int[][] FriendTemporary;
        public int[][] FriendPermanent;
        public int[][] FriendFiveFold;
        public int[][] ttklk;
        internal bool FriendshipCalcFlag;
        /// <summary>
        /// Melapak and Dosha run in parallel with 8 entries each. MaleArr, FemaleArr and Value have
        /// 9 entries each.
        /// </summary>
        public float[] Melapak;
        public string[] Dosha;
        public short[] MaleArr;
        public short[] FemaleArr;
        public short[] Value;
        /// <summary>
        /// Tr360 is neither set nor copied by any method in this class.
        /// </summary>
        public double Tr360;

        /// <summary>
        /// Allocates every calculation array (13 entries per planet, 0 = lagna ... 12 = Pluto)
        /// </summary>
        public SetClass()
        {
            RetroDegree = new double[13];
            PlanetDistance = new double[13];
            PlanetLat = new double[13];
            PlanetSpeed = new double[13];
            PlanetDegree = new double[13];
            Retro = new byte[13];
            Speed = new double[13];
            Rasi = new byte[13];
            Nakshatra = new byte[13];
            Combust = new byte[13];
            NakshatraLord = new byte[13];
            SubLord = new byte[13];
            SubSubLord = new byte[13];
            RasiLord = new byte[13];
            plnZen = new double[13];
            Cusp = new double[13];
            Cusp0 = new double[13];
            Cusp249 = new double[13];
            PlanetIncusp = new byte[13];
            PlanetIncusp0 = new byte[13];
            PlanetIncusp249 = new byte[13];
            HoraryPlanet = new byte[6];
            HoraryHouse = new byte[6];
            ForceX = new double[10];
            ForceY = new double[10];
            ForceZ = new double[10];
            ForceR = new double[10];
            ForceTheeta = new double[10];
            ForcePlanetLatitude = new double[10];
            ForcePlanetLongitude = new double[10];
            ForceDistance = new double[10];
            PlanetMass = new double[10];
            // Jagged builds each row as a separate array, so SHAD[0] through SHAD[25] are distinct
            // 8-element arrays rather than one block.
            SHAD = Jagged<double>(26, 8);
            Bhava = Jagged<double>(6, 12);
            // PPOS gets its outer 8 slots first, and then each slot is filled with its own
            // 10-by-14 jagged table.
            PPOS = new short[8][][];
            for (int i = 0; i < PPOS.Length; i++)
                PPOS[i] = Jagged<short>(10, 14);
            SarvAshtak = Jagged<int>(10, 14);
            // Trikona and Ekadhipatya are rectangular arrays, indexed [row, column], while
            // SarvAshtak of the same 10-by-14 shape is jagged.
            Trikona = new int[10, 14];
            Ekadhipatya = new int[10, 14];
            RASHIPINDA = new int[10];
            GRAHAPINDA = new int[10];
            SHODYAPINDA = new int[10];
            ChartMatrix = Jagged<byte>(16, 10);
            FriendTemporary = Jagged<int>(10, 10);
            FriendPermanent = Jagged<int>(10, 10);
            FriendFiveFold = Jagged<int>(10, 10);
            ttklk = Jagged<int>(10, 10);
            Melapak = new float[8];
            Dosha = new string[8];
            MaleArr = new short[9];
            FemaleArr = new short[9];
            Value = new short[9];
        }

        /// <summary>
        /// Jagged allocates the outer array and then a fresh inner array for every row, with every
        /// element at its default value. For example, Jagged&lt;double&gt;(6, 12) gives 6 rows of
        /// 12 zeros. With rows equal to 0 the loop never runs and an empty outer array is returned.
        /// </summary>
        private static T[][] Jagged<T>(int rows, int columns)
        {
            T[][] a = new T[rows][];
            for (int i = 0; i < rows; i++)
                a[i] = new T[columns];
            return a;
        }

        /// <summary>
        /// CopyInputVars assigns each input field from obj. The parameter is passed by ref but is
        /// only read, so the caller's variable is never reassigned. If obj is null, the first
        /// access throws, the catch swallows it, and nothing is copied.
        /// </summary>
        public void CopyInputVars(ref SetClass obj)
        {
            try
            {
                Name = obj.Name;
                Country = obj.Country;
                CountryCode = obj.CountryCode;
                City = obj.City;
                State = obj.State;
                StateCode = obj.StateCode;
                District = obj.District;
                TCorString = obj.TCorString;
                Sex = obj.Sex;
                DOB = obj.DOB;
                TOB = obj.TOB;
                Latitude = obj.Latitude;
                Longitude = obj.Longitude;
                Zone = obj.Zone;
                TCor = obj.TCor;
                img = obj.img;
                ParentId = obj.ParentId;
                GroupId = obj.GroupId;
                CustId = obj.CustId;
                GroupName = obj.GroupName;
                GroupPathArray = obj.GroupPathArray;
                CountryTimeCorr = obj.CountryTimeCorr;
                CityTimeCorr = obj.CityTimeCorr;
                StateTimeCorr = obj.StateTimeCorr;
                BCFlag = obj.BCFlag;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// CopyAstroOptions copies the option fields from obj by plain assignment. None of the calc
        /// flags are touched, so results computed under the old options stay marked as computed.
        /// </summary>
        public void CopyAstroOptions(ref SetClass obj)
        {
            try
            {
                OptCalculationMode = obj.OptCalculationMode;
                OptAshtakVarga = obj.OptAshtakVarga;
                OptSunRise = obj.OptSunRise;
                OptChartStyle = obj.OptChartStyle;
                OptMatchingStyle = obj.OptMatchingStyle;
                OptVarshphalMethod = obj.OptVarshphalMethod;
                OptPredictionYear = obj.OptPredictionYear;
                OptDashaDate = obj.OptDashaDate;
                OptAstPaddhatiType = obj.OptAstPaddhatiType;
                OptCombustionMode = obj.OptCombustionMode;
                OptAshtottariMode = obj.OptAshtottariMode;
                OptCalanderMode = obj.OptCalanderMode;
                OptAstHouse = obj.OptAstHouse;
                OptAstPlanetOrd = obj.OptAstPlanetOrd;
                OptAstRasiOrd = obj.OptAstRasiOrd;
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// CopyCalculations copies results into this instance's existing arrays element by element,
        /// so each instance keeps its own storage. It requires both instances to have the array
        /// sizes set up by the constructor. If obj has a shorter array, the copy throws there and
        /// stops, and the arrays earlier in the method stay copied. The Force arrays and
        /// ForceCalcFlag are not part of this copy.
        /// </summary>
        public void CopyCalculations(ref SetClass obj)
        {
            try
            {
                DayNum = obj.DayNum;
                Dayan = obj.Dayan;
                dLongitude = obj.dLongitude;
                dLatitude = obj.dLatitude;
                dZone = obj.dZone;
                Rlst = obj.Rlst;
                Lmt = obj.Lmt;
                dTCor = obj.dTCor;
                TotCor = obj.TotCor;
                // Cnt runs from 0 to 12 inclusive, which covers all 13 slots of the per-planet
                // arrays.
                for (byte Cnt = 0; Cnt <= 12; Cnt++)
                {
                    PlanetDegree[Cnt] = obj.PlanetDegree[Cnt];
                    Retro[Cnt] = obj.Retro[Cnt];
                    Cusp[Cnt] = obj.Cusp[Cnt];
                    PlanetIncusp[Cnt] = obj.PlanetIncusp[Cnt];
                    RetroDegree[Cnt] = obj.RetroDegree[Cnt];
                    PlanetDistance[Cnt] = obj.PlanetDistance[Cnt];
                    PlanetLat[Cnt] = obj.PlanetLat[Cnt];
                    PlanetSpeed[Cnt] = obj.PlanetSpeed[Cnt];
                    Speed[Cnt] = obj.Speed[Cnt];
                    Rasi[Cnt] = obj.Rasi[Cnt];
                    Nakshatra[Cnt] = obj.Nakshatra[Cnt];
                    Combust[Cnt] = obj.Combust[Cnt];
                    NakshatraLord[Cnt] = obj.NakshatraLord[Cnt];
                    RasiLord[Cnt] = obj.RasiLord[Cnt];
                    SubLord[Cnt] = obj.SubLord[Cnt];
                    SubSubLord[Cnt] = obj.SubSubLord[Cnt];
                    plnZen[Cnt] = obj.plnZen[Cnt];
                    SubSubLord[Cnt] = obj.SubSubLord[Cnt];
                    Cusp[Cnt] = obj.Cusp[Cnt];
                    Cusp0[Cnt] = obj.Cusp0[Cnt];
                    Cusp249[Cnt] = obj.Cusp249[Cnt];
                    PlanetIncusp[Cnt] = obj.PlanetIncusp[Cnt];
                    PlanetIncusp0[Cnt] = obj.PlanetIncusp0[Cnt];
                    PlanetIncusp249[Cnt] = obj.PlanetIncusp249[Cnt];
                    KPNo = obj.KPNo;
                }
                PlanetDegreeCalcFlag = obj.PlanetDegreeCalcFlag;
                // The loop bounds 26 and 8 match the shape of SHAD set up in the constructor.
                for (int Cnt = 0; Cnt < 26; Cnt++)
                {
                    for (int Cnt2 = 0; Cnt2 < 8; Cnt2++)
                        SHAD[Cnt][Cnt2] = obj.SHAD[Cnt][Cnt2];
                }
                for (int Cnt = 0; Cnt < 6; Cnt++)
                {
                    for (int Cnt2 = 0; Cnt2 < 12; Cnt2++)
                        Bhava[Cnt][Cnt2] = obj.Bhava[Cnt][Cnt2];
                }
                ShadbalaCalcFlag = obj.ShadbalaCalcFlag;
                for (int Cnt = 0; Cnt < 10; Cnt++)
                {
                    for (int Cnt2 = 0; Cnt2 < 14; Cnt2++)
                        SarvAshtak[Cnt][Cnt2] = obj.SarvAshtak[Cnt][Cnt2];
                }
                // Each of the 8 PPOS blocks is copied over its full 10-by-14 extent.
                for (int Cnt = 0; Cnt < 8; Cnt++)
                {
                    for (int Cnt2 = 0; Cnt2 < 10; Cnt2++)
                    {
                        for (int Cnt3 = 0; Cnt3 < 14; Cnt3++)
                            PPOS[Cnt][Cnt2][Cnt3] = obj.PPOS[Cnt][Cnt2][Cnt3];
                    }
                }
                for (int Cnt = 0; Cnt < 10; Cnt++)
                {
                    for (int Cnt2 = 0; Cnt2 < 14; Cnt2++)
                    {
                        Trikona[Cnt, Cnt2] = obj.Trikona[Cnt, Cnt2];
                        Ekadhipatya[Cnt, Cnt2] = obj.Ekadhipatya[Cnt, Cnt2];
                    }
                }
                for (int Cnt = 0; Cnt < 10; Cnt++)
                {
                    RASHIPINDA[Cnt] = obj.RASHIPINDA[Cnt];
                    GRAHAPINDA[Cnt] = obj.GRAHAPINDA[Cnt];
                    SHODYAPINDA[Cnt] = obj.SHODYAPINDA[Cnt];
                }
                AshtakVargaCalcFlag = obj.AshtakVargaCalcFlag;
                for (int Cnt = 0; Cnt < 16; Cnt++)
                {
                    for (int cnt2 = 0; cnt2 < 10; cnt2++)
                        ChartMatrix[Cnt][cnt2] = obj.ChartMatrix[Cnt][cnt2];
                }
                ChartMatrixCalcFlag = obj.ChartMatrixCalcFlag;

                // Unlike the other tables, the four friendship tables are replaced with new
                // 10-by-10 arrays before they are filled. Code that still holds the previous array
                // objects keeps the old values, and the copy loop below fills only the new arrays.
                FriendFiveFold = new int[10][];
                for (var i = 0; i < FriendFiveFold.Length; i++)
                {
                    FriendFiveFold[i] = new int[10];
                }
                FriendPermanent = new int[10][];
                for (var i = 0; i < FriendPermanent.Length; i++)
                {
                    FriendPermanent[i] = new int[10];
                }
                FriendTemporary = new int[10][];
                for (var i = 0; i < FriendTemporary.Length; i++)
                {
                    FriendTemporary[i] = new int[10];
                }
                ttklk = new int[10][];
                for (var i = 0; i < ttklk.Length; i++)
                {
                    ttklk[i] = new int[10];
                }
                for (int Cnt = 0; Cnt < 10; Cnt++)
                {
                    for (int cnt2 = 0; cnt2 < 10; cnt2++)
                    {
                        FriendFiveFold[Cnt][cnt2] = obj.FriendFiveFold[Cnt][cnt2];
                        FriendPermanent[Cnt][cnt2] = obj.FriendPermanent[Cnt][cnt2];
                        FriendTemporary[Cnt][cnt2] = obj.FriendTemporary[Cnt][cnt2];
                        ttklk[Cnt][cnt2] = obj.ttklk[Cnt][cnt2];
                    }
                }
                FriendshipCalcFlag = obj.FriendshipCalcFlag;
                // Dosha holds strings, so this copies references to them. Strings are immutable,
                // so changing one instance later cannot alter the other.
                for (int Cnt = 0; Cnt < 8; Cnt++)
                {
                    Melapak[Cnt] = obj.Melapak[Cnt];
                    Dosha[Cnt] = obj.Dosha[Cnt];
                }
                for (int Cnt = 0; Cnt < 9; Cnt++)
                {
                    MaleArr[Cnt] = obj.MaleArr[Cnt];
                    FemaleArr[Cnt] = obj.FemaleArr[Cnt];
                    Value[Cnt] = obj.Value[Cnt];
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// CopyHoraryData always copies the question text and numbers. The two byte arrays are
        /// copied only when obj.HoraryHouse is non-null; otherwise this instance keeps its current
        /// arrays.
        /// </summary>
        public void CopyHoraryData(ref SetClass obj)
        {
            try
            {
                HoraryQuestion = obj.HoraryQuestion;
                HoraryCategory1 = obj.HoraryCategory1;
                HoraryCategoryNo = obj.HoraryCategoryNo;
                HoraryQuestionNo = obj.HoraryQuestionNo;
                if (obj.HoraryHouse != null)
                {
                    // Fresh 6-byte arrays are made, and then obj.HoraryHouse.Length entries are
                    // copied into them. For example, a length of 4 copies slots 0 to 3 and leaves
                    // slots 4 and 5 at zero. A length above 6, or a HoraryPlanet shorter than
                    // HoraryHouse, throws partway, and the catch leaves a partly filled copy.
                    HoraryHouse = new byte[6];
                    HoraryPlanet = new byte[6];
                    for (byte Cnt = 0; Cnt < obj.HoraryHouse.Length; Cnt++)
                    {
                        HoraryHouse[Cnt] = obj.HoraryHouse[Cnt];
                        HoraryPlanet[Cnt] = obj.HoraryPlanet[Cnt];
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// ReSetAllCalcFlag clears all six calc flags, including the internal ones and
        /// ForceCalcFlag, but leaves the result arrays themselves unchanged.
        /// </summary>
        public void ReSetAllCalcFlag()
        {
            PlanetDegreeCalcFlag = false;
            AshtakVargaCalcFlag = false;
            ChartMatrixCalcFlag = false;
            FriendshipCalcFlag = false;
            ShadbalaCalcFlag = false;
            ForceCalcFlag = false;
        }
    }
}
