/*
 * Computes house cusps, house placements and ruling planets for the chart held in the shared
 * GlobalFunction.ActiveSet. It reads planet data from that set and writes cusps and placements
 * back into it. CuspCal builds Placidus cusps and assigns each planet to a house. CalcCuspDetails
 * derives each cusp's sign and lords from those cusps, and the occupant, owner and significator
 * tables are built on top of that. The chalit methods need Cusp[1] and Cusp[10] to be set already.
 * Public Call methods recompute and then copy results out, mostly indexed 1 to 12 with signs made
 * zero-based. Most of them catch and discard exceptions, so outputs keep whatever was assigned
 * before the failure.
 */
using System;

namespace DallaRa
{
    public partial class House_KP
    {
        /// <summary>
        /// Middle longitude of houses 1 to 12, in degrees 0 to 360, filled by CalcBhavaChalit.
        /// Index 0 is unused. The array stays null until that method has run.
        /// </summary>
        internal double[] bhavaMiddle;
        /// <summary>
        /// Start longitude of houses 1 to 12, in degrees 0 to 360, filled by CalcBhavaChalit
        /// alongside bhavaMiddle.
        /// </summary>
        internal double[] bhavaStart;
        /// <summary>
        /// This array and the next three hold each cusp's sign, star, sub-star and sub-sub lords,
        /// filled together by CalcCuspDetails. Index 0 holds the lords of the ascendant degree
        /// PlanetDegree[0]; indexes 1 to 12 hold the cusps.
        /// </summary>
        internal byte[] cuspLord;
        internal byte[] cuspNakshatraLord;
        internal byte[] cuspSubSubLord;
        internal byte[] cuspSubLord;
        /// <summary>
        /// One-based sign (1 to 12) of each cusp. Index 0 is copied from ActiveSet.Rasi[0].
        /// </summary>
        internal byte[] cuspRasi;
        /// <summary>
        /// Sign that each planet 1 to 12 is shifted to by the 60° test in CalcChalitPositions.
        /// Index 0 holds the ascendant's sign.
        /// </summary>
        internal byte[] chalitRasi;
        /// <summary>
        /// Sign number that CalcChalitPositions derives from each planet's house in PlanetIncusp,
        /// counted from the ascendant's sign.
        /// </summary>
        internal byte[] chalitHouse;
        /// <summary>
        /// Sign lord of each cusp's sign. It is reallocated on every CalcCuspOccupants call, so
        /// arrays handed out earlier are not rewritten.
        /// </summary>
        internal byte[] cuspOwner;
        /// <summary>
        /// Indexed by planet 1 to 9. This field and the next are filled by CalcCuspSignStarLords;
        /// index 0 stays null.
        /// </summary>
        internal string[] cuspSignLords;
        internal string[] cuspStarLords;
        /// <summary>
        /// Jagged significator tables kept after CallPlanetSignCalc (one row per planet) and
        /// CallHouseSignCalc (one row per house).
        /// </summary>
        private sbyte[][] planetSignificators;
        private sbyte[][] houseSignificators;

        /// <summary>
        /// One row per cusp 1 to 12. Columns 1 to 9 hold the numbers of the planets in that house,
        /// in ascending order. Column 0 and any unused slots stay 0, so the first 0 after column 0
        /// ends the list. These three tables are created once and cleared in place, and the Call
        /// methods hand out the same instances.
        /// </summary>
        internal byte[,] cuspOccupants = new byte[13, 10];

        /// <summary>
        /// Same layout as cuspOccupants: for each cusp, the planets whose star lord is that cusp's
        /// sign lord.
        /// </summary>
        internal byte[,] starOwners = new byte[13, 10];

        /// <summary>
        /// Same layout: for each cusp, the planets whose star lord is one of that cusp's occupants.
        /// </summary>
        internal byte[,] starOccupants = new byte[13, 10];

        /// <summary>
        /// Per-cusp arrays get 13 slots so cusps can use indexes 1 to 12 directly. The string
        /// arrays get 10 slots for planets 1 to 9. cuspOwner, bhavaStart and bhavaMiddle are left
        /// null until CalcCuspOccupants or CalcBhavaChalit allocates them.
        /// </summary>
        public House_KP()
        {
            cuspRasi = new byte[13];
            cuspSubLord = new byte[13];
            cuspSubSubLord = new byte[13];
            cuspLord = new byte[13];
            cuspNakshatraLord = new byte[13];
            chalitRasi = new byte[13];
            chalitHouse = new byte[13];
            cuspSignLords = new string[10];
            cuspStarLords = new string[10];

        }
        /// <summary>
        /// Returns the start and middle of each house, split into a zero-based sign and the degree
        /// within that sign. For example, a start at 125.5° gives sign 4 and 5.5°. Index 0 of each
        /// output stays 0. If an exception occurs, the outputs keep whatever was allocated and
        /// filled up to that point.
        /// </summary>
        public void CallChalitDegreesCalc(out double[] pBhavaMiddle, out double[] pBhavaStart, out Byte[] pBhavaStartRasi, out Byte[] pBhavaMiddleRasi)
        {
            pBhavaMiddle = null;
            pBhavaStart = null;
            pBhavaStartRasi = null;
            pBhavaMiddleRasi = null;
          
            try
              {

            pBhavaStartRasi = new Byte[13];
            pBhavaMiddleRasi = new Byte[13];
            pBhavaMiddle = new Double[13];
            pBhavaStart = new Double[13];   

         // Works from the current Cusp[1] and Cusp[10] and does not call CuspCal, so an earlier
         // CuspCal or CalcCuspDetails must already have set the cusps.
         CalcBhavaChalit(GlobalFunction.ActiveSet.Cusp[1], GlobalFunction.ActiveSet.Cusp[10]);

        for (int jo = 1; jo <= 12; jo++)
        {
            // floor(deg / 30) + 1 - 1 gives the zero-based sign: 0 for 0° to 30°, up to 11 for
            // 330° to 360°.
            pBhavaStartRasi[jo] = (byte)(Math.Floor(bhavaStart[jo] / 30) + 1 - 1);
            pBhavaMiddleRasi[jo] = (byte)(Math.Floor(bhavaMiddle[jo] / 30) + 1 - 1);
            pBhavaStart[jo] = Astronomy.Modulo(bhavaStart[jo], 30);
            pBhavaMiddle[jo] = Astronomy.Modulo(bhavaMiddle[jo], 30);
        }
        
        }
        catch(Exception ex)
    {
    }
        }

