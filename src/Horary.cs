/*
 * Scores a horary question from the active chart and picks a prediction text from the two scores.
 * CalculateHorary reads signs, nakshatras, query houses and query planets from
 * GlobalFunction.ActiveSet and splits a budget among the lagna, point 2 (used by MoonSub), and the
 * query houses and planets. It then runs GlobalSub, MoonSub, HouseSub and PlanetSub in that order;
 * each adds to probHappen, and only GlobalSub and MoonSub add to probTime. The steps pass data
 * through shared fields: checkPoint chooses the point, PhalitaDeterm fills aspectFlags for it, and
 * weight, unitWeight and relationWeight carry each step's figure. Each caller adds that figure and
 * records it in weights and the detail arrays. The two Call methods run the calculation and fetch
 * the prediction text for the resulting index.
 */
using System;

namespace DallaRa
{
    public class Horary
    {
        double weight = 0; // Weight Factor
        double probTime = 0; // Chance of transpiring
        double probHappen = 0; // Chance of happening
        double unitWeight = 0; // Weight unit of the point under evaluation
        double relationWeight = 0; // Weight given to the relation under evaluation
        ushort checkPoint; // Aspected point
        ushort lagnaKarika; // For Lagna
        ushort moonKarika; // For Moon
        ushort planetKarika; // For Each Planet

        ushort evalPlanet; // Planet under Evaluation
        ushort house1; // Houses of the Horary query
        ushort house2;
        ushort house3;

        ushort evalHouse; // House under Evaluation
        ushort evalHouseLord = 0; // Lord of the house under Evaluation
        ushort houseCount = 0; // No of Relations
        ushort planetCount = 0; // No of Planets involved in Relation
        internal ushort predictionIndex; // Index of the prediction text

        ushort planet1; // Planets of the Horary query
        ushort planet2;
        ushort lagnaLord;
        ushort house1Lord;
        ushort house2Lord;
        ushort house3Lord;
        ushort house1Weight;
        ushort house2Weight;
        ushort house3Weight;
        ushort planet1Weight;
        ushort planet2Weight;

        ushort pointHouse;
        ushort pointDignity;

        /// <summary>
        /// Signs are stored 0-based (0..11). Index 0 is the lagna, since every house number is
        /// counted from rasi[0]; indexes 1..9 are the points that the aspect and dignity steps
        /// treat as planets.
        /// </summary>
        ushort[] rasi = new ushort[13]; // for each point the rasi it is in
        ushort[] nakshatra = new ushort[13]; // for each point the nakshatra it is in
        ushort[] aspectFlags = new ushort[10]; // Whether each planet aspects the point under evaluation
        ushort[] planetHouse = new ushort[10]; // For house in which planets is in the Horary Chart
        ushort[] planetRelation = new ushort[10]; // Relation of each planet to the lords of the query
        /// <summary>
        /// Maps a 0-based sign to the number of its ruling point (1..7). That number is used
        /// directly as an index into rasi, planetHouse, aspectFlags and Retro.
        /// </summary>
        ushort[] signLord = new ushort[] { 3, 6, 4, 2, 1, 4, 6, 3, 5, 7, 7, 5 }; // For finding Planetary Lord of a sign
        /// <summary>
        /// Indexed by house 1..12 and scaled by 1/200 in PlacementWeight, so 100 gives half the
        /// unit. CalculateHorary raises each query house to 100.
        /// </summary>
        ushort[] houseStrength = new ushort[] { 0, 100, 25, 25, 50, 75, 0, 50, 0, 75, 75, 50, 0 }; // Strength of each house
        /// <summary>
        /// Indexed by the ruling point number (1..7) that CalculateHorary derives from the lagna's
        /// ninth-of-a-sign, and added straight to the timing score.
        /// </summary>
        ushort[] navamsaBonus = new ushort[] { 0, 15, 50, 45, 25, 30, 40, 0 };

        // Lagna
        internal ushort[] lagnaDetails = new ushort[9];
        internal ushort[] lagnaAspects = new ushort[9];
        internal ushort[] lagnaWeightAspects = new ushort[9];

        // Moon
        internal ushort[] moonDetails = new ushort[9];
        internal ushort[] moonAspects = new ushort[9];

        // Houses
        internal ushort[] house1Details = new ushort[9];
        internal ushort[] house1Aspects = new ushort[9];
        internal ushort[] house1Extra = new ushort[9];
        internal ushort[] house2Details = new ushort[9];
        internal ushort[] house2Aspects = new ushort[9];
        internal ushort[] house2Extra = new ushort[9];
        internal ushort[] house3Details = new ushort[9];
        internal ushort[] house3Aspects = new ushort[9];
        internal ushort[] house3Extra = new ushort[9];

        // Planets
        internal ushort[] planet1Details = new ushort[9];
        internal ushort[] planet1Aspects = new ushort[9];
        internal ushort[] planet2Details = new ushort[9];
        internal ushort[] planet2Aspects = new ushort[9];

        /// <summary>
        /// Slot layout: 0 and 1 lagna degree/sign, 2 and 3 lagna lord placement/aspect, 4 to 6 Moon
        /// nakshatra/placement/aspect. Slots 7 to 10 are for house 1, 11 to 14 for house 2 and 15
        /// to 18 for house 3, but slot 7 holds the direct-aspect sum of whichever house ran last.
        /// Slots 19 to 21 and 22 to 24 are for planet 1 and planet 2.
        /// </summary>
        internal double[] weights = new double[25];                 // Keep the weight of each step

        /// <summary>
        /// If any step throws, the prediction stays empty and both probabilities keep whatever
        /// values had been accumulated.
        /// </summary>
        public void CallHorarySummary(out double pProbHappen, out double pProbTime, out string pPrediction, Byte langCode)
        {
            string strFormat = "";
            try
            {
                GlobalFunction.SetLanguageChanges(langCode);
                CalculateHorary();

                // predictionIndex ends up between 10 and 25, so the text index passed here is
                // 1..16. For example, happen 62 gives 14, and timing 50 adds 2, giving 16 and text
                // 7.
                string posStr = GlobalFunction.m_DBClass.Getprediction("Horary", (byte)(predictionIndex - 10 + 1), 0, 0, 0, 0, 0, 0, 0, 0);
                strFormat = posStr;
            }
            catch (Exception) { }
            pProbHappen = probHappen;
            pProbTime = this.probTime;

            pPrediction = strFormat;

        }
        /// <summary>
        /// The array outputs are the instance's own arrays, not copies, so a later calculation on
        /// the same object changes what the caller holds.
        /// </summary>
        public void CallHoraryDetailed(out double pProbHappen, out double pProbTime, out double[] pWeight,
     out ushort[] pLagnaa, out ushort[] pLagnaAsp, out ushort[] pLagnaWAsp, out ushort[] pMoon,
     out ushort[] pH1, out ushort[] pH2, out ushort[] pH3, out ushort[] pH4, out ushort[] pH5, out ushort[] pH6,
     out ushort[] pH7, out ushort[] pH8, out ushort[] pH9, out ushort[] pP1, out ushort[] pP2,
     out ushort[] pP3, out ushort[] pP4, out string pPrediction, Byte langCode)
        {
            string strFormat = "";
            try
            {
                GlobalFunction.SetLanguageChanges(langCode);
                CalculateHorary();
                string posStr = GlobalFunction.m_DBClass.Getprediction("Horary", (byte)(predictionIndex - 10 + 1), 0, 0, 0, 0, 0, 0, 0, 0);
                strFormat = posStr;
            }
            catch (Exception) { }

            pPrediction = strFormat;
            pProbHappen = probHappen;
            pProbTime = this.probTime;
            // pH1..pH9 follow the order details, aspects, extra for houses 1, 2 and 3, and
            // pP1..pP4 give details then aspects for planets 1 and 2.
            pWeight = this.weights;
            pLagnaa = lagnaDetails;
            pLagnaAsp = lagnaAspects;
            pLagnaWAsp = lagnaWeightAspects;
            pMoon = moonDetails;
            pH1 = house1Details;
            pH2 = house1Aspects;
            pH3 = house1Extra;
            pH4 = house2Details;
            pH5 = house2Aspects;
            pH6 = house2Extra;
            pH7 = house3Details;
            pH8 = house3Aspects;
            pH9 = house3Extra;
            pP1 = planet1Details;
            pP2 = planet1Aspects;
            pP3 = planet2Details;
            pP4 = planet2Aspects;
        }