        /// <summary>
        /// Splits the zodiac into 12 unequal houses. The ascendant is the middle of house 1 and MC
        /// + 180 is the middle of house 4. Houses 7 to 12 are the opposites of houses 1 to 6. Both
        /// arrays are replaced on each call.
        /// </summary>
        internal void CalcBhavaChalit(double ascendant, double midHeaven)
        {
            try{

            this.bhavaMiddle = new double[13];
            this.bhavaStart = new double[13];


            // One sixth of the arc from the MC forward to the ascendant, wrapped to 0 to 360. For
            // example, ascendant 100° and MC 0° give 16.667°. From the middle of house 1 to the
            // middle of house 4, each half-house step is 30 minus this span; from the middle of
            // house 4 to the start of house 7, each step equals the span.
            double houseSpan = Astronomy.Modulo(ascendant - midHeaven, 360) / 6;

            bhavaStart[1] = Astronomy.Modulo(ascendant - houseSpan, 360);
            bhavaMiddle[1] = Astronomy.Modulo(ascendant, 360);

            // Trace with span 16.667: start 2 is 113.33, middle 2 is 126.67, start 3 is 140,
            // middle 3 is 153.33, start 4 is 166.67. One more step reaches 180, which matches the
            // MC + 180 set below.
            bhavaStart[2] = Astronomy.Modulo(ascendant + 30 - houseSpan, 360);
            bhavaMiddle[2] = Astronomy.Modulo(bhavaStart[2] + 30 - houseSpan, 360);
            bhavaStart[3] = Astronomy.Modulo(bhavaMiddle[2] + 30 - houseSpan, 360);
            bhavaMiddle[3] = Astronomy.Modulo(bhavaStart[3] + 30 - houseSpan, 360);
            bhavaStart[4] = Astronomy.Modulo(bhavaMiddle[3] + 30 - houseSpan, 360);

            // Set directly rather than stepped. The stepped value would agree, because six steps
            // of (30 - span) add up to 180 minus (ascendant - MC).
            bhavaMiddle[4] = Astronomy.Modulo((midHeaven + 180), 360);

            // Steps of the full span continue from the middle of house 4. In the trace, start 5 is
            // 196.67 and middle 6 is 246.67; adding one more span gives 263.33, which is start 1
            // (83.33) plus 180.
            bhavaStart[5] = Astronomy.Modulo(bhavaMiddle[4] + houseSpan, 360);
            bhavaMiddle[5] = Astronomy.Modulo(bhavaStart[5] + houseSpan, 360);
            bhavaStart[6] = Astronomy.Modulo(bhavaMiddle[5] + houseSpan, 360);
            bhavaMiddle[6] = Astronomy.Modulo(bhavaStart[6] + houseSpan, 360);



            // Each house 7 to 12 is the house six earlier rotated by 180°.
            for (short house = 7; house <= 12; house++)
            {
                int index = (int)house;
                bhavaStart[house] = Astronomy.Modulo(((double)bhavaStart[index - 6] + 180), 360);
                bhavaMiddle[house] = Astronomy.Modulo(((double)bhavaMiddle[index - 6] + 180), 360);
            }

            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Fills chalitRasi and chalitHouse for indexes 1 to 12. It first refreshes the house
        /// starts from the current cusps, so it relies on cusps set by an earlier CuspCal.
        /// </summary>
        internal void CalcChalitPositions()
        {
            try{
            CalcBhavaChalit(GlobalFunction.ActiveSet.Cusp[1], GlobalFunction.ActiveSet.Cusp[10]);
            byte ascendantRasi;
            // When KP mode has a nonzero KP number, CuspCal took that number's degree as the
            // ascendant, so the ascendant's one-based sign is read from Cusp[1]. Otherwise the
            // chart's own Rasi[0] is used.
            if ((GlobalFunction.gPackageType == GlobalFunction.JyotishMode.KotamicsSystem) && (GlobalFunction.ActiveSet.KPNo != 0))
            {
                ascendantRasi = (byte)(Math.Floor(GlobalFunction.ActiveSet.Cusp[1] / 30) + 1);
            }
            else
            {
                ascendantRasi = GlobalFunction.ActiveSet.Rasi[0];
            }
            chalitRasi[0] = ascendantRasi;
            for (int i = 1; i <= 12; i++)
            {
                // House counted by sign from the ascendant sign, from 1 to 12. For example, a
                // planet in sign 7 with an ascendant in sign 5 falls in house 3.
                int house = (int)Astronomy.Modulo((GlobalFunction.ActiveSet.Rasi[i] - ascendantRasi), 12.0) + 1;
                int startHouse = house;
                // fromStart is the arc from that house's start to the planet; toNext is the arc
                // from the planet to the next house's start. Both are brought into 0 to 360 by the
                // two checks below.
                double fromStart = GlobalFunction.ActiveSet.PlanetDegree[i] - this.bhavaStart[startHouse];
                int nextHouse = startHouse + 1;
                if (nextHouse > 12)
                {
                    nextHouse = 1;
                }
                double toNext = (this.bhavaStart[nextHouse] - GlobalFunction.ActiveSet.PlanetDegree[i]);
                if (fromStart < 0.0)
                {
                    fromStart += 360;
                }
                if (toNext < 0.0)
                {
                    toNext += 360;
                }
                // A planet more than 60° past its house start moves back one sign, with 1 wrapping
                // to 12. A planet more than 60° short of the next house start moves forward one
                // sign, with 12 wrapping to 1. Otherwise it keeps its sign. When both arcs exceed
                // 60°, only the first test applies.
                if (fromStart > 60)
                {
                    chalitRasi[i] = (byte)(GlobalFunction.ActiveSet.Rasi[i] - 1);
                    if (chalitRasi[i] == 0)
                    {
                        chalitRasi[i] = 12;
                    }
                }
                else if (toNext > 60)
                {
                    chalitRasi[i] = (byte)(GlobalFunction.ActiveSet.Rasi[i] + 1);
                    if (chalitRasi[i] > 12)
                    {
                        chalitRasi[i] = 1;
                    }
                }
                else
                {
                    chalitRasi[i] = (byte)GlobalFunction.ActiveSet.Rasi[i];
                }
                // Converts the planet's house into a sign number counted from the ascendant sign.
                // House 1 gives Rasi[0]; house 3 with Rasi[0] = 5 gives (3 + 5 - 2) mod 12 + 1 =
                // 7.
                chalitHouse[i] = (byte)(Astronomy.Modulo((GlobalFunction.ActiveSet.PlanetIncusp[i] + GlobalFunction.ActiveSet.Rasi[0]) - 2, 12) + 1);
            }
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// bhavaMiddle[10] is the middle of house 4 plus 180, which is Cusp[10] wrapped into 0 to
        /// 360. The method returns its zero-based sign, its degree within the sign, its zero-based
        /// nakshatra and its three lords. All outputs stay 0 if an exception occurs.
        /// </summary>
        public void CallMidHeavenDegreesCalc(out double pBhavaMiddle, out Byte pBhavaMiddleRasi, out Byte pBhaveNakshatra, out Byte pBhaveRasiLord, out Byte pBhaveNakshatraLord, out Byte pBhavaSubLord)
        {
            pBhavaMiddle = 0;
            pBhavaMiddleRasi = 0;
            pBhaveNakshatra = 0;
            pBhavaSubLord = 0;
            pBhaveNakshatraLord = 0;
            pBhaveRasiLord = 0;

            try
               {
                   
           CalcBhavaChalit(GlobalFunction.ActiveSet.Cusp[1], GlobalFunction.ActiveSet.Cusp[10]);

           pBhavaMiddleRasi = (byte)(Math.Floor(bhavaMiddle[10] / 30) + 1 - 1);
           pBhavaMiddle = Astronomy.Modulo(bhavaMiddle[10], 30);

           // Multiplying by 3/40 divides by 13⅓, the width of one nakshatra. For example, 200°
           // gives floor(15) = 15.
           pBhaveNakshatra = (byte)(Math.Floor(bhavaMiddle[10] * 3 / 40) + 1 - 1);
           Astronomy astronomy = new Astronomy();


           astronomy.SignStarSubLords(bhavaMiddle[10], out pBhaveRasiLord, out pBhaveNakshatraLord, out pBhavaSubLord);
           return;
           }
           catch(Exception ex)
           {
           }
        }


        /// <summary>
        /// Works like CallChalitDegreesCalc, and also gives the zero-based nakshatra and the sign,
        /// star and sub lords of both the start and the middle of every house. A single Astronomy
        /// instance serves all 24 lookups.
        /// </summary>
        public void CallChalitDegreesCalc1(out double[] pBhavaMiddle, out double[] pBhavaStart, out Byte[] pBhavaStartRasi, out Byte[] pBhavaMiddleRasi, out Byte[] pBhaveStartNakshatra, out Byte[] pBhaveStartNakshatraLord, out Byte[] pBhavaStartRasiLord, out Byte[] pBhavaStartSubLord, out Byte[] pBhaveMiddleNakshatra, out Byte[] pBhaveMiddleNakshatraLord, out Byte[] pBhavaMiddleRasiLord, out Byte[] pBhavaMiddleSubLord)
        {
            pBhavaMiddle = null;
            pBhavaStart = null;
            pBhavaStartRasi = null;
            pBhavaMiddleRasi = null;
            pBhaveStartNakshatra = null;
            pBhaveStartNakshatraLord = null;
            pBhavaStartRasiLord = null;
            pBhaveMiddleNakshatra = null;
            pBhaveMiddleNakshatraLord = null;
            pBhavaMiddleRasiLord = null;
            pBhavaStartSubLord = null;
            pBhavaMiddleSubLord = null;
            
           
                try{
                 
            pBhavaStartRasi = new Byte[13];
            pBhavaMiddleRasi = new Byte[13];
            pBhavaMiddle = new Double[13];
            pBhavaStart = new Double[13];
            pBhaveStartNakshatra = new Byte[13];
            pBhaveStartNakshatraLord = new Byte[13];
            pBhavaStartRasiLord = new Byte[13];
            pBhavaStartSubLord = new Byte[13];
            pBhaveMiddleNakshatra = new Byte[13];
            pBhaveMiddleNakshatraLord = new Byte[13];
            pBhavaMiddleRasiLord = new Byte[13];
            pBhavaMiddleSubLord = new Byte[13];

            Astronomy astronomy = new Astronomy();

            CalcBhavaChalit(GlobalFunction.ActiveSet.Cusp[1], GlobalFunction.ActiveSet.Cusp[10]);
            // Scratch outputs reused by each lookup. Every SignStarSubLords call overwrites all
            // three before they are copied into the result arrays.
            System.Byte pRaasiLord, pNakshatraLord, pSubLord;

            for (int jo = 1; jo <= 12; jo++)
            {
                pBhavaStartRasi[jo] = (byte)(Math.Floor(bhavaStart[jo] / 30) + 1 - 1);
                pBhavaMiddleRasi[jo] = (byte)(Math.Floor(bhavaMiddle[jo] / 30) + 1 - 1);
                pBhavaStart[jo] = Astronomy.Modulo(bhavaStart[jo], 30);
                pBhavaMiddle[jo] = Astronomy.Modulo(bhavaMiddle[jo], 30);

                pBhaveStartNakshatra[jo] = (byte)(Math.Floor(bhavaStart[jo] * 3 / 40) + 1 - 1);
                astronomy.SignStarSubLords(bhavaStart[jo], out pRaasiLord, out pNakshatraLord, out pSubLord);
                pBhavaStartRasiLord[jo] = pRaasiLord;
                pBhaveStartNakshatraLord[jo] = pNakshatraLord;
                pBhavaStartSubLord[jo] = pSubLord;

                pBhaveMiddleNakshatra[jo] = (byte)(Math.Floor(bhavaMiddle[jo] * 3 / 40) + 1 - 1);
                astronomy.SignStarSubLords(bhavaMiddle[jo], out pRaasiLord, out pNakshatraLord, out pSubLord);
                pBhavaMiddleRasiLord[jo] = pRaasiLord;
                pBhaveMiddleNakshatraLord[jo] = pNakshatraLord;
                pBhavaMiddleSubLord[jo] = pSubLord;


            }
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds the cusp tables in dependency order. CalcCuspDetails refreshes cusps, cuspRasi
        /// and PlanetIncusp first. Owners come from cuspRasi and occupants from PlanetIncusp. Star
        /// owners and star occupants are built last because they read those two earlier results.
        /// </summary>
        internal void CalcCuspOccupants()
        {
           
            try{
            // A fresh owner array on each run, so an array handed out by an earlier CallOwnerCalc
            // keeps its values.
            this.cuspOwner = new byte[13];
            CalcCuspDetails();
           

            for (int i = 1; i <= 12; i++)
            {
                this.cuspOwner[i] = Astronomy.RLord(this.cuspRasi[i]);
            }

            // The 2D tables persist between calls, so they must be cleared. Otherwise a house with
            // fewer occupants than on the last run would keep old planet numbers in its trailing
            // slots.
            for (int i = 0; i <= 12; i++)
            {
                for (int j = 0; j <= 9; j++)
                {
                    this.cuspOccupants[i, j] = 0;
                }
            }

            for (int i = 1; i <= 12; i++)
            {
                // The count starts at 1, so column 0 stays 0. Nine planets at most bring it to
                // index 9, the last column.
                int occupantCount = 1;
                for (int j = 1; j <= 9; j++)
                {
                    if (GlobalFunction.ActiveSet.PlanetIncusp[j] == i)
                    {
                        this.cuspOccupants[i, occupantCount] = (byte)j;
                        occupantCount++;
                    }
                }
            }
            for (int i = 0; i <= 12; i++)
            {
                for (int j = 0; j <= 9; j++)
                {
                    this.starOwners[i, j] = 0;
                    this.starOccupants[i, j] = 0;
                }
            }
            for (int i = 1; i <= 12; i++)
            {
                int ownerCount = 1;
                for (int j = 1; j <= 9; j++)
                {
                    // Planet j qualifies when its star lord equals the sign lord of cusp i.
                    if (GlobalFunction.ActiveSet.NakshatraLord[j] == this.cuspOwner[i])
                    {
                        this.starOwners[i, ownerCount] = (byte)j;
                        ownerCount++;
                    }
                }
            }
            for (int i = 1; i <= 12; i++)
            {
                int starCount = 1;
                for (int j = 1; j <= 9; j++)
                {
                    // Planet j qualifies when its star lord matches any entry in cusp i's occupant
                    // row. The break keeps each planet listed at most once per cusp.
                    for (int k = 0; k <= 8; k++)
                    {
                        if (GlobalFunction.ActiveSet.NakshatraLord[j] == this.cuspOccupants[i, k])
                        {
                            this.starOccupants[i, starCount] = (byte)j;
                            starCount++;
                            break;
                        }
                    }
                }
            }
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Recomputes the cusps through CuspCal, using ActiveSet.KPNo in KP mode or 0 for the chart
        /// ascendant, and then derives each cusp's one-based sign and four lords.
        /// </summary>
        internal void CalcCuspDetails()
        {
            try{
            Astronomy astronomy = new Astronomy();

            Byte[] alOwner = new Byte[13]; ;

            if (GlobalFunction.gPackageType == GlobalFunction.JyotishMode.KotamicsSystem)
            {
                CuspCal(GlobalFunction.ActiveSet.KPNo);
            }
            else
            {
                CuspCal(0);
            }
            cuspRasi[0] = GlobalFunction.ActiveSet.Rasi[0];
            // The ascendant slot is set to house 1 after CuspCal has filled houses for planets 1
            // to 12.
            GlobalFunction.ActiveSet.PlanetIncusp[0] = 1;
            astronomy.SignStarSubSubLords(GlobalFunction.ActiveSet.PlanetDegree[0], out cuspLord[0], out cuspNakshatraLord[0], out cuspSubLord[0], out cuspSubSubLord[0]);

            for (byte cusp = 1; cusp <= 12; cusp++)
            {
                // One-based sign of the cusp. For example, a cusp at 45° gives floor(1.5) + 1 = 2.
                cuspRasi[cusp] = (byte)(Math.Floor(GlobalFunction.ActiveSet.Cusp[cusp] / 30) + 1);
                alOwner[cusp] = (byte)(Math.Floor(GlobalFunction.ActiveSet.Cusp[cusp] * 3 / 40) + 1);
                astronomy.SignStarSubSubLords(GlobalFunction.ActiveSet.Cusp[cusp], out cuspLord[cusp], out cuspNakshatraLord[cusp], out cuspSubLord[cusp], out cuspSubSubLord[cusp]);
            }
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Computes the cusps, then each planet's house. KPNo 0 uses the chart's ascendant degree
        /// PlanetDegree[0]; any other value uses the degree from GetKPNumberDegree. Cusps and
        /// houses are also saved into the 0 or 249 slots.
        /// </summary>
        public void CuspCal(short KPNo)
        {
            try
            {

            if (KPNo == 0)
            {
                CalcPlacidusCusps(GlobalFunction.ActiveSet.PlanetDegree[0], GlobalFunction.ActiveSet.DayNum, GlobalFunction.ActiveSet.dLatitude, GlobalFunction.ActiveSet.Dayan);
                StoreCusps(0);
            }
            else
            {
                CalcPlacidusCusps(GetKPNumberDegree(KPNo), GlobalFunction.ActiveSet.DayNum, GlobalFunction.ActiveSet.dLatitude, GlobalFunction.ActiveSet.Dayan);
                StoreCusps(GlobalFunction.ActiveSet.KPNo);
            }

            // For each planet 1 to 12, this loop finds the cusp j whose span from Cusp[j] to the
            // next cusp contains the planet's degree. nextCusp is j mod 12 + 1, so cusp 12 pairs
            // with cusp 1.
            for (int i = 1; i <= 12; i++)
            {
                for (int j = 1; j <= 12; j++)
                {
                    double planetDegree = GlobalFunction.ActiveSet.PlanetDegree[i];
                    int nextCusp = (int)Astronomy.Modulo((double)j, 12) + 1;
                    double cuspStart = GlobalFunction.ActiveSet.Cusp[j];
                    double cuspEnd = GlobalFunction.ActiveSet.Cusp[nextCusp];
                    // Handles a span that crosses 0°. For example, with cusp 12 at 350° and cusp 1
                    // at 20°, the end becomes 380°, and a planet at 5° becomes 365°, which falls
                    // inside. Planets at 180° or more keep their degree and are compared against
                    // 350°.
                    if (GlobalFunction.ActiveSet.Cusp[j] > GlobalFunction.ActiveSet.Cusp[nextCusp])
                    {
                        cuspEnd += 360.0;
                        if (planetDegree < 180.0)
                        {
                            planetDegree += 360.0;
                        }
                    }
                    if ((planetDegree >= cuspStart) && (planetDegree <= cuspEnd))
                    {
                        GlobalFunction.ActiveSet.PlanetIncusp[i] = (byte)Astronomy.Modulo(((double)j) - 1 + GlobalFunction.ActiveSet.Rasi[0], 12);
                        // Setting j to 12 ends the scan at the first match. A degree lying exactly
                        // on a shared boundary therefore goes to the lower-numbered cusp in the
                        // scan.
                        j = 12;
                    }
                }
                GlobalFunction.ActiveSet.PlanetIncusp[i] = (byte)(Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetIncusp[i] - GlobalFunction.ActiveSet.Rasi[0], 12) + 1);
            }
            StorePlanetInCusp(KPNo);
            return;
                    }
             catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Works in tropical longitudes. It adds the ayanamsa to the ascendant, solves cusps 10,
        /// 11, 12, 2 and 3, subtracts the ayanamsa from those and from cusp 1, and sets cusps 4 to
        /// 9 as opposites. All results are written to ActiveSet.Cusp.
        /// </summary>
        internal void CalcPlacidusCusps(double ascendant, double dayNum, double latitude, double ayanamsa)
        {
            try{
            double cuspRightAscension = 0;
            double ramc = 0;
            double previousRightAscension = 0;
            double startDegree;

            GlobalFunction.ActiveSet.Cusp[1] = Astronomy.Modulo(ascendant + ayanamsa, 360);
            startDegree = GlobalFunction.ActiveSet.Cusp[1];

            // Step 0 derives the MC and RAMC from the ascendant. Steps 1 to 4 solve cusps 11, 12,
            // 2 and 3 in that order, each starting from a guess 30° past an earlier cusp.
            for (int step = 0; step <= 4; step++)
            {
                double latitudeRad = latitude * Math.PI / 180;
                // Obliquity of the ecliptic as a linear function of dayNum, converted to radians.
                double obliquity = (23.45229444 - 3.5626283E-07 * (29218.5 + dayNum)) * Math.PI / 180;
                double longitude = startDegree;
                double longitudeRad = startDegree * Math.PI / 180;
                double iteration = 0;

                while (true)
                {
                    double sine = Math.Sin(longitudeRad) * Math.Sin(obliquity);
                    // Atan(x / sqrt(1 - x²)) is arcsin x, so this gives declination = asin(sin λ ·
                    // sin ε).
                    sine = Math.Atan(sine / Math.Sqrt(1 - sine * sine));
                    double declination = sine * 180 / Math.PI;
                    // Atan only returns -90° to 90°, so longitudes above 90° and up to 270° get
                    // 180 added to put the right ascension in the same half-circle as the
                    // longitude.
                    double rightAscension = Math.Atan(Math.Cos(obliquity) * Math.Tan(longitudeRad)) * 180 / Math.PI;
                    if ((longitudeRad > 1.5707963267948966) && (longitudeRad <= 4.71238898038469))
                    {
                        rightAscension = rightAscension + 180;
                        rightAscension = Astronomy.Modulo(rightAscension, 360);
                    }

                    // Ascensional difference asin(tan φ · tan δ), where φ is the latitude and δ
                    // the declination. When |tan φ · tan δ| reaches 1, the square root is zero or
                    // of a negative number, and the result becomes infinite or NaN.
                    sine = Math.Tan(latitudeRad) * Math.Tan(declination * Math.PI / 180);
                    sine = Math.Atan(sine / Math.Sqrt(1 - sine * sine));
                    double ascensionalDifference = sine * 180 / Math.PI;
                    double semiArc = ascensionalDifference + 90;

                    if (step == 0)
                    {
                        // RAMC is the ascendant's right ascension minus its semi-arc. The MC
                        // longitude comes from atan(tan RAMC / cos ε) with the same half-circle
                        // correction. This step leaves the loop at once, without iterating.
                        cuspRightAscension = Astronomy.Modulo(rightAscension - semiArc, 360);
                        // The tangent is unbounded at exactly 90° and 270°, so fixed values are
                        // used there instead of Math.Tan.
                        if (cuspRightAscension == 90)
                        {
                            longitude = 2.287733E+07;
                        }
                        else if (cuspRightAscension == 270)
                        {
                            longitude = -8.385828E+07;
                        }
                        else
                        {
                            longitude = Math.Tan(cuspRightAscension * Math.PI / 180);
                        }
                        longitude = Math.Atan(longitude / Math.Cos(obliquity)) * 180 / Math.PI;
                        if ((cuspRightAscension > 90) && (cuspRightAscension < 270))
                        {
                            longitude = longitude + 180;
                        }
                        longitude = Astronomy.Modulo(longitude, 360);
                        ramc = cuspRightAscension;
                        break;
                    }

                    // For each intermediate cusp, the target is that RA minus a fraction of the
                    // semi-arc should equal RAMC. The fractions are 1/3 and 2/3 for cusps 11 and
                    // 12, and 2/3 plus 60° and 1/3 plus 120° for cusps 2 and 3.
                    if (step == 1)
                    {
                        cuspRightAscension = rightAscension - semiArc / 3;
                    }
                    else if (step == 2)
                    {
                        cuspRightAscension = rightAscension - semiArc * 2 / 3;
                    }
                    else if (step == 3)
                    {
                        cuspRightAscension = rightAscension - semiArc * 2 / 3 - 60;
                    }
                    else if (step == 4)
                    {
                        cuspRightAscension = rightAscension - semiArc / 3 - 120;
                    }
                    cuspRightAscension = Astronomy.Modulo(cuspRightAscension, 360);
                    // Shortest angular distance, folded into 0 to 180. The loop ends once this is
                    // 0.001° or less; there is no iteration cap.
                    double difference = Math.Abs(cuspRightAscension - ramc);
                    if (difference > 180)
                    {
                        difference = 360 - difference;
                    }
                    if (!(difference > 0.001))
                    {
                        break;
                    }
                    // The first correction shifts the longitude by the whole RA miss. Later
                    // corrections scale the miss by previousDifference / stepDifference, the ratio
                    // of the previous miss to the change in RA between iterations.
                    if (iteration == 0)
                    {
                        previousRightAscension = cuspRightAscension;
                        iteration = 1;
                        longitude = Astronomy.Modulo(longitude + ramc - cuspRightAscension, 360);
                        longitudeRad = longitude * Math.PI / 180;
                    }
                    else
                    {
                        iteration++;
                        double previousDifference = Math.Abs(previousRightAscension - ramc);
                        if (previousDifference > 180)
                        {
                            previousDifference = 360 - previousDifference;
                        }
                        double stepDifference = Math.Abs(previousRightAscension - cuspRightAscension);
                        if (stepDifference > 180)
                        {
                            stepDifference = 360 - stepDifference;
                        }
                        longitude = Astronomy.Modulo(longitude + (ramc - cuspRightAscension) * previousDifference / stepDifference, 360);
                        previousRightAscension = cuspRightAscension;
                        longitudeRad = longitude * Math.PI / 180;
                    }
                }

                // Stores the result and seeds the next step. Cusp 11 starts from Cusp[10] + 30 and
                // cusp 12 from Cusp[11] + 30. Cusp 2 starts from Cusp[1] + 30, not from cusp 12,
                // and cusp 3 from Cusp[2] + 30.
                switch (step)
                {
                    case 0:
                        GlobalFunction.ActiveSet.Cusp[10] = longitude;
                        startDegree = Astronomy.Modulo(GlobalFunction.ActiveSet.Cusp[10] + 30, 360);
                        break;
                    case 1:
                        GlobalFunction.ActiveSet.Cusp[11] = longitude;
                        startDegree = Astronomy.Modulo(GlobalFunction.ActiveSet.Cusp[11] + 30, 360);
                        break;
                    case 2:
                        GlobalFunction.ActiveSet.Cusp[12] = longitude;
                        startDegree = Astronomy.Modulo(GlobalFunction.ActiveSet.Cusp[1] + 30, 360);
                        break;
                    case 3:
                        GlobalFunction.ActiveSet.Cusp[2] = longitude;
                        startDegree = Astronomy.Modulo(GlobalFunction.ActiveSet.Cusp[2] + 30, 360);
                        break;
                    case 4:
                        GlobalFunction.ActiveSet.Cusp[3] = longitude;
                        break;
                }
            }

            // k = 1 to 6 maps to cusps 10, 11, 12, 1, 2 and 3. For example, k = 4 gives 12 mod 12
            // + 1 = 1. Subtracting the ayanamsa returns these cusps to sidereal longitudes.
            for (int k = 1; k <= 6; k++)
            {
                int cusp = (int)Astronomy.Modulo(k + 8, 12) + 1;
                GlobalFunction.ActiveSet.Cusp[cusp] = Astronomy.Modulo(GlobalFunction.ActiveSet.Cusp[cusp] - ayanamsa, 360);
            }
            // The remaining six cusps are the opposites of the solved ones.
            GlobalFunction.ActiveSet.Cusp[4] = Astronomy.Modulo(GlobalFunction.ActiveSet.Cusp[10] + 180, 360);
            GlobalFunction.ActiveSet.Cusp[5] = Astronomy.Modulo(GlobalFunction.ActiveSet.Cusp[11] + 180, 360);
            GlobalFunction.ActiveSet.Cusp[6] = Astronomy.Modulo(GlobalFunction.ActiveSet.Cusp[12] + 180, 360);
            GlobalFunction.ActiveSet.Cusp[7] = Astronomy.Modulo(GlobalFunction.ActiveSet.Cusp[1] + 180, 360);
            GlobalFunction.ActiveSet.Cusp[8] = Astronomy.Modulo(GlobalFunction.ActiveSet.Cusp[2] + 180, 360);
            GlobalFunction.ActiveSet.Cusp[9] = Astronomy.Modulo(GlobalFunction.ActiveSet.Cusp[3] + 180, 360);
            return;
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Converts a KP number into a degree. The table is read as 83 triples of degrees, minutes
        /// and seconds, and each further block of 83 numbers adds 120°. For example, kpNo 200 gives
        /// cycle 199 / 83 = 2 and index 33, so the result is entry 33 plus 240°.
        /// </summary>
        internal double GetKPNumberDegree(short kpNo)
        {
            try{
            byte[] alDegreeDetails = new byte[]{0, 0, 0, 0, 46, 40, 3, 0, 0, 3, 40, 0, 4, 46, 40, 5, 33, 20, 7, 33, 20, 9, 20, 0, 11, 26, 40, 13, 20, 0, 15, 33, 20, 16, 13, 20, 17, 20, 0, 18, 6, 40, 20, 6, 40, 21, 53, 20, 24, 0, 0, 25, 53, 20, 26, 40, 0, 27, 20, 0, 28, 26, 40, 29, 13, 20, 30, 0, 0, 31, 13, 20, 33, 0, 0, 35, 6, 40, 37, 0, 0, 37, 46, 40, 40, 0, 0, 41, 6, 40, 41, 53, 20, 43, 53, 20, 45, 40, 0, 47, 46, 40, 49, 40, 0, 50, 26, 40, 52, 40, 0, 53, 20, 0, 54, 6, 40, 56, 6, 40, 57, 53, 20, 60, 0, 0, 61, 53, 20, 62, 40, 0, 64, 53, 20, 65, 33, 20, 66, 40, 0, 68, 40, 0, 70, 26, 40, 72, 33, 20, 74, 26, 40, 75, 13, 20, 77, 26, 40, 78, 6, 40, 79, 13, 20, 80, 0, 0, 81, 46, 40, 83, 53, 20, 85, 46, 40, 86, 33, 20, 88, 46, 40, 89, 26, 40, 90, 0, 0, 90, 33, 20, 91, 20, 0, 93, 20, 0, 95, 26, 40, 97, 20, 0, 98, 6, 40, 100, 20, 0, 101, 0, 0, 102, 6, 40, 102, 53, 20, 104, 53, 20, 106, 40, 0, 108, 33, 20, 109, 20, 0, 111, 33, 20, 112, 13, 20, 113, 20, 0, 114, 6, 40, 116, 6, 40, 117, 53, 20};
            short cycle = (short)Math.Floor((kpNo - 1) / 83.0);
            int index = (int)Astronomy.Modulo((double)(kpNo - 1), 83);
            short h = (short)alDegreeDetails[(index * 3)];
            short m = (short)alDegreeDetails[(index * 3) + 1];
            short s = (short)alDegreeDetails[(index * 3) + 2];

            // Dividing by 60.0 keeps the minutes and seconds fractional. A further 0.00001° is
            // added to the tabulated value.
            double retValue = h + (m + (s / 60.0)) / 60 + 0.00001;
            retValue += (double)(cycle * 120);

            return retValue;
            }
            catch(Exception ex)
            {
                // Any exception returns 0°.
                return 0;
            }
        }

        internal void StorePlanetInCusp(short kpNo)
        {
            // Keeps the current PlanetIncusp under PlanetIncusp0 for the chart ascendant, or under
            // PlanetIncusp249 for any nonzero KP number.
            if (kpNo == 0)
            {
                GlobalFunction.ActiveSet.PlanetIncusp0 = GlobalFunction.ActiveSet.PlanetIncusp;
            }
            else
            {
                GlobalFunction.ActiveSet.PlanetIncusp249 = GlobalFunction.ActiveSet.PlanetIncusp;
            }
            return;
        }

        internal void StoreCusps(short kpNo)
        {
            // Same split for the cusps: Cusp0 for KP number 0, and Cusp249 for any other value.
            if (kpNo == 0)
            {
                GlobalFunction.ActiveSet.Cusp0 = GlobalFunction.ActiveSet.Cusp;
            }
            else
            {
                GlobalFunction.ActiveSet.Cusp249 = GlobalFunction.ActiveSet.Cusp;
            }
            return;
        }

        public void CallCuspCalc(out Byte[] pCUSPRASI, out Double[] pCuspDeg, out Byte[] pCuspLord, out Byte[] pCuspNakshatraLord, out Byte[] pCuspSub, out Byte[] pCuspSubSub)
        {
            // Outputs are allocated before the try, so callers never receive null even if
            // CalcCuspDetails fails.
            pCUSPRASI = new Byte[13];
            pCuspDeg = new Double[13];
            pCuspLord = new Byte[13];
            pCuspNakshatraLord = new Byte[13];
            pCuspSub = new Byte[13];
            pCuspSubSub = new Byte[13];
            try
            {
                CalcCuspDetails();

                for (int jo = 1; jo <= 12; jo++)
                {
                    // cuspRasi is one-based, so subtracting 1 makes the output sign zero-based.
                    // The degree is reduced to its position within that sign.
                    pCUSPRASI[jo] = (byte)(cuspRasi[jo] - 1);
                    pCuspDeg[jo] = Astronomy.Modulo(GlobalFunction.ActiveSet.Cusp[jo], 30);
                    pCuspLord[jo] = cuspLord[jo];
                    pCuspNakshatraLord[jo] = cuspNakshatraLord[jo];
                    pCuspSub[jo] = cuspSubLord[jo];
                    pCuspSubSub[jo] = cuspSubSubLord[jo];
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Recomputes all cusp tables and returns the instance's own starOccupants table. The table
        /// is cleared and refilled in place, so a later call on the same House_KP changes what this
        /// caller holds.
        /// </summary>
        public void CallStarOccupntCalc(out byte[,] pStarOccupnt)
        {
            pStarOccupnt = null;
            try
            {
                CalcCuspOccupants();
                pStarOccupnt = this.starOccupants; //  output

            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Same pattern as above, returning the shared cuspOccupants table.
        /// </summary>
        public void CallOccupantsOfCuspCalc(out byte[,] pOccupant)
        {
            pOccupant = null;
            try
            {

                CalcCuspOccupants();
                pOccupant = this.cuspOccupants; //  output
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Same pattern, returning the shared starOwners table.
        /// </summary>
        public void CallStarOwnerCalc(out byte[,] pStarOwner)
        {
            pStarOwner = null;
            try
            {

                CalcCuspOccupants();
                pStarOwner = this.starOwners; //  output
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Unlike the 2D tables, cuspOwner is a new array on each run.
        /// </summary>
        public void CallOwnerCalc(out byte[] pOwner)
        {

            pOwner = null;
            try
            {

                CalcCuspOccupants();
                pOwner = this.cuspOwner;  //  output
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Both outputs are indexed by planet 1 to 9 and hold comma-separated cusp lists.
        /// </summary>
        public void CallSignStarLordCalc(out string[] pCuspSignLord, out string[] pCuspStarLord)
        {
            pCuspSignLord = null;
            pCuspStarLord = null;
            try
            {

                CalcCuspSignStarLords();
                pCuspSignLord = this.cuspSignLords;  //  output
                pCuspStarLord = this.cuspStarLords;  //  output
            }
            catch (Exception ex)
            {
            } 

        }
        /// <summary>
        /// Reads the current PlanetIncusp and Rasi without recomputing, so it reflects the last
        /// CuspCal. Signs are made zero-based.
        /// </summary>
        public void CallOccupantsCalc(out byte[] pCusp, out byte[] pSign)
        {
            pCusp = new Byte[10];
            pSign = new Byte[10];

            try
            {
                for (int jo = 1; jo <= 9; jo++)
                {

                    pCusp[jo] = GlobalFunction.ActiveSet.PlanetIncusp[jo];
                    pSign[jo] = (byte)(GlobalFunction.ActiveSet.Rasi[jo] - 1);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// For each planet 1 to 9, takes its star lord L and reports the cusps L rules by sign, the
        /// cusps L rules by star, and the house L occupies. For example, if NakshatraLord[4] is 7,
        /// entry 4 receives cuspSignLords[7], cuspStarLords[7] and PlanetIncusp[7].
        /// </summary>
        public void CallDepositedInStarCalc(out string[] pCuspSignLord, out string[] pCuspStarLord, out string[] pPlanetIncusp)
        {
            pCuspSignLord = new string[10];
            pCuspStarLord = new string[10];
            pPlanetIncusp = new string[10];

            try
            {
                CalcCuspSignStarLords();
                for (int jo = 1; jo <= 9; jo++)
                {
                    pCuspSignLord[jo] = this.cuspSignLords[(int)GlobalFunction.ActiveSet.NakshatraLord[jo]];
                    pCuspStarLord[jo] = this.cuspStarLords[(int)GlobalFunction.ActiveSet.NakshatraLord[jo]];
                    pPlanetIncusp[jo] = GlobalFunction.ActiveSet.PlanetIncusp[(int)GlobalFunction.ActiveSet.NakshatraLord[jo]].ToString();

                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Same as CallDepositedInStarCalc, but goes through each planet's sub lord instead of its
        /// star lord.
        /// </summary>
        public void DispDepositedInSub(out string[] pCuspSignLord, out string[] pCuspStarLord, out string[] pPlanetIncusp)
        {
            pCuspSignLord = new string[10];
            pCuspStarLord = new string[10];
            pPlanetIncusp = new string[10];

            try
            {

                CalcCuspSignStarLords();
                for (int jo = 1; jo <= 9; jo++)
                {
                    pCuspSignLord[jo] = this.cuspSignLords[(int)GlobalFunction.ActiveSet.SubLord[jo]];
                    pCuspStarLord[jo] = this.cuspStarLords[(int)GlobalFunction.ActiveSet.SubLord[jo]];
                    pPlanetIncusp[jo] = GlobalFunction.ActiveSet.PlanetIncusp[(int)GlobalFunction.ActiveSet.SubLord[jo]].ToString();

                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fills one row per planet 1 to 9 with house codes. Code house + 1 means strong, house +
        /// 13 means medium and house + 25 means weak. For example, house 4 becomes 4, 16 or 28. The
        /// rows must already exist with 12 slots.
        /// </summary>
        internal void CalcPlanetSignificators(ref sbyte[][] significators)
        {
            try
            {
                float[][] weights;

                weights = new float[12][];

                sbyte index;

                for (index = 0; index < weights.Length; index++)
                {
                    weights[index] = new float[10];
                }

                CalcSignificatorWeights(ref weights);

                for (byte planet = 1; planet < 10; planet++)
                {
                    sbyte house;
                    sbyte count = 0;

                    for (house = 0; house <= 11; house++)
                    {
                        sbyte strength = 0;

                        // Weight above 1 is strong. From 0.75 up to and including 1 is medium. Any
                        // other nonzero weight below 0.75 is weak. A zero weight means no link.
                        if (weights[house][planet] != 0)
                        {
                            if (weights[house][planet] > 1)
                            {
                                strength = 1;
                            }
                            else if (weights[house][planet] >= 0.75 && weights[house][planet] <= 1)
                            {
                                strength = 2;
                            }
                            else if (weights[house][planet] < 0.75)
                            {
                                strength = 3;
                            }
                        }


                        if (strength != 0)
                        {
                            sbyte significator = (sbyte)(house + 1);

                            if (strength == 2)
                            {
                                significator = (sbyte)(significator + 12);
                            }
                            if (strength == 3)
                            {
                                significator = (sbyte)(significator + 24);
                            }

                            // Codes are packed from column 0 in house order. Unused columns stay
                            // 0, and 12 houses at most fit the 12-slot rows.
                            significators[planet][count] = significator;
                            count = (sbyte)(count + 1);

                        }


                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Adds to weights[j][p] for house j + 1 and planet p: 0.75 for an occupant, 0.25 for the
        /// cusp's sign lord, 1 for a planet in an occupant's star, and 0.5 for a planet in the sign
        /// lord's star. For example, star of occupant alone gives 1 (medium), star of occupant plus
        /// sign lord's star gives 1.5 (strong), and sign lord alone gives 0.25 (weak).
        /// </summary>
        internal void CalcSignificatorWeights(ref float[][] weights)
        {
            try
            {



                // One-based sign of each cusp, with index j for cusp j + 1.
                Byte[] cuspRasiOfHouse = new Byte[12];

                // CuspCal runs on a new House_KP, but its results reach this method through the
                // shared ActiveSet.Cusp and ActiveSet.PlanetIncusp.
                if (GlobalFunction.gPackageType == GlobalFunction.JyotishMode.KotamicsSystem)
                {
                    new House_KP().CuspCal(GlobalFunction.ActiveSet.KPNo);
                }
                else
                {
                    new House_KP().CuspCal(0);
                }

                for (short j = 0; j <= 11; j++)
                {
                    cuspRasiOfHouse[j] = (byte)(Math.Floor(GlobalFunction.ActiveSet.Cusp[j + 1] / 30) + 1);
                }

                for (short j = 0; j <= 11; j++)
                {
                    for (short i = 1; i <= 9; i++)
                    {
                        short occupant = 0, houseLord = 0;


                        // occupant = -1 marks planet i as not being in this house. A short -1
                        // never equals a byte star lord, so the star test below adds nothing for
                        // it.
                        if (j + 1 != GlobalFunction.ActiveSet.PlanetIncusp[i])
                        {
                            occupant = -1;
                        }
                        else
                        {
                            occupant = i;

                        }

                        if (occupant != -1)
                        {
                            weights[j][i] = (float)(weights[j][i] + 0.75);
                        }

                        // The i == 1 gate makes the sign-lord contributions happen once per house
                        // rather than once per planet.
                        if (i == 1)
                        {
                            houseLord = (short)(Astronomy.RLord(cuspRasiOfHouse[j]));

                            weights[j][houseLord] = (float)(weights[j][houseLord] + 0.25);
                        }


                        // When planet i occupies the house, every planet k whose star lord is i
                        // gains 1. On the i == 1 pass, every planet whose star lord is the cusp's
                        // sign lord gains 0.5.
                        for (short k = 1; k <= 9; k++)
                        {
                            if (occupant == GlobalFunction.ActiveSet.NakshatraLord[k])
                            {
                                weights[j][k] = (float)(weights[j][k] + 1);
                            }
                            if (i == 1 && houseLord == GlobalFunction.ActiveSet.NakshatraLord[k])
                            {
                                weights[j][k] = (float)(weights[j][k] + 0.5);
                            }

                        }

                    }

                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fills one row per house with planet codes: the planet number 1 to 9 for strong, plus 9
        /// for medium, plus 18 for weak, giving ranges 1 to 9, 10 to 18 and 19 to 27. Thresholds
        /// match CalcPlanetSignificators. Nine planets at most fit the 10-slot rows.
        /// </summary>
        internal void CalcHouseSignificators(ref sbyte[][] significators)
        {
            try
            {
                byte house = 0;
                float[][] objHouseKP;

                objHouseKP = new float[12][];

                for (house = 0; house < 12; house++)
                {
                    objHouseKP[house] = new float[10];
                }

                CalcSignificatorWeights(ref objHouseKP);

                for (house = 0; house < 12; house++)
                {
                    int HouseKPIndexer;
                    int iHouseKPIndex = 0;

                    for (HouseKPIndexer = 1; HouseKPIndexer <= 9; HouseKPIndexer++)
                    {
                        int flag = 0;
                        if (objHouseKP[house][HouseKPIndexer] != 0)
                        {
                            if (objHouseKP[house][HouseKPIndexer] > 1)
                            {
                                flag = 1;
                            }
                            else if (objHouseKP[house][HouseKPIndexer] >= 0.75 && objHouseKP[house][HouseKPIndexer] <= 1)
                            {
                                flag = 2;
                            }
                            else if (objHouseKP[house][HouseKPIndexer] < 0.75)
                            {
                                flag = 3;
                            }
                        }

                        if (flag != 0)
                        {
                            int HouseKPModel = HouseKPIndexer;

                            if (flag == 2)
                            {
                                HouseKPModel += 9;
                            }
                            if (flag == 3)
                            {
                                HouseKPModel += 18;
                            }

                            significators[house][iHouseKPIndex] = (sbyte)HouseKPModel;
                            iHouseKPIndex++;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Allocates zero-filled rows, so unused slots read 0. There is no try here, but
        /// CalcHouseSignificators catches its own exceptions.
        /// </summary>
        public void CallHouseSignCalc(out sbyte[][] pHouseSig)
        {
            byte house = 0;

            houseSignificators = new sbyte[12][];

            for (house = 0; house < 12; house++)
            {
                houseSignificators[house] = new sbyte[10];
            }

            CalcHouseSignificators(ref houseSignificators);

            pHouseSig = houseSignificators;
        }
        /// <summary>
        /// Rows need 12 slots because a planet can link to every house. Row 0 is allocated but
        /// never filled.
        /// </summary>
        public void CallPlanetSignCalc(out sbyte[][] pPlanetSig)
        {
            byte planet = 0;
            planetSignificators = new sbyte[10][];

            for (planet = 0; planet < 10; planet++)
            {
                planetSignificators[planet] = new sbyte[12];
            }

            CalcPlanetSignificators(ref planetSignificators);

            pPlanetSig = planetSignificators;
        }
        /// <summary>
        /// For indexes 1 to 12, gives the zero-based sign, the degree within the sign, and the sign
        /// lord computed from the one-based Rasi.
        /// </summary>
        public void CallPlanetsSubCalc(out double[] pPlnDeg, out byte[] pRasi, out byte[] pRasiLord)
        {
            pPlnDeg = null;
            pRasi = null;
            pRasiLord = null;
            try
              {

             pRasi = new Byte[13];
             pPlnDeg = new Double[13];
             pRasiLord = new Byte[13];

           for (int jo = 1; jo <= 12; jo++)
           {
              pRasi[jo] = (byte)(GlobalFunction.ActiveSet.Rasi[jo] - 1);
              pPlnDeg[jo] = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[jo], 30);
              pRasiLord[jo] = Astronomy.RLord(GlobalFunction.ActiveSet.Rasi[jo]);
           }
           }
            catch(Exception ex)
                {
                }
            }


        /// <summary>
        /// Seven entries: the star lord and the sign lord for ActiveSet index 0, the same two for
        /// index 2, a weekday number, and then the sub lords for indexes 0 and 2.
        /// </summary>
        public void CallRulingPlanetsCalc(out byte[] pRulingPlanets)
        {
            pRulingPlanets = null;
            try
              {


             pRulingPlanets = new Byte[7];

             pRulingPlanets[0] = GlobalFunction.ActiveSet.NakshatraLord[0];
             pRulingPlanets[1] = Astronomy.RLord(GlobalFunction.ActiveSet.Rasi[0]);
             pRulingPlanets[2] = GlobalFunction.ActiveSet.NakshatraLord[2];
             pRulingPlanets[3] = Astronomy.RLord(GlobalFunction.ActiveSet.Rasi[2]);

             Astronomy astronomy = new Astronomy();

             // (dayNum - 1) mod 7 + 1 keeps the result between 1 and 7. For example, day number 8
             // gives 1.
             pRulingPlanets[4] = (byte)(Astronomy.Modulo(astronomy.DateToDayNum(GlobalFunction.ActiveSet.DOB) - 1, 7) + 1);

             pRulingPlanets[5] = GlobalFunction.ActiveSet.SubLord[0];
             pRulingPlanets[6] = GlobalFunction.ActiveSet.SubLord[2];
             }
             catch(Exception ex)
            {
            }
        }




        /// <summary>
        /// Builds a 249-entry table indexed 1 to 249 (index 0 unused). Each entry holds its sign
        /// lord, star lord, sub lord, zero-based sign, and start and end degree within that sign.
        /// The entries form three sectors of 83, each shifted by 120°.
        /// </summary>
        public void KPTables(out int[] pVal1, out int[] pVal2, out int[] pVal3, out byte[] pRasi, out double[] pFromDeg, out double[] pToDeg)
        {
            pVal1 = new int[250];
            pVal2 = new int[250];
            pVal3 = new int[250];

            pRasi = new byte[250];
            pFromDeg = new double[250];

            pToDeg = new double[250];

            double degree;
            double starIndex;
            double retValue;
            double sector;
            double subIndex;
            ushort i;
            ushort[] alSign = new ushort[] { 7, 20, 6, 10, 7, 18, 16, 19, 17 };
            ushort[] alLord = new ushort[] { 9, 6, 1, 2, 3, 8, 5, 7, 4 };

            degree = 0;
            starIndex = 0;
            subIndex = 0;

            for (i = 1; i <= 249; i++)
            {
                int index;

                retValue = i;
                // Splits the entry number into a sector from 0 to 2 and a position from 0 to 82.
                retValue = ((retValue - 1) % 249);
                sector = (int)(retValue / 83);
                retValue = (retValue % 83);

                // Positions 22 and 62 start at exactly 30° and 90°. They skip the star and sub
                // step, so starIndex and subIndex keep the previous entry's values, and the entry
                // repeats that entry's star and sub lords.
                if (retValue == 22)
                {
                    degree = 30;
                }
                else if (retValue == 62)
                {
                    degree = 90;
                }
                else
                {
                    // Other positions are shifted down past those two slots, leaving 81 regular
                    // positions, 9 per star: star = r / 9 and sub position = r % 9.
                    if (retValue > 21)
                    {
                        retValue -= 1;
                    }
                    if (retValue > 61)
                    {
                        retValue -= 1;
                    }
                    subIndex = (int)(retValue % 9);
                    starIndex = (int)(retValue / 9);
                    retValue = 0;
                    // The start degree is star × 40 / 3 plus the sum of the first subIndex alSign
                    // entries from that star onward (wrapping at 9), divided by 9. For example,
                    // entry 1 gives 0° and entry 84 gives 120°.
                    for (index = 0; index < subIndex; index++)
                    {
                        retValue = retValue + alSign[(int)(starIndex + index) % 9];
                    }
                    degree = (starIndex * 40 / 3) + (retValue / 9);
                    // subIndex becomes (star + sub) mod 9, the index into alLord for the sub lord.
                    subIndex = (int)(starIndex + subIndex) % 9;
                }
                degree += (sector * 120);

                // retValue now holds the zero-based sign. sector is reused to hold the sign lord
                // of the one-based sign.
                retValue = (int)(degree / 30);
                sector = (Astronomy.RLord((byte)(degree / 30 + 1)));
                degree = Astronomy.Modulo(degree, 30);

                pVal1[(int)i] = (int)sector;
                pVal2[(int)i] = alLord[(int)starIndex];
                pVal3[(int)i] = alLord[(int)subIndex];

                pRasi[(int)i] = (byte)retValue;
                pFromDeg[(int)i] = degree;

                // Repeats the computation for the next entry, and that entry's start becomes this
                // entry's end. Entry 249 wraps to entry 1, so its end is 0°.
                retValue = i + 1;
                retValue = ((retValue - 1) % 249);
                sector = (int)(retValue / 83);
                retValue = (retValue % 83);

                if (retValue == 22)
                {
                    degree = 30;
                }
                else if (retValue == 62)
                {
                    degree = 90;
                }
                else
                {
                    if (retValue > 21)
                    {
                        retValue -= 1;
                    }
                    if (retValue > 61)
                    {
                        retValue -= 1;
                    }
                    subIndex = (int)(retValue % 9);
                    starIndex = (int)(retValue / 9);
                    retValue = 0;
                    for (index = 0; index < subIndex; index++)
                    {
                        retValue = retValue + alSign[(int)(starIndex + index) % 9];
                    }
                    degree = (starIndex * 40 / 3) + (retValue / 9);
                    subIndex = (int)(starIndex + subIndex) % 9;
                }
                degree += (sector * 120);
                retValue = (int)(degree / 30);
                sector = (Astronomy.RLord((byte)(degree / 30 + 1)));
                degree = Astronomy.Modulo(degree, 30);

                pToDeg[(int)i] = degree;
            }




        }
        /// <summary>
        /// Longitude (P0 + P2 - P1) mod 360, returned as a degree within its sign and a one-based
        /// sign. For example, 100 + 200 - 50 = 250 gives 10° in sign 9.
        /// </summary>
        public void CallFortuna(out double fortunaDeg, out byte fortunaRasi)
        {
            fortunaDeg = 0;
            fortunaRasi = 0 ;

            double deg = Astronomy.Modulo((GlobalFunction.ActiveSet.PlanetDegree[0] + GlobalFunction.ActiveSet.PlanetDegree[2] - GlobalFunction.ActiveSet.PlanetDegree[1]), 360);
            fortunaDeg = (Astronomy.Modulo((GlobalFunction.ActiveSet.PlanetDegree[0] + GlobalFunction.ActiveSet.PlanetDegree[2] - GlobalFunction.ActiveSet.PlanetDegree[1]), 30));
            fortunaRasi = (byte)((Int16)Math.Floor(deg / 30) + 1);


        }

        /// <summary>
        /// Fills cuspSignLords and cuspStarLords: for each planet 1..9, the cusps (houses 1..12, comma separated)
        /// whose sign lord, and whose star (nakshatra) lord, is that planet. Empty when it rules none.
        /// </summary>
        internal void CalcCuspSignStarLords()
        {
            // Cusps and lords are recomputed before matching. For example, if cuspLord[3] and
            // cuspLord[8] are both 5, then cuspSignLords[5] becomes "3,8".
            CalcCuspDetails();
            for (int planet = 1; planet <= 9; planet++)
            {
                string signCusps = "";
                string starCusps = "";
                for (int cusp = 1; cusp <= 12; cusp++)
                {
                    if (cuspLord[cusp] == planet)
                    {
                        // A comma is added only when the list is not empty, so no list starts with
                        // a comma.
                        signCusps += (signCusps.Length > 0 ? "," : "") + cusp;
                    }
                    if (cuspNakshatraLord[cusp] == planet)
                    {
                        starCusps += (starCusps.Length > 0 ? "," : "") + cusp;
                    }
                }
                cuspSignLords[planet] = signCusps;
                cuspStarLords[planet] = starCusps;
            }
        }

    }
}