        /// <summary>
        /// The outputs are probHappen, probTime and predictionIndex. Both scores are reset here and
        /// then only grow through the sub-steps.
        /// </summary>
        internal void CalculateHorary()
        {
            try
            {
                ushort qa;

                Teva asv = new Teva();
                byte[] bok = new byte[10];
                Astronomy asb = new Astronomy();

                asb.SetAstroData();
                probHappen = 0;
                probTime = 0;
                // Converts the 1-based Rasi and Nakshatra values of all 13 points to 0-based
                // values.
                for (qa = 0; qa <= 12; qa++)
                {
                    rasi[qa] = (ushort)(GlobalFunction.ActiveSet.Rasi[qa] - 1);
                    nakshatra[qa] = (ushort)(GlobalFunction.ActiveSet.Nakshatra[qa] - 1);
                }

                // Karika budgets: lagna, Moon and planetary parts. With query relations present
                // the other 50 go to houses and planets; with none, these three are doubled to
                // fill the same 100.
                lagnaKarika = 20; // Lagna Karika
                moonKarika = 10; // Moon Karika
                planetKarika = 20; // Planetary Karika
                houseCount = 0;
                planetCount = 0;

                // Absent second or third entries become 0. Because signLord never yields 0, a zero
                // house lord matches no planet in the relation test below.
                house1 = GlobalFunction.ActiveSet.HoraryHouse[0];
                house2 = (GlobalFunction.ActiveSet.HoraryHouse.Length > 1 ? GlobalFunction.ActiveSet.HoraryHouse[1] : (ushort)0);
                house3 = (GlobalFunction.ActiveSet.HoraryHouse.Length > 2 ? GlobalFunction.ActiveSet.HoraryHouse[2] : (ushort)0);
                planet1 = GlobalFunction.ActiveSet.HoraryPlanet[0];
                planet2 = (GlobalFunction.ActiveSet.HoraryPlanet.Length > 1 ? GlobalFunction.ActiveSet.HoraryPlanet[1] : (ushort)0);

                // A house lord is the ruler of the sign that lies house-1 signs after the lagna.
                // For example, lagna sign 3 and house 7 give index 9, whose lord is 7.
                lagnaLord = signLord[rasi[0]];
                if (house1 != 0)
                    house1Lord = signLord[(ushort)Astronomy.Modulo(rasi[0] + house1 - 1, 12d)];
                else
                    house1Lord = 0;

                if (house2 != 0)
                    house2Lord = signLord[(ushort)Astronomy.Modulo(rasi[0] + house2 - 1, 12d)];
                else
                    house2Lord = 0;

                if (house3 != 0)
                    house3Lord = signLord[(ushort)Astronomy.Modulo(rasi[0] + house3 - 1, 12d)];
                else
                    house3Lord = 0;

                // House of each point counted from the lagna sign, 1..12. For example, lagna in
                // sign 2 and a point in sign 5 gives house 4.
                for (qa = 1; qa <= 9; qa++)
                    planetHouse[qa] = (ushort)(Astronomy.Modulo(rasi[qa] - rasi[0], 12d) + 1d);

                asv.CalcDignity(ref bok, GlobalFunction.ActiveSet.Rasi);
                // Relation code per point: 0 if its sign is ruled by a query house lord, 1 if
                // ruled by the lagna lord, otherwise the dignity code from CalcDignity plus 1.
                // Codes below 2 earn the top rate in PlacementWeight and AspectByLord.
                for (qa = 1; qa <= 9; qa++)
                {
                    if (signLord[rasi[qa]] == house1Lord || signLord[rasi[qa]] == house2Lord || signLord[rasi[qa]] == house3Lord)
                        planetRelation[qa] = 0;
                    else if (signLord[rasi[qa]] == lagnaLord)
                        planetRelation[qa] = 1;
                    else
                        planetRelation[qa] = (ushort)(bok[qa] + 1);
                }
                // Belonging to Other Signs
                houseStrength[house1] = 100;
                // An absent house is 0, so that case writes slot 0, which planetHouse values
                // (1..12) do not address.
                houseStrength[house2] = 100;
                houseStrength[house3] = 100;

                if (house1 != 0)
                    houseCount++;
                if (house2 != 0)
                    houseCount++;
                if (house3 != 0)
                    houseCount++;
                if (planet1 != 0)
                    planetCount++;
                if (planet2 != 0)
                    planetCount++;

                // This Check is for Following Cases as Given Under:
                if (houseCount + planetCount == 0)     // No Relation
                {
                    lagnaKarika = 40; moonKarika = 20; planetKarika = 40;
                }
                // Every weight set chosen by these branches adds up to 50; for example 18+8+8+8+8
                // or 25+15+10. With 3 houses and 2 planets, only this block matches, because the
                // planetCount == 2 branch has no three-house case.
                if (houseCount + planetCount == 5)
                {
                    // Five Relation ie 3 House and 2 Planets
                    house1Weight = 18; house2Weight = 8; house3Weight = 8; planet1Weight = 8; planet2Weight = 8;
                }
                // Weights not named in a branch keep their previous field values. Only the ones
                // for present houses and planets are read later, because HouseSub and PlanetSub
                // stop at the counts.
                if (planetCount == 2)
                {
                    if (houseCount == 2)
                    {
                        house1Weight = 20; house2Weight = 10; planet1Weight = 10; planet2Weight = 10;
                    }
                    else if (houseCount == 1)
                    {
                        house1Weight = 25; planet1Weight = 15; planet2Weight = 10;
                    }
                    else if (houseCount == 0)
                    {
                        planet1Weight = 30; planet2Weight = 20;
                    }
                }
                if (planetCount == 1)
                {
                    if (houseCount == 3)
                    {
                        house1Weight = 20; house2Weight = 10; house3Weight = 10; planet1Weight = 10;
                    }
                    else if (houseCount == 2)
                    {
                        house1Weight = 25; house2Weight = 15; planet1Weight = 10;
                    }
                    else if (houseCount == 1)
                    {
                        house1Weight = 30; planet1Weight = 20;
                    }
                    else if (houseCount == 0)
                    {
                        planet1Weight = 50;
                    }
                }
                if (planetCount == 0)
                {
                    if (houseCount == 3)
                    {
                        house1Weight = 25; house2Weight = 15; house3Weight = 10;
                    }
                    else if (houseCount == 2)
                    {
                        house1Weight = 30; house2Weight = 20;
                    }
                    else if (houseCount == 1)
                    {
                        house1Weight = 50;
                    }
                }

                // The order matters: each sub-step overwrites checkPoint, weight and aspectFlags.
                // HouseSub and PlanetSub also consume houseCount and planetCount.
                GlobalSub();
                MoonSub();
                HouseSub();
                PlanetSub();

                // Bands for the chance of happening give base indexes 22, 18, 14 and 10, spaced 4
                // apart so the timing band can add 0 to 3.
                if (probHappen < 45)
                    predictionIndex = 22;
                else if (probHappen < 60)
                    predictionIndex = 18;
                else if (probHappen < 75)
                    predictionIndex = 14;
                else
                    predictionIndex = 10;

                // The timing parts from GlobalSub and MoonSub can reach lagnaKarika in total
                // (10+10 or 20+20), so scaling by 50/lagnaKarika caps them at 50. A bonus is then
                // added from the lord of the lagna's ninth-of-a-sign: for a lagna at 47.5°,
                // 17.5/3.333 floors to 5, signLord[5] is 4, and the bonus is 25.
                probTime = probTime * 50d / lagnaKarika + navamsaBonus[signLord[(ushort)Astronomy.Modulo(System.Math.Floor(Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[0], 30d) / 3.33333333), 12d)]];
                // Lower timing adds more, so the weakest case reaches 22+3 = 25.
                if (probTime < 45)
                    predictionIndex += 3;
                else if (probTime < 60)
                    predictionIndex += 2;
                else if (probTime < 75)
                    predictionIndex += 1;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Fills aspectFlags[1..9] for the point in checkPoint. Index 0 is never set, so a lord of
        /// 0 never counts as aspecting.
        /// </summary>
        private void PhalitaDeterm()
        {
            try
            {
                ushort qa;
                ushort a;
                // Values 1..12 are chart points. Values above 12 mean house checkPoint-12 from the
                // lagna, so 13 is the lagna sign itself and evalHouse+12 is a query house.
                if (checkPoint <= 12)
                    a = rasi[checkPoint];
                else
                    a = (ushort)Astronomy.Modulo(rasi[0] + checkPoint - 13, 12d);

                for (qa = 1; qa <= 9; qa++)
                    aspectFlags[qa] = 0;

                // A point never aspects itself. For house and lagna values (13 and up), no planet
                // is skipped.
                for (qa = 1; qa <= 9; qa++)
                {
                    if (qa != checkPoint)
                    {
                        if (a == rasi[qa])
                            aspectFlags[qa] = 1;
                        // Counts signs from the planet forward to the point, 1-based: 1 is the
                        // same sign and 7 is the opposite sign.
                        ushort relRasi = (ushort)(Astronomy.Modulo(a - rasi[qa], 12d) + 1d);   // Difference between the point and the Planet Rasi
                        if (relRasi == 7)
                            aspectFlags[qa] = 1;        // Diametrically Opposite Sign
                        // Points 3, 5 and 7 also aspect at the 4th/8th, 5th/9th and 3rd/10th sign
                        // counts. For example, point 3 in sign 2 with the target in sign 5 gives a
                        // count of 4 and is flagged.
                        if (qa == 3)
                        {
                            if (relRasi == 4 || relRasi == 8)
                                aspectFlags[qa] = 1;
                        }
                        else if (qa == 5)
                        {
                            if (relRasi == 5 || relRasi == 9)
                                aspectFlags[qa] = 1;
                        }
                        else if (qa == 7)
                        {
                            if (relRasi == 3 || relRasi == 10)
                                aspectFlags[qa] = 1;
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Lagna part, which can reach lagnaKarika from degree, sign and aspects, plus moonKarika
        /// from the lagna lord's placement and aspects.
        /// </summary>
        void GlobalSub()    // For Lagna
        {
            try
            {
                ushort _pit = 0;
                double _fil;

                checkPoint = 13;
                PhalitaDeterm();
                CollectAspects(lagnaAspects);

                // Integer division of the karika, then stored as double, so 20 gives 10.
                unitWeight = lagnaKarika / 2;
                _fil = Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[0], 30d);
                if (_fil > 15)
                    _fil = 30 - _fil;

                // The degree is folded to its distance from the nearer sign edge (0..15), so
                // mid-sign earns up to half the unit. For example, 12° with unit 10 gives 5/15*12
                // = 4.
                weight = unitWeight / 2 / 15 * _fil;

                // The sign-type bonus is half the unit for signs labelled fixed or movable and a
                // quarter for dual signs. _pit records the type (0, 1, 2) for lagnaDetails[2].
                if (rasi[0] == 1 || rasi[0] == 4 || rasi[0] == 7 || rasi[0] == 10)
                {
                    // Fixed Sign
                    weight = weight + (unitWeight / 2);
                    _pit = 0;
                }

                if (rasi[0] == 0 || rasi[0] == 3 || rasi[0] == 6 || rasi[0] == 9)
                {
                    // Movable Sign
                    weight = weight + unitWeight / 2;
                    _pit = 1;
                }

                if (rasi[0] == 2 || rasi[0] == 5 || rasi[0] == 8 || rasi[0] == 11)
                {
                    // Dual Sign
                    weight = weight + unitWeight / 4;
                    _pit = 2;
                }

                probHappen = probHappen + weight;                // Accumulate the Chance
                weights[0] = weight;                   // Keep the Weight Factor in weights()
                weights[1] = weight;                   // Lagna Weight
                probTime = probTime + weight;
                unitWeight = lagnaKarika / 2;
                // Uses the aspectFlags computed for the lagna sign above. This aspect weight adds
                // to the happening score only and is not recorded in weights.
                AspectByLord();
                probHappen = probHappen + weight;
                // From here on, the lagna lord is scored as a planet, with relationWeight set to
                // moonKarika, so placement and aspect can each reach half of it.
                checkPoint = lagnaLord;      // Lord of the Sign Lagna is Occupying
                relationWeight = moonKarika;
                PlacementWeight();
                weights[2] = weight;
                AspectWeight();
                weights[3] = weight;
                CollectAspects(lagnaWeightAspects);

                // Detail slots: 0-based sign, whole degrees within the sign, sign-type code, house
                // of the lagna lord, and dignity code of the lagna lord.
                lagnaDetails[0] = rasi[0]; lagnaDetails[1] = (ushort)System.Math.Floor(Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[0], 30d)); lagnaDetails[2] = _pit;
                lagnaDetails[3] = pointHouse; lagnaDetails[4] = pointDignity;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Scores point 2 using the planetary karika, not moonKarika. The nakshatra weight adds to
        /// both scores; placement and aspect add to happening only.
        /// </summary>
        void MoonSub()
        {
            ushort _mil, _met = 0;

            try
            {
                // Integer half of planetKarika, so 20 gives 10.
                unitWeight = planetKarika / 2;
                _mil = nakshatra[2];

                // Nakshatra classes by index modulo 4, with exceptions, tested in this order. Code
                // 5 gets the full unit (for example 7, 22, 26; 23 is excluded and falls to code
                // 6). Code 6 gets 70% (for example 4, 23; 24 is excluded). Code 7 gets 30% (for
                // example 5; 21 is excluded). Everything else gets 0.
                if ((Astronomy.Modulo(_mil, 4d) == 3 && _mil != 23) || _mil == 26 || _mil == 22)
                {
                    _met = 5;
                    weight = unitWeight;
                }
                else if ((Astronomy.Modulo(_mil, 4d) == 0 && _mil != 24) || _mil == 23)
                {
                    _met = 6;
                    weight = unitWeight * 7 / 10;
                }
                else if (Astronomy.Modulo(_mil, 4d) == 1 && _mil != 21)
                {
                    _met = 7;
                    weight = unitWeight * 3 / 10;
                }
                else
                {
                    _met = 8;
                    weight = 0;
                }

                probHappen = probHappen + weight;
                probTime = probTime + weight;
                weights[4] = weight;
                checkPoint = 2;
                relationWeight = planetKarika / 2;
                PlacementWeight();
                weights[5] = weight;
                AspectWeight();
                weights[6] = weight;
                CollectAspects(moonAspects);

                moonDetails[0] = nakshatra[2];
                // Quarter of the nakshatra, 1..4, in spans of 13°20′ divided into 3°20′ parts. For
                // example, 50° in nakshatra 3 gives (50-40)*0.3 = 3, so the quarter is 4.
                moonDetails[1] = (ushort)(System.Math.Floor((GlobalFunction.ActiveSet.PlanetDegree[2] - nakshatra[2] * 40d / 3d) * 3d / 10d) + 1d);
                moonDetails[2] = _met;
                moonDetails[3] = pointHouse;
                moonDetails[4] = pointDignity;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Evaluates the query houses in slot order, stopping once houseCount non-zero houses have
        /// been counted down.
        /// </summary>
        void HouseSub()
        {
            try
            {
                if (houseCount == 0)
                    return;
                evalHouse = house1;
                houseCount--;
                relationWeight = house1Weight;
                evalHouseLord = house1Lord;
                HouseEval();
                if (houseCount == 0)
                    return;
                evalHouse = house2;
                houseCount--;
                relationWeight = house2Weight;
                evalHouseLord = house2Lord;
                HouseEval();
                if (houseCount == 0)
                    return;
                evalHouse = house3;
                houseCount--;
                relationWeight = house3Weight;
                evalHouseLord = house3Lord;
                HouseEval();
                // Reached only when all three houses were evaluated.
                house1Details[0] = 9;
                house2Details[0] = 9;
                house3Details[0] = 9;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The count is decremented only before planet 1, so planet 2 runs exactly when planetCount
        /// started at 2.
        /// </summary>
        void PlanetSub()
        {
            try
            {
                if (planetCount == 0)
                    return;
                evalPlanet = planet1;
                relationWeight = planet1Weight;
                planetCount--;
                PlanetEval();
                if (planetCount == 0)
                    return;
                evalPlanet = planet2;
                relationWeight = planet2Weight;
                PlanetEval();
                planet1Details[0] = 9;
                planet2Details[0] = 9;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Scores the point in checkPoint with unit relationWeight/2, adds the result to
        /// probHappen, and leaves it in weight for the caller to record. It also sets pointHouse
        /// and pointDignity.
        /// </summary>
        void PlacementWeight()
        {
            try
            {
                unitWeight = relationWeight / 2;
                weight = 0;
                // A retrograde point takes the full unit and skips the house and relation formula.
                if (GlobalFunction.ActiveSet.Retro[checkPoint] > 0)
                    weight = unitWeight;

                pointHouse = planetHouse[checkPoint];
                if (signLord[rasi[checkPoint]] == checkPoint)
                    pointDignity = 4;
                else
                    pointDignity = planetRelation[checkPoint];

                // House strength gives up to half the unit, and relation gives half the unit for
                // codes 0 and 1 or (8-code)/16 of it otherwise. For example, unit 5 in house 5
                // (75) with code 4 gives 1.875 + 1.25 = 3.125.
                if (weight != unitWeight)
                {
                    weight = unitWeight * houseStrength[planetHouse[checkPoint]] / 200;
                    if (planetRelation[checkPoint] < 2)
                        weight = weight + unitWeight / 2;
                    else
                        weight = weight + (8 - planetRelation[checkPoint]) * unitWeight / 16;
                }
                probHappen = probHappen + weight;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Recomputes aspectFlags for checkPoint and adds the AspectByLord result using unit
        /// relationWeight/2. AspectByLord resets weight, so the retrograde value set here does not
        /// carry into the result.
        /// </summary>
        void AspectWeight()
        {
            try
            {
                PhalitaDeterm();
                unitWeight = relationWeight / 2;
                weight = 0;
                if (GlobalFunction.ActiveSet.Retro[checkPoint] > 0)
                    weight = unitWeight;
                AspectByLord();
                probHappen = probHappen + weight;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Scores each aspecting point 10 if its relation code is below 2, otherwise 7 minus its
        /// dignity code. Only the best score counts, scaled so that 10 equals one unitWeight.
        /// </summary>
        void AspectByLord()
        {
            try
            {
                ushort[] _kol = new ushort[10];
                byte[] _pol = new byte[10];
                ushort _aj;
                Teva asv = new Teva();
                asv.CalcDignity(ref _pol, GlobalFunction.ActiveSet.Rasi);
                for (_aj = 1; _aj <= 9; _aj++)
                {
                    // _kol starts at zero, so points that do not aspect contribute nothing, and no
                    // aspects give a weight of 0.
                    if (aspectFlags[_aj] != 0)
                    {
                        if (planetRelation[_aj] < 2)
                            _kol[_aj] = 10; // Karana karika
                        else
                            _kol[_aj] = (ushort)(7 - _pol[_aj]); // lord aspecting the sign
                    }
                }
                weight = 0;
                for (_aj = 1; _aj <= 9; _aj++)
                {
                    if (weight < _kol[_aj])
                        weight = _kol[_aj];
                }

                // For example, a best score of 10 with unit 10 gives 10, and a best score of 4
                // gives 4.
                weight *= unitWeight / 10d;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Adds whatever the shared weight field currently holds, so the result depends on which
        /// step last set weight.
        /// </summary>
        void PlntAspectBonus()
        {
            probHappen = probHappen + weight;
        }
        /// <summary>
        /// Scores one query house with budget relationWeight, split as a third for direct aspects,
        /// a third for aspects by lords, and a sixth each for the lord's placement and the lord's
        /// aspects.
        /// </summary>
        void HouseEval()
        {
            try
            {
                // The five direct-aspect bonuses below add up to exactly this unit: 1/4 + 1/8 +
                // 1/4 + 1/4 + 1/8.
                unitWeight = relationWeight / 3;
                weight = 0;
                checkPoint = (ushort)(evalHouse + 12);
                PhalitaDeterm();
                if (evalHouse == house1)
                    CollectAspects(house1Aspects);
                else if (evalHouse == house2)
                    CollectAspects(house2Aspects);
                else if (evalHouse == house3)
                    CollectAspects(house3Aspects);

                // On the house sign: the house lord, point 2 and the lagna lord each add their
                // share when they aspect it.
                if (aspectFlags[evalHouseLord] == 1)
                    weight = weight + unitWeight / 4;
                if (aspectFlags[2] == 1)
                    weight = weight + unitWeight / 8;
                if (aspectFlags[lagnaLord] == 1)
                    weight = weight + unitWeight / 4;

                // Then the house lord aspecting the lagna, and point 2 aspecting the house lord,
                // each reuse aspectFlags for a new checkPoint.
                checkPoint = 13;
                PhalitaDeterm();
                if (aspectFlags[evalHouseLord] == 1)
                    weight = weight + unitWeight / 4;

                checkPoint = evalHouseLord;
                PhalitaDeterm();
                if (aspectFlags[2] == 1)
                    weight = weight + unitWeight / 8;

                // For example, relationWeight 30 gives unit 10, and all five aspects give 10.
                probHappen = probHappen + weight;
                weights[7] = weight;
                weights[11] = 0;
                weights[15] = 0;

                // aspectFlags was overwritten for the lord and the lagna above, so it must be
                // recomputed for the house before AspectByLord.
                checkPoint = (ushort)(evalHouse + 12);
                PhalitaDeterm();
                AspectByLord();
                if (evalHouse == house1)
                    weights[8] = weight;
                else if (evalHouse == house2)
                    weights[12] = weight;
                else if (evalHouse == house3)
                    weights[16] = weight;
                probHappen = probHappen + weight;

                checkPoint = evalHouseLord;
                // Reducing relationWeight to a third makes placement and aspect each use a sixth
                // of the house budget. For example, 30 becomes 10, giving unit 5 in each.
                relationWeight = relationWeight / 3;
                PlacementWeight();
                if (evalHouse == house1)
                {
                    house1Details[1] = pointHouse;
                    house1Details[2] = pointDignity;
                    weights[9] = weight;
                }
                else if (evalHouse == house2)
                {
                    house2Details[1] = pointHouse;
                    house2Details[2] = pointDignity;
                    weights[13] = weight;
                }
                else if (evalHouse == house3)
                {
                    house3Details[1] = pointHouse;
                    house3Details[2] = pointDignity;
                    weights[17] = weight;
                }

                AspectWeight();
                if (evalHouse == house1)
                    weights[10] = weight;
                else if (evalHouse == house2)
                    weights[14] = weight;
                else if (evalHouse == house3)
                    weights[18] = weight;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Scores a query planet with budget relationWeight: half for house and aspect bonuses, and
        /// a quarter each for placement and aspect strength.
        /// </summary>
        void PlanetEval()
        {
            try
            {
                unitWeight = relationWeight / 2;
                weight = 0;
                // Being in the lagna house or a query house is worth half the unit.
                if (planetHouse[evalPlanet] == 1 || planetHouse[evalPlanet] == house1 || planetHouse[evalPlanet] == house2 || planetHouse[evalPlanet] == house3)
                    weight = weight + unitWeight / 2;

                checkPoint = evalPlanet;
                PhalitaDeterm();
                if (evalPlanet == planet1)
                    CollectAspects(planet1Aspects);
                else if (evalPlanet == planet2)
                    CollectAspects(planet2Aspects);

                // Aspects from the lagna lord and from point 2 add a quarter each. If the planet
                // is itself one of these, its own flag is skipped by PhalitaDeterm.
                if (aspectFlags[lagnaLord] == 1)
                    weight = weight + unitWeight / 4;
                if (aspectFlags[2] == 1)
                    weight = weight + unitWeight / 4;

                probHappen = probHappen + weight;
                if (evalPlanet == planet1)
                    weights[19] = weight;
                else if (evalPlanet == planet2)
                    weights[22] = weight;

                checkPoint = evalPlanet;
                // Passing half the budget makes PlacementWeight and AspectWeight each work on a
                // quarter. For example, a weight of 20 gives 10, and each then has unit 5.
                relationWeight = unitWeight;
                PlacementWeight();
                if (evalPlanet == planet1)
                {
                    planet1Details[1] = pointHouse;
                    planet1Details[2] = pointDignity;
                    weights[20] = weight;
                }
                else if (evalPlanet == planet2)
                {
                    planet2Details[1] = pointHouse;
                    planet2Details[2] = pointDignity;
                    weights[23] = weight;
                }

                AspectWeight();
                if (evalPlanet == planet1)
                    weights[21] = weight;
                else if (evalPlanet == planet2)
                    weights[24] = weight;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Writes the numbers of aspecting points in ascending order from slot 0, based on the
        /// current aspectFlags. Slots after the last one written keep their earlier contents.
        /// </summary>
        void CollectAspects(ushort[] target)
        {
            try
            {
                ushort count = 0;
                for (ushort planet = 1; planet <= 9; planet++)
                {
                    if (aspectFlags[planet] == 1)
                    {
                        // The target arrays have 9 slots, which is enough for all nine possible
                        // points.
                        target[count] = planet;
                        count++;
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
