/*
 * Detects yoga combinations in the chart held in GlobalFunction.ActiveSet and records each match
 * as a numeric code plus a comma-joined text of the planets involved. CallYogaCalc runs
 * FindBasicYogas, FindHouseYogas and FindLaterHouseYogas in that order. The first one fills the
 * shared tables planetHouse, planetDignity, navamsaSign, panchamsaSign and planetState, and runs
 * House_KP.CalcBhavaChalit; the other two read those tables, so they depend on it running first.
 * Each rule loads planets into the scratch arrays listA to listD, narrows them with filter
 * helpers, merges lists with MergeUnique and calls AddYoga. The filter helpers move matches to the
 * front and return the last kept index, or -1 when nothing matches. AddYoga offsets the code by
 * the current yogaGroup. The collected codes go to the database layer for names, and
 * CallYogaPrediction fetches text for one stored code.
 */
using System;
using System.Collections.Generic;

namespace DallaRa
{
    /// <summary>
    /// All working state lives in instance fields that every rule method shares. The result lists
    /// are cleared only at the start of FindBasicYogas, so the results of FindHouseYogas and
    /// FindLaterHouseYogas are added after those of the latest FindBasicYogas run on the same
    /// instance.
    /// </summary>
    public class Yogas
    {
        #region Declarations
        /// <summary>
        /// Whole-sign house of each index, 1..12, counted from the sign in Rasi[0]. FindBasicYogas
        /// fills indexes 0..12, so index 0 always holds 1. The house-based helpers read this table,
        /// not Rasi directly.
        /// </summary>
        internal SByte[] planetHouse;
        /// <summary>
        /// Dignity code for each planet, filled by Teva.CalcDignity. The helpers test codes 1, 2,
        /// 3, 4, 6 and 7 and the range 5 and up; each helper lists the codes it accepts.
        /// </summary>
        byte[] planetDignity;
        /// <summary>
        /// navamsaSign and panchamsaSign hold signs 1..12 for indexes 0..9. Index 0 of navamsaSign
        /// is the base that navamsa houses are counted from. planetState is looked up from
        /// navamsaSign by FillPlanetStates.
        /// </summary>
        SByte[] navamsaSign, panchamsaSign, planetState;
        /// <summary>
        /// Read by AddYoga to choose the code offset. Each Find method sets it before a block of
        /// rules, and every AddYoga call after that uses the value until the next assignment.
        /// </summary>
        SByte yogaGroup;
        /// <summary>
        /// Scratch planet lists with nine slots and house lists with twelve slots, overwritten in
        /// place by each rule. CollectAspecting writes its result into listC and
        /// CollectStrongPlanets into listB. A rule therefore reads those fields right after the
        /// call, before another call replaces them.
        /// </summary>
        SByte[] listA, listB, listC, listD, matchList, altMatchList;
        /// <summary>
        /// Templates that rules copy into the scratch lists before filtering, because the filters
        /// rewrite their input in place.
        /// </summary>
        readonly SByte[][] presetLists;
        /// <summary>
        /// House numbers (kendra, trikona, dusthana, favourable) and planet numbers (malefics,
        /// benefics). Planets 8 and 9 are among the malefics. Rules copy these arrays into scratch
        /// lists before any in-place filtering.
        /// </summary>
        readonly SByte[] kendraHouses, trikonaHouses, dusthanaHouses, favourableHouses, malefics, benefics;
        /// <summary>
        /// Planet numbers 1..9 and sign numbers 1..12, set in the constructor. Rules compare them
        /// with Rasi entries and use them to index the per-planet arrays.
        /// </summary>
        readonly SByte sun, moon, mars, mercury, jupiter, venus, saturn, rahu, ketu, aries, taurus, gemini, cancer, signLeo, virgo, libra, scorpio, sagittarius, capricorn, aquarius, pisces;
        /// <summary>
        /// Supplies bhavaMiddle to NearestToCusp once FindBasicYogas has run CalcBhavaChalit on it.
        /// </summary>
        House_KP housePositions = new House_KP();
        /// <summary>
        /// yogaCodes and YogaPlanetArr grow together, one entry each per AddYoga call, so the same
        /// index links a code with its planet text.
        /// </summary>
        internal List<UInt16> yogaCodes = new List<UInt16>();
        public List<string> YogaPlanetArr = new List<string>();
        /// <summary>
        /// Filled from the database layer by CallYogaCalc, one name list for the joined codes.
        /// </summary>
        internal List<string> yogaNames = new List<string>();
        /// <summary>
        /// Comma-joined code string that CallYogaCalc builds and passes to GetYogaNameFromDb.
        /// </summary>
        internal string yogaCodeText;
        #endregion

        /// <summary>
        /// Static, so it is shared by every instance; CallYogaPrediction sets it to the code it
        /// looks up.
        /// </summary>
        internal static short currentYogaCode;

        /// <summary>
        /// Fixes the planet and sign numbering, builds the house, planet and preset lists, and
        /// sizes the shared arrays that the Find methods fill.
        /// </summary>
        public Yogas()
        {
            sun = 1; moon = 2; mars = 3; mercury = 4; jupiter = 5; venus = 6; saturn = 7; rahu = 8; ketu = 9;
            aries = 1; taurus = 2; gemini = 3; cancer = 4; signLeo = 5; virgo = 6;
            libra = 7; scorpio = 8; sagittarius = 9; capricorn = 10; aquarius = 11; pisces = 12;

            // House lists use house numbers and planet lists use planet numbers, so a rule must
            // pair a planet list with a house list when calling AllInHouses or FilterInHouses.
            kendraHouses = new SByte[] { 1, 4, 7, 10 };
            trikonaHouses = new SByte[] { 1, 5, 9 };
            dusthanaHouses = new SByte[] { 6, 8, 12 };
            favourableHouses = new SByte[] { 1, 2, 3, 4, 5, 7, 9, 10, 11 };
            malefics = new SByte[] { 1, 3, 7, 8, 9 };
            benefics = new SByte[] { 2, 4, 5, 6 };

            // Planet and house sets of the rules, by the count each rule reads (see the callers).
            SByte[] sevenPlanets = { 1, 2, 3, 4, 5, 6, 7 };
            // Helper arrays placed into presetLists below. Several slots refer to the same array
            // object.
            SByte[] notSunMoon = { 3, 4, 5, 6, 7, 8, 9 };
            SByte[] notSun = { 2, 3, 4, 5, 6, 7, 8, 9 };
            SByte[] starPlanets = { 3, 4, 5, 6, 7 };
            SByte[] kendraTrikona = { 1, 4, 5, 7, 9, 10 };
            // Slots such as 10, 43, 56 and 57 refer to one array, and so do 33 and 34, 41 and 42,
            // and 58 to 61. Writing into one slot would change the others. The rules only copy
            // slots out, with CopyTo or Clone.
            presetLists = new SByte[][] {
                // 0..7: all nine planets in five houses (four houses from a kendra and the node axis)
                new SByte[] { 1, 2, 3, 4, 7 }, new SByte[] { 4, 5, 6, 7, 10 }, new SByte[] { 7, 8, 9, 10, 1 }, new SByte[] { 10, 11, 12, 1, 4 },
                new SByte[] { 1, 2, 3, 4, 10 }, new SByte[] { 4, 5, 6, 7, 1 }, new SByte[] { 7, 8, 9, 10, 4 }, new SByte[] { 10, 11, 12, 1, 7 },
                new SByte[] { 1, 3, 5, 7, 9, 11 },          // 8 chakra: odd houses
                new SByte[] { 2, 4, 6, 8, 10, 12 },         // 9 samudra: even houses
                notSunMoon,                                 // 10 planets in the 12th from the Sun
                new SByte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, // 11 all planets
                new SByte[0],                               // 12 (unused)
                new SByte[] { 1, 2, 5, 7 },                 // 13 Sun, Moon, Jupiter, Saturn of rule 23
                new SByte[] { 2, 3, 4, 5, 7 },              // 14 Moon, Mars, Mercury, Jupiter, Saturn of rule 24
                kendraTrikona,                              // 15
                new SByte[] { 2, 3, 4 },                    // 16 the others round the Sun in the 3rd (Moon full in the 9th)
                new SByte[] { 4, 5, 6 },                    // 17 in the 3rd and 5th from Mars
                new SByte[] { 4, 5, 6 },                    // 18
                new SByte[] { 1, 2, 3, 4, 5, 7 },           // 19 the six planets of rule 80
                new SByte[] { 1, 2, 3, 4, 6, 7 },           // 20 the six planets of rule 88
                new SByte[] { 2, 5, 8, 11 },                // 21 vapi: panapharas
                new SByte[] { 1, 3, 7 },                    // 22 three malefics in the 8th
                new SByte[] { 3, 6, 9, 12 },                // 23 vapi: apoklimas
                new SByte[] { 1, 5, 9 },                    // 24 shringataka
                new SByte[] { 1, 3, 5, 7, 9, 11 },          // 25 odd signs
                new SByte[] { 4, 7, 10 },                   // 26 kendras from the Moon (gajakesari)
                new SByte[] { 3, 6, 10, 11 },               // 27 upachayas (vasumati)
                new SByte[] { 6, 8, 12 },                   // 28 harsha
                new SByte[] { 6, 8, 12 },                   // 29 sarala
                new SByte[] { 1, 3, 7, 8, 9 },              // 30 malefics
                new SByte[] { 6, 8, 12 },                   // 31 vimala
                new SByte[] { 2, 3, 4, 5, 6, 7 },           // 32
                sevenPlanets,                               // 33 Sun .. Saturn; as houses 1 .. 7 (nauka)
                sevenPlanets,                               // 34
                new SByte[] { 1, 2, 3, 4 },                 // 35 yupa
                new SByte[] { 4, 5, 6, 7 },                 // 36 ishu
                new SByte[] { 7, 8, 9, 10 },                // 37 shakti
                new SByte[] { 2, 6, 10 },                   // 38 hala
                new SByte[] { 3, 7, 11 },                   // 39 hala
                new SByte[] { 4, 8, 12 },                   // 40 hala
                starPlanets,                                // 41 sunapha
                starPlanets,                                // 42 anapha
                notSunMoon,                                 // 43 durudhura
                new SByte[] { 2, 4, 5, 6 },                 // 44
                new SByte[] { 2, 4, 5, 6 },                 // 45
                kendraTrikona,                              // 46
                kendraTrikona,                              // 47
                new SByte[] { 1, 2, 3, 4, 5, 6, 7, 9, 10, 11, 12 }, // 48 any house but the 8th
                starPlanets,                                // 49
                kendraTrikona,                              // 50
                new SByte[] { 8 },                          // 51
                new SByte[] { 1, 4, 7, 8, 10 },             // 52 kendras and the 8th
                new SByte[] { 2, 4, 5, 6 },                 // 53 benefics
                new SByte[] { 1, 4, 7, 10 },                // 54
                new SByte[] { 1, 5, 9 },                    // 55
                notSunMoon,                                 // 56 kemadruma: 2nd from the Moon
                notSunMoon,                                 // 57 kemadruma: 12th from the Moon
                notSun,                                     // 58 vasi
                notSun,                                     // 59 vesi
                notSun,                                     // 60 ubhayachari
                notSun };                                   // 61 ubhayachari

            // planetHouse has 13 slots because FindBasicYogas fills indexes 0..12. The per-planet
            // arrays have 10 slots for indexes 0..9.
            planetHouse = new SByte[13];
            navamsaSign = new SByte[10];
            panchamsaSign = new SByte[10];
            planetState = new SByte[10];
            planetDignity = new byte[10];
            // Nine slots is the most that MergeUnique and the filters may write. Writing past it
            // throws, and the catch in the helper swallows the exception.
            listA = new SByte[9];
            listB = new SByte[9];
            listC = new SByte[9];
            listD = new SByte[9];
            // House lists for AllInHouses and the filters. Twelve slots leave room for the
            // eleven-house preset 48 and for altMatchList being copied whole into matchList.
            matchList = new SByte[12];
            altMatchList = new SByte[12];
        }

        /// <summary>
        /// Fills states[1..9]. For each planet it reads the next twelve entries of stateTable as
        /// that planet's row, one entry per sign, and picks the entry for the planet's navamsa
        /// sign. Example: planet 2 uses entries 12..23, and a navamsa sign of 3 picks entry 14.
        /// navamsaSign must be filled before this runs. A 0 there would read row[-1], which throws;
        /// the exception is swallowed, that planet stays at 0 and the later planets keep their old
        /// values.
        /// </summary>
        void FillPlanetStates(ref SByte[] states)
        {
            try
            {
                SByte tableIndex = default(SByte);

                SByte[] row = new SByte[12];

                // 108 entries, twelve per planet, for planets 1..9 in order. tableIndex walks them
                // straight through, so the order of this table is the planet order.
                SByte[] stateTable = new SByte[]{1,6,5,4,3,5,7,4,4,6,6,4,5,1,4,3,4,4,5,7,5,5,5,5,3,5,6,7,4,6,5,3,4,1,5,4,5,4,3,6,4,1,4,5,5,5,5,7,4,6,6,1,4,6,6,4,3,7,5,3,5,3,4,6,6,7,3,5,5,4,4,1,7,4,4,6,6,4,1,6,5,3,3,5,6,4,1,6,6,2,4,6,7,4,4,5,4,5,7,4,6,6,5,4,1,6,6,2};
                for (SByte planet = 1; planet <= 9; planet++)
                {
                    states[planet] = 0;
                    for (SByte sign = 0; sign <= 11; sign++)
                    {
                        row[sign] = stateTable[tableIndex];
                        tableIndex += 1;
                    }
                    // Navamsa signs run 1..12, so subtracting 1 gives the slot in row.
                    states[planet] = row[navamsaSign[planet] - 1];
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// True for dignity codes 1 and 3, the codes that IsExalted and IsInOwnSign each test on
        /// their own.
        /// </summary>
        bool IsStrongDignity(SByte planet)
        {
            if (planetDignity[planet] == 3 || planetDignity[planet] == 1)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// True only when each of the first count planets has its planetHouse among the first
        /// houseCount entries of houses. The scan stops at the first planet that matches none. With
        /// count 0 the loop never runs and the result is false, so an empty list never satisfies a
        /// rule. Example: planets {2, 5} with houses {3, 10} is true when the Moon is in 3 or 10
        /// and Jupiter is in 3 or 10, not necessarily the same one.
        /// </summary>
        bool AllInHouses(SByte[] planets, SByte count, SByte[] houses, SByte houseCount)
        {
            byte index = 0;
            byte houseIndex = 0;
            bool found = false;
            try
            {
                while (index < count)
                {
                    for (houseIndex = 0; houseIndex < houseCount; houseIndex++)
                    {
                        if (planetHouse[planets[index]] == houses[houseIndex])
                        {
                            found = true;
                            break;
                        }
                        else
                        {
                            // found is reset for each house tried. After the inner loop it
                            // therefore shows only whether the current planet matched.
                            found = false;
                        }
                    }
                    if (found == false)
                    {
                        break;
                    }
                    else
                    {
                        index += 1;
                    }
                }
            }
            catch (Exception)
            {
            }
            // If an exception occurs, for example an index past a table, the method returns
            // whatever found held at that moment.
            return found;
        }

        /// <summary>
        /// Rewrites the first count entries of houses, read as houses counted from the given
        /// planet, into houses counted from house 1. The formula is (house + baseHouse - 2) mod 12,
        /// plus 1. Example: with the Moon in house 5, {4, 7, 10} becomes {8, 11, 2}; with the Sun
        /// in house 1, 12 stays 12. The array is changed in place, so callers reload it before
        /// testing again.
        /// </summary>
        void ShiftHousesFrom(SByte planet, ref SByte[] houses, SByte count)
        {
            Int16 index, house;
            Int16 baseHouse = (Int16)planetHouse[planet];

            for (index = 0; index < count; index++)
            {
                house = houses[index];

                // Indexes 0 to 5 each have their own branch with the same formula, so the first
                // six entries are handled.
                if (index == 0)
                {
                    houses[0] = (SByte)(Astronomy.Modulo(house + (baseHouse - 2), 12) + 1);
                }
                if (index == 1)
                {
                    houses[1] = (SByte)(Astronomy.Modulo(house + (baseHouse - 2), 12) + 1);
                }
                if (index == 2)
                {
                    houses[2] = (SByte)(Astronomy.Modulo(house + (baseHouse - 2), 12) + 1);
                }
                if (index == 3)
                {
                    houses[3] = (SByte)(Astronomy.Modulo(house + (baseHouse - 2), 12) + 1);
                }
                if (index == 4)
                {
                    houses[4] = (SByte)(Astronomy.Modulo(house + (baseHouse - 2), 12) + 1);
                }
                if (index == 5)
                {
                    houses[5] = (SByte)(Astronomy.Modulo(house + (baseHouse - 2), 12) + 1);
                }
            }
        }

        /// <summary>
        /// Keeps, at the front of planets and in their original order, each of the first count
        /// planets whose house is among houses. It returns the index of the last kept planet: -1
        /// for none, count - 1 when all match. Callers add 1 to get a count. Example: {2, 4, 5, 6}
        /// with the Moon and Venus in house 1 and houses {1} becomes {2, 6, 5, 6} and returns 1.
        /// Slots after the returned index keep their old values, and when nothing matches the array
        /// is not touched at all.
        /// </summary>
        SByte FilterInHouses(ref SByte[] planets, Int16 count, SByte[] houses, SByte houseCount)
        {
            SByte index;
            SByte houseIndex = new SByte();
            SByte last = -1;
            try
            {
                for (index = 0; index < count; index++)
                {
                    SByte planet = planets[index];
                    
                    for (houseIndex = 0; houseIndex < houseCount; houseIndex++)
                    {
                        SByte house = houses[houseIndex];
                        if (planetHouse[planet] == house)
                        {
                            // The write index never passes the read index, so compacting in place
                            // never overwrites a planet that has not been read yet.
                            last += 1;
                            planets[last] = planet;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return (last);
        }
        
        /// <summary>
        /// Appends to target, after its first count entries, each source entry not already among
        /// those entries. A second pass then removes values that sit next to an equal value, by
        /// swapping the later copy to the end and shortening the list. total receives the final
        /// length. Example: target {3, 5}, count 2, source {5, 2} gives {3, 5, 2} and total 3. An
        /// out-of-range write or a negative sourceCount throws, is swallowed, and leaves total as
        /// the caller passed it.
        /// </summary>
        void MergeUnique(ref SByte[] target, Int16 count, SByte[] source, Int16 sourceCount, ref SByte total)
        {
            try
            {
                SByte[] added = new SByte[sourceCount];
                SByte addedCount = 0;
                SByte found;
                for (SByte sourceIndex = 0; sourceIndex < sourceCount; sourceIndex++)
                {
                    found = 0;
                    for (SByte targetIndex = 0; targetIndex < count; targetIndex++)
                    {
                        if (source[sourceIndex] == target[targetIndex])
                        {
                            found = 1;
                            break;
                        }
                    }
                    if (found == 0)
                    {
                        added[addedCount] = source[sourceIndex];
                        addedCount += 1;
                    }
                }
                // newCount is the count of kept target entries plus those appended from source.
                SByte newCount = (SByte)(count + addedCount);
                addedCount = 0;
                for (SByte targetIndex = (SByte)count; targetIndex < newCount; targetIndex++)
                {
                    target[targetIndex] = added[addedCount];
                    addedCount += 1;
                }
                if (newCount > 0)
                {
                    // The pass restarts from the start after each removal, and it compares
                    // neighbours only, so equal values with another value between them both stay.
                    bool swapped = true;
                    while (swapped)
                    {
                        swapped = false;
                        for (SByte index = 0; index < newCount - 1; index++)
                        {
                            if (target[index] == target[index + 1])
                            {
                                SByte temp = target[index + 1];
                                target[index + 1] = target[newCount - 1];
                                target[newCount - 1] = temp;
                                newCount -= 1;
                                swapped = true;
                                break;
                            }
                        }
                    }
                }
                // total is assigned only here, after the whole merge has run.
                total = newCount;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves planets with dignity code 1, 2 or 3 to the front and returns the last kept index,
        /// or -1 when none qualify.
        /// </summary>
        SByte FilterStrong(ref SByte[] planets, SByte count)
        {
            short index, planet;
            short last = -1;
            try
            {
                for (index = 0; index < count; index++)
                {
                    SByte current = planets[index];
                    planet = current;
                    if (planetDignity[planet] == 2 || planetDignity[planet] == 3 || planetDignity[planet] == 1)
                    {
                        last += 1;
                        planets[last] = planets[index];
                    }
                }
            }
            catch (Exception)
            {
            }
            return (SByte)(last);
        }

        /// <summary>
        /// Rasi[0] is the sign that planetHouse counts from, so this compares the sign of house 1
        /// with the given sign.
        /// </summary>
        bool IsAscendantSign(SByte sign)
        {
            byte ascendant = GlobalFunction.ActiveSet.Rasi[0];
            SByte wanted = sign;
            if (ascendant == wanted)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// Reads the planet's Rasi entry directly, so it tests the sign, not the house.
        /// </summary>
        bool IsInSign(SByte planet, SByte sign)
        {
            byte[] signs = GlobalFunction.ActiveSet.Rasi;
            SByte index = planet;
            if (signs[index] == sign)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// Dignity code 1; IsStrongDignity also accepts it.
        /// </summary>
        bool IsExalted(SByte planet)
        {
            if (planetDignity[planet] == 1)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// Returns a grade from 0 to 4. Rules test grade &gt; 2 (3 or 4) or grade &lt; 3 (0 to 2).
        /// Planets 1..7 are graded by SHAD[21][planet] and planets 8 and 9 by their house. Any
        /// other value leaves the grade at 0.
        /// </summary>
        SByte StrengthGrade(SByte planet)
        {
            SByte house;
            SByte grade = 0;
            try
            {
                // The SHAD ranges do not overlap, so exactly one branch sets the grade for a
                // finite value. Below 0.8 gives 0, 0.8 to 0.9 gives 1, above 0.9 to 1 gives 2,
                // above 1 to 1.2 gives 3, and above 1.2 gives 4. Example: 1.1 gives 3, which
                // passes the > 2 tests.
                if (planet < 8)
                {
                    if (GlobalFunction.ActiveSet.SHAD[21][planet] < 0.8)
                    {
                        grade = 0;
                    }

                    if ((GlobalFunction.ActiveSet.SHAD[21][planet] >= 0.8) && (GlobalFunction.ActiveSet.SHAD[21][planet] <= 0.9))
                    {
                        grade = 1;
                    }

                    if ((GlobalFunction.ActiveSet.SHAD[21][planet] > 0.9) && (GlobalFunction.ActiveSet.SHAD[21][planet] <= 1))
                    {
                        grade = 2;
                    }

                    if ((GlobalFunction.ActiveSet.SHAD[21][planet] > 1) && (GlobalFunction.ActiveSet.SHAD[21][planet] <= 1.2))
                    {
                        grade = 3;
                    }

                    if (GlobalFunction.ActiveSet.SHAD[21][planet] > 1.2)
                    {
                        grade = 4;
                    }
                }

                // Planets 8 and 9 are graded by house: houses 8, 9 and 12 give 0; 4 and 5 give 1;
                // 1 and 7 give 2; 10 and 11 give 3; 2, 3 and 6 give 4.
                if (planet > 7)
                {
                    house = planetHouse[planet];
                    if (house == 8 || house == 9 || house == 12)
                    {
                        grade = 0;
                    }
                    if (house == 4 || house == 5)
                    {
                        grade = 1;
                    }
                    if (house == 1 || house == 7)
                    {
                        grade = 2;
                    }
                    if (house == 10 || house == 11)
                    {
                        grade = 3;
                    }
                    if (house == 2 || house == 3 || house == 6)
                    {
                        grade = 4;
                    }
                }
            }
            catch (Exception)
            {
            }
            return (grade);
        }

        /// <summary>
        /// Moves to the front each of the first count planets that does not appear in excluded, and
        /// returns the last kept index. Example: {1..9} with excluded {2, 6} leaves {1, 3, 4, 5, 7,
        /// 8, 9} in front and returns 6. Callers pass that result on, sometimes as a count and
        /// sometimes plus 1.
        /// </summary>
        SByte RemovePlanets(ref SByte[] planets, SByte count, SByte[] excluded, SByte excludedCount)
        {
            Int32 index = new Int32();
            short last = -1;
            SByte planet = new SByte();
            Int32 matched = 0;
            try
            {
                for (; (index < count); index++)
                {
                    planet = planets[index];
                    for (Int32 excludedIndex = 0; (excludedIndex < excludedCount); excludedIndex++)
                    {
                        SByte other = excluded[excludedIndex];
                        if (planet == other)
                        {
                            matched = 1;
                        }
                    }
                    if (matched == 0)
                    {
                        last = (short)(last + 1);
                        planets[last] = planet;
                    }
                    else
                    {
                        // matched is cleared after each dropped planet, so the next planet is
                        // judged on its own.
                        matched = 0;
                    }
                }
            }
            catch (Exception)
            {
            }
            return (SByte)(last);
        }

        /// <summary>
        /// Dignity code 3; IsStrongDignity also accepts it.
        /// </summary>
        bool IsInOwnSign(SByte planet)
        {
            if (planetDignity[planet] == 3)
            { return true; }
            else
            { return false; }
        }

        bool IsInHouse(SByte planet, SByte house)
        {   
            if (planetHouse[planet] == house)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// Takes PlanetDegree[1] minus PlanetDegree[2] modulo 360, truncates it to an int, and
        /// accepts 168 to 192, which is 12 degrees either side of 180. Example: 200 and 20 give
        /// 180, which is true; 200 and 40 give 160, which is false.
        /// </summary>
        bool IsMoonOpposite()
        {
            int distance = (int)Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[1] - GlobalFunction.ActiveSet.PlanetDegree[2], 360);
            if ((distance >= 168) && (distance <= 192))
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// Moves planets with dignity code 3 to the front and returns the last kept index. This
        /// method has no catch, so an exception passes on to the calling Find method.
        /// </summary>
        SByte FilterOwnSign(ref SByte[] planets, SByte count)
        {
            SByte index;
            Int16 last = -1;
            for (index = 0; index < count; index++)
            {
                if (planetDignity[planets[index]] == 3)
                {
                    last += 1;
                    planets[last] = planets[index];
                }
            }
            return (SByte)(last);
        }

        /// <summary>
        /// Keeps the planets whose Rasi sign equals their navamsaSign and returns the last kept
        /// index. This method has no catch.
        /// </summary>
        SByte FilterVargottama(ref SByte[] planets, SByte count)
        {
            Int16 last = -1;
            for (SByte index = 0; index < count; index++)
            {
                SByte planet = planets[index];
                if (GlobalFunction.ActiveSet.Rasi[planet] == navamsaSign[planet])
                {
                    last += 1;
                    planets[last] = planet;
                }
            }
            return (SByte)(last);
        }

        /// <summary>
        /// Works like AllInHouses but compares each planet's Rasi sign with the given signs. With
        /// count 0 it returns false.
        /// </summary>
        bool AllInSigns(SByte[] planets, SByte count, SByte[] signs, SByte signCount)
        {
            int index = 0;
            int signIndex = 0;
            bool found = false;
            try
            {
                while (index < count)
                {
                    for (signIndex = 0; signIndex < signCount; signIndex++)
                    {
                        if (GlobalFunction.ActiveSet.Rasi[planets[index]] == signs[signIndex])
                        {
                            found = true;
                            break;
                        }
                        else
                        {
                            found = false;
                        }
                    }
                    if (found == false)
                    {
                        break;
                    }
                    else
                    {
                        index += 1;
                    }
                }
            }
            catch (Exception)
            {
            }
            return found;
        }

        /// <summary>
        /// Builds, in the field listC, the entries of others that relate to each entry of planets,
        /// and returns the last filled index or -1. The relation is measured from the other planet:
        /// distance 1 (same house) or 7 counts for every planet, 4 or 8 also for Mars, 5 or 9 for
        /// Jupiter, Rahu and Ketu, and 3 or 10 for Saturn. The same other planet can appear once
        /// per planet it relates to.
        /// </summary>
        SByte CollectAspecting(SByte[] planets, Int16 count, SByte[] others, Int16 otherCount)
        {
            byte index = 0;
            SByte otherIndex, other, distance;
            Int16 last = -1;

            try
            {
                // listC is replaced by a new copy of the all-planets list. An array passed in as
                // planets or others keeps its contents, because the parameter still refers to the
                // old array.
                listC = (SByte[])presetLists[11].Clone();
                while (index < count)
                {
                    SByte planet = planets[index];

                    for (otherIndex = 0; (otherIndex < otherCount); otherIndex++)
                    {
                        other = others[otherIndex];
                        if (planet == other)
                        {
                            // When the other planet is the planet itself, the scan of others ends
                            // for this planet, so entries listed after it are not checked.
                            break;
                        }
                        // distance counts the planet's house from the other's house. Example:
                        // Saturn in house 2 and the planet in house 11 give 11 - 2 + 1 = 10, which
                        // the Saturn rule below accepts.
                        distance = Convert.ToSByte(Astronomy.Modulo(planetHouse[planet] - planetHouse[other], 12) + 1);

                        if (distance == 7 | distance == 1)
                        {
                            last = (Int16)(last + 1);
                            listC[last] = other;
                        }
                        if (other == 3)
                        {
                            if (distance == 4 | distance == 8)
                            {
                                last = (Int16)(last + 1);
                                listC[last] = other;
                            }
                        }
                        switch (other)
                        {
                            case 5:
                            case 8:
                            case 9:
                                {
                                    if (distance == 5 | distance == 9)
                                    {
                                        last = (Int16)(last + 1);
                                        listC[last] = other;
                                    }
                                    break;
                                }
                        }
                        if (other == 7)
                        {
                            if (distance == 3 | distance == 10)
                            {
                                last = (Int16)(last + 1);
                                listC[last] = other;
                            }
                        }
                        // Index 8 is the last slot of the nine-slot listC, so collecting stops
                        // once it is filled.
                        if (last >= 8)
                        {
                            break;
                        }
                    }
                    if (last >= 8)
                    {
                        break;
                    }
                    else
                    {
                        index += 1;
                    }
                }
            }
            catch (Exception)
            {
            }
            return (SByte)(last);
        }

        /// <summary>
        /// True when each of the first count planets has dignity code 1, 2, 3 or 4; the loop stops
        /// at the first one outside those codes. With count 0 it returns false.
        /// </summary>
        bool AllDignified(SByte[] planets, SByte count)
        {
            SByte index = new SByte();
            bool result = false;
            try
            {
                for (index = 0; index < count; index++)
                {
                    SByte planet = planets[index];
                    if (planetDignity[planet] == 2 || planetDignity[planet] == 3 || planetDignity[planet] == 1 || planetDignity[planet] == 4)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Finds the sign of the house counted from Rasi[0] and returns Astronomy.RLord of that
        /// sign as a planet number. Example: Rasi[0] = 10 and house 4 give 13 mod 12 = 1; house 3
        /// gives 0, which becomes 12.
        /// </summary>
        SByte HouseLord(SByte house)
        {
            byte sign = (byte)Astronomy.Modulo(GlobalFunction.ActiveSet.Rasi[0] + (house - 1), 12);
            if (sign != 0)
            {
                return (SByte)(Astronomy.RLord(sign));
            }
            else
            {
                sign = 12;
                return (SByte)(Astronomy.RLord(sign));
            }
        }

        /// <summary>
        /// Moves to the front each planet that reaches the given house and returns the last kept
        /// index. The rules match CollectAspecting, but distance here counts the house from the
        /// planet. Example: Jupiter in house 1 and house 9 give 9 - 1 + 1 = 9, so Jupiter is kept.
        /// Each distance fits only one branch, so a planet is kept at most once.
        /// </summary>
        SByte FilterAspectingHouse(SByte house, ref SByte[] planets, SByte count)
        {
            SByte index = new SByte(), planet = new SByte();
            SByte last = -1;
            try
            {
                for (index = 0; index < count; index++)
                {
                    planet = planets[index];
                    SByte distance = house;
                    distance = Convert.ToSByte(Astronomy.Modulo(distance - planetHouse[planet], 12) + 1);
                    if (distance == 7 || distance == 1)
                    {
                        last += 1;
                        planets[last] = planet;
                    }
                    if (planet == 3)
                    {
                        if (distance == 4 || distance == 8)
                        {
                            last += 1;
                            planets[last] = planet;
                        }
                    }
                    switch (planet)
                    {
                        case 5:
                        case 8:
                        case 9:
                            {
                                if (distance == 5 || distance == 9)
                                {
                                    last += 1;
                                    planets[last] = planet;
                                }
                                break;
                            }
                    }
                    if (planet == 7)
                    {
                        if (distance == 3 || distance == 10)
                        {
                            last += 1;
                            planets[last] = planet;
                        }
                    }
                    if (last == 9)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return (last);
        }

        /// <summary>
        /// Lord of the sign the planet is in, from Astronomy.RLord on its Rasi entry.
        /// </summary>
        SByte SignLord(SByte planet)
        {
            byte[] signs = GlobalFunction.ActiveSet.Rasi;
            SByte index = planet;
            return (SByte)(Astronomy.RLord(signs[index]));
        }

        /// <summary>
        /// Appends to target each source entry not found among target's first count entries,
        /// without the neighbour pass of MergeUnique, and sets total to the new length. Example:
        /// target {3}, count 1, source {9} gives {3, 9} and total 2.
        /// </summary>
        void MergeNewEntries(ref SByte[] target, SByte count, SByte[] source, SByte sourceCount, ref SByte total)
        {
            try
            {
                SByte[] added = new SByte[sourceCount];
                SByte sourceIndex = new SByte(), targetIndex = new SByte(), addedCount = new SByte(), found = new SByte();
                for (sourceIndex = 0; sourceIndex < sourceCount; sourceIndex++)
                {
                    found = 0;
                    for (targetIndex = 0; targetIndex < count; targetIndex++)
                    {
                        if (target[targetIndex] == source[sourceIndex])
                        {
                            found = 1;
                            break;
                        }
                    }
                    if (found == 0)
                    {
                        added[addedCount] = source[sourceIndex];
                        addedCount += 1;
                    }
                }
                SByte newCount = Convert.ToSByte(count + addedCount);
                for (targetIndex = 0; targetIndex < addedCount; targetIndex++)
                {
                    target[count + targetIndex] = added[targetIndex];
                }
                total = newCount;
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Compares each listed planet's sign with the signs of planets 1, 2 and so on up to the
        /// planet's own number, which ends the inner loop. For Sun..Saturn this checks every
        /// lower-numbered pair, so the result is true only when no two of them share a sign. With
        /// count 0 it stays true.
        /// </summary>
        bool AllInDifferentSigns(SByte[] planets, SByte count)
        {
            SByte index = new SByte();
            bool result = true;
            SByte other = new SByte();
            SByte planetLimit = 9;

            try
            {
                for (index = 0; index < count; index++)
                {
                    for (other = 1; other < planetLimit; other++)
                    {
                        if (other == planets[index])
                        {
                            break;
                        }
                        if (GlobalFunction.ActiveSet.Rasi[planets[index]] == GlobalFunction.ActiveSet.Rasi[other])
                        {
                            result = false;
                            return (result);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Counts how many of the 12 signs hold at least one listed planet, which is the number of
        /// distinct signs. Example: Sun..Saturn with only the Sun and Mercury sharing a sign gives
        /// 6.
        /// </summary>
        SByte CountSignPlacements(SByte[] planets, SByte count)
        {
            int sign = default(int), index = default(int);
            SByte total = 0;
            try
            {
                for (sign = 1; sign <= 12; sign += 1)
                    for (index = 0; index < count; index += 1)
                        if (sign == GlobalFunction.ActiveSet.Rasi[planets[index]])
                        {
                            total += 1;
                            break;
                        }
            }
            catch (Exception)
            {
            }
            return total;
        }

        /// <summary>
        /// A Combust entry above 0 makes the result false.
        /// </summary>
        bool IsNotCombust(SByte planet)
        {
            byte[] combust = GlobalFunction.ActiveSet.Combust;
            SByte index = planet;
            if (combust[index] > 0)
            { return false; }
            else
            { return true; }
        }

        /// <summary>
        /// Moves planets with dignity code 7 to the front and returns the last kept index.
        /// </summary>
        SByte FilterDebilitated(ref SByte[] planets, SByte count)
        {
            SByte index = new SByte();
            short last = -1;
            try
            {
                for (index = 0; index < count; index++)
                {
                    if (planetDignity[planets[index]] == (SByte)7)
                    {
                        last += 1;
                        planets[last] = planets[index];
                    }
                }
            }
            catch (Exception)
            {
            }
            return (SByte)(last);
        }

        /// <summary>
        /// Same compaction as FilterInHouses, but the house of each planet is counted from the Moon
        /// by HouseFromMoon.
        /// </summary>
        SByte FilterInHousesFromMoon(ref SByte[] planets, SByte count, SByte[] houses, SByte houseCount)
        {
            int index = default(int);
            int houseIndex = default(int);
            short last = -1;
            try
            {
                for (index = 0; index < count; index++)
                {
                    for (houseIndex = 0; houseIndex < houseCount; houseIndex++)
                    {
                        if (HouseFromMoon(planets[index]) == houses[houseIndex])
                        {
                            last += 1;
                            planets[last] = planets[index];
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return (SByte)(last);
        }

        /// <summary>
        /// Counts the planet's sign from the Moon's sign, Rasi[2]. Example: the Moon in sign 3 and
        /// the planet in sign 6 give 6 - 3 + 1 = 4. For the Moon itself the result is 1.
        /// </summary>
        SByte HouseFromMoon(SByte planet)
        {
            byte[] signs = GlobalFunction.ActiveSet.Rasi;
            SByte index = planet;
            return Convert.ToSByte(Astronomy.Modulo(signs[index] - GlobalFunction.ActiveSet.Rasi[2], 12)+1);
        }

        /// <summary>
        /// Uses the planet number itself as the index into exaltationSigns, so planet p reads entry
        /// p, and returns Astronomy.RLord of that sign. This method has no catch.
        /// </summary>
        SByte ExaltationLord(SByte planet)
        {
            byte[] exaltationSigns = new byte[]{ 1, 2, 10, 6, 4, 12, 7, 3, 9 };
            return (SByte)(Astronomy.RLord(exaltationSigns[planet]));
        }

        /// <summary>
        /// True when any aspecting planet relates to any target planet under the distance rules of
        /// CollectAspecting, measured from the aspecting planet. For each target, the scan of
        /// aspecting planets stops at the target itself. With either count 0 the result is false.
        /// </summary>
        bool IsAspectedBy(SByte[] targets, SByte count, SByte[] aspecting, SByte aspectingCount)
        {
            SByte index;
            SByte aspectIndex = new SByte();
            SByte other = new SByte();
            SByte distance;
            bool aspected = false;
            try
            {
                for (index = 0; index < count; index++)
                {
                    SByte planet = targets[index];
                    for (aspectIndex = 0; aspectIndex < aspectingCount; aspectIndex++)
                    {
                        other = aspecting[aspectIndex];
                        if (planet == other)
                        { break; }
                        distance = Convert.ToSByte(Astronomy.Modulo(planetHouse[planet] - planetHouse[other], 12) + 1);
                        if (distance == 7 || distance == 1)
                        { aspected = true; }
                        if (other == 3)
                        {
                            if (distance == 4 || distance == 8)
                            { aspected = true; }
                        }
                        if ((other == 5 || other == 8 || other == 9) && (distance == 5 || distance == 9))
                        { aspected = true; }
                        if (other == 7)
                        {
                            if (distance == 3 || distance == 10)
                            { aspected = true; }
                        }
                    }
                }
            }
            catch (Exception)
            { }
            return aspected;
        }

        /// <summary>
        /// True when none of the listed planets reaches the house under the distance rules; the
        /// first one that reaches it returns false. With count 0 the result is true.
        /// </summary>
        bool NoneAspectHouse(SByte house, SByte[] planets, SByte count)
        {
            SByte index = new SByte();
            SByte planet = new SByte();
            SByte distance = new SByte();

            try
            {
                for (index = 0; index < count; index++)
                {
                    planet = planets[index];
                    distance = house;
                    distance = Convert.ToSByte(Astronomy.Modulo(distance - planetHouse[planet], 12) + 1);
                    if (distance == 7 || distance == 1)
                    {
                        return false;
                    }
                    if (planet == 3)
                    {
                        if (distance == 4 || distance == 8)
                        {
                            return false;
                        }
                    }
                    switch (planet)
                    {
                        case 5:
                        case 8:
                        case 9:
                            {
                                if (distance == 5 || distance == 9)
                                {
                                    return false;
                                }
                                break;
                            }
                    }
                    if (planet == 7)
                    {
                        if (distance == 3 || distance == 10)
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// True only when each of the first count planets is in the one given house. With count 0
        /// the result is false.
        /// </summary>
        bool AllInHouse(SByte[] planets, Int16 count, SByte house)
        {
            SByte index = new SByte();
            SByte current = new SByte();
            bool result = false;
            try
            {
                while (index < count)
                {
                    current = planetHouse[planets[index]];
                    if (current == house)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                    index += 1;
                }
            }
            catch (Exception)
            {
            }
            return (result);
        }

        /// <summary>
        /// Moves planets with dignity code 1 to the front and returns the last kept index as a
        /// short.
        /// </summary>
        short FilterExalted(ref SByte[] planets, SByte count)
        {
            SByte index = new SByte(), planet = new SByte();
            short last = -1;
            try
            {
                for (index = 0; index < count; index++)
                {
                    planet = planets[index];
                    if (planetDignity[planet] == 1)
                    {
                        last += 1;
                        planets[last] = planet;
                    }
                }
            }
            catch (Exception)
            {
            }
            return (last);
        }

        /// <summary>
        /// True when each listed planet has dignity code 4. With count 0 the result is false.
        /// </summary>
        bool AllInFriendSign(SByte[] planets, SByte count)
        {
            SByte index = new SByte();
            bool result = false;
            try
            {
                for (index = 0; index < count; index++)
                {
                    if (planetDignity[planets[index]] == 4)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Builds its picks in the field listB, starting from a copy of the all-planets list, and
        /// returns the last index filled. Rahu and Ketu are kept in houses 10, 11, 2, 3 and 6, the
        /// houses that give them grade 3 or 4 in StrengthGrade. Other planets are kept when
        /// SHAD[21] is above 1, the same line between grade 2 and grade 3.
        /// </summary>
        SByte CollectStrongPlanets(SByte[] planets, SByte count)
        {
            SByte index = new SByte(), house = new SByte(), planet = new SByte();

            short last = -1;
            try
            {
                presetLists[11].CopyTo(listB, 0);
                for (index = 0; index < count; index++)
                {
                    planet = planets[index];
                    if (planet == 8 || planet == 9)
                    {
                        house = planetHouse[planet];
                        if (house == 10 || house == 11 || house == 2 || house == 3 || house == 6)
                        {
                            last = (short)(last + 1);
                            listB[last] = planet;
                        }
                    }
                    else if (GlobalFunction.ActiveSet.SHAD[21][planet] > 1)
                    {
                        last = (short)(last + 1);
                        listB[last] = planet;
                    }
                }
            }
            catch (Exception)
            {
            }
            return ((SByte)(last));
        }

        /// <summary>
        /// Works like AllInHouses with houses counted from the Moon's sign. With count 0 it returns
        /// false.
        /// </summary>
        bool AllInHousesFromMoon(SByte[] planets, SByte count, SByte[] houses, SByte houseCount)
        {
            SByte index = new SByte();
            SByte houseIndex = new SByte();
            bool found = false;

            try
            {
                while (index < count)
                {
                    for (houseIndex = 0; houseIndex < houseCount; houseIndex++)
                    {
                        if (HouseFromMoon(planets[index]) == houses[houseIndex])
                        {
                            found = true;
                            break;
                        }
                        else
                        {
                            found = false;
                        }
                    }
                    if (found == false)
                    {
                        break;
                    }
                    index += 1;
                }
            }
            catch (Exception)
            {
            }
            return found;
        }

        /// <summary>
        /// Takes the bhavaMiddle of the house of the first planet and returns the planet with the
        /// smallest distance from that point, (middle - degree) mod 360. With &lt;=, a tie goes to
        /// the later planet. With count 0 it returns 0.
        /// </summary>
        SByte NearestToCusp(SByte[] planets, Int16 count)
        {
            double cuspDegree = default(double), nearest = default(double);
            double distance;
            SByte index; SByte result = 0;

            try
            {
                cuspDegree = housePositions.bhavaMiddle[planetHouse[planets[0]]];
                nearest = 360;
                for (index = 0; (index < count); index++)
                {
                    distance = Astronomy.Modulo((cuspDegree - GlobalFunction.ActiveSet.PlanetDegree[planets[index]]), 360);
                    if (distance <= nearest)
                    {
                        nearest = (double)(distance);
                        result = planets[index];
                    }
                }
            }
            catch (Exception)
            { }
            return (result);
        }

        /// <summary>
        /// Returns Astronomy.RLord of the planet's navamsa sign.
        /// </summary>
        SByte NavamsaLord(SByte planet)
        {
            return (SByte)(Astronomy.RLord((byte)navamsaSign[planet]));
        }

        /// <summary>
        /// Dignity code 4.
        /// </summary>
        bool IsInFriendSign(SByte planet)
        {
            if (planetDignity[planet] == (SByte)4)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// The sign of the given house counted from Rasi[0], with 0 mapped to 12. Example: Rasi[0]
        /// = 10 and house 3 give 12 mod 12 = 0, so 12.
        /// </summary>
        SByte HouseSign(SByte house)
        {
            SByte sign = (SByte)(Astronomy.Modulo((GlobalFunction.ActiveSet.Rasi[0] + (house - 1)), 12));
            if (sign != 0)
            {
                return sign;
            }
            else
            {
                sign = 12;
                return sign;
            }
        }

        /// <summary>
        /// Tests membership in beneficPlanets. Once the first planet matches, result stays true; a
        /// later planet outside the set only ends the loop. Every call in this class passes count
        /// 1.
        /// </summary>
        bool IsBenefic(SByte[] planets, SByte count)
        {
            SByte matched, index, beneficIndex;
            bool result = false;
            SByte[] beneficPlanets = new SByte[]{ 2, 4, 5, 6 };
            try
            {
                for (index = 0; index < count; index++)
                {
                    matched = 0;
                    for (beneficIndex = 0; beneficIndex < 4; beneficIndex++)
                    {
                        if (planets[index] == beneficPlanets[beneficIndex])
                        {
                            result = true;
                            matched = 1;
                        }
                    }
                    if (matched == 0)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return (result);
        }

        /// <summary>
        /// Dignity code 7.
        /// </summary>
        bool IsDebilitated(SByte planet)
        {
            if (planetDignity[planet] == 7)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// Moves planets with dignity code 5 or above to the front and returns the last kept index.
        /// Callers use a result below 0 to mean that none is weak.
        /// </summary>
        SByte FilterWeak(ref SByte[] planets, SByte count)
        {
            SByte index;
            short last = 0;
            try
            {
                last = -1;
                for (index = 0; index < count; index++)
                {
                    if (planetDignity[planets[index]] >= 5)
                    {
                        last += 1;
                        planets[last] = planets[index];
                    }
                }
            }
            catch (Exception)
            {
            }
            return (SByte)(last);
        }

        /// <summary>
        /// An odd navamsa sign number gives true.
        /// </summary>
        bool IsNavamsaOdd(SByte planet)
        {
            if (Astronomy.Modulo(navamsaSign[planet], 2) == 1)
            { return true; }
            else
            { return false; }
        }

        bool IsInOddSign(SByte planet)
        {
            byte[] signs = GlobalFunction.ActiveSet.Rasi;
            SByte index = planet;
            if (Astronomy.Modulo(signs[index], 2) == 1)
            { return true; }
            else
            { return false; }
        }

        bool IsInEvenSign(SByte planet)
        {
            byte[] signs = GlobalFunction.ActiveSet.Rasi;
            SByte index = planet;
            if (Astronomy.Modulo(signs[index], 2) == (SByte)0)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// True as soon as one listed planet reaches the house under the distance rules. With count
        /// 0 the result is false.
        /// </summary>
        bool AnyAspectHouse(SByte house, SByte[] planets, SByte count)
        {
            SByte index, planet, distance;
            try
            {
                for (index = 0; index < count; index++)
                {
                    planet = planets[index];
                    distance = house;
                    distance = Convert.ToSByte(Astronomy.Modulo(distance - planetHouse[planet], 12) + 1);
                    if (distance == 7 || distance == 1)
                    {
                        return true;
                    }
                    if (planet == 3)
                    {
                        if (distance == 4 || distance == 8)
                        {
                            return true;
                        }
                    }
                    switch (planet)
                    {
                        case 5:
                        case 8:
                        case 9:
                            {
                                if (distance == 5 || distance == 9)
                                {
                                    return true;
                                }
                                break;
                            }
                    }
                    if (planet == 7)
                    {
                        if (distance == 3 || distance == 10)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Works like IsBenefic but compares against maleficPlanets; the outcome rests on the first
        /// planet, and every caller passes count 1.
        /// </summary>
        bool IsMalefic(SByte[] planets, SByte count)
        {
            SByte[] maleficPlanets = new SByte[]{ 1, 3, 7, 8, 9 };
            SByte index, maleficIndex, matched;
            bool result = false;
            try
            {
                for (index = 0; index < count; index++)
                {
                    matched = 0;
                    for (maleficIndex = 0; maleficIndex < 4; maleficIndex++)
                    {
                        if (planets[index] == maleficPlanets[maleficIndex])
                        {
                            result = true;
                            matched = 1;
                        }
                    }
                    if (matched == 0)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return (result);
        }

        /// <summary>
        /// Groups signs by position in threes: 1, 5, 9 give 0; 2, 6, 10 give 1; 3, 7, 11 give 2; 4,
        /// 8, 12 give 3. Any other value also returns 0.
        /// </summary>
        SByte SignElement(SByte sign)
        {
            SByte element = 0;

            if (sign == 1 || sign == 5 || sign == 9)
            {
                element = 0;
            }
            if (sign == 2 || sign == 6 || sign == 10)
            {
                element = 1;
            }
            if (sign == 3 || sign == 7 || sign == 11)
            {
                element = 2;
            }

            if (sign == 4 || sign == 8 || sign == 12)
            {
                element = 3;
            }

            return element;
        }

        /// <summary>
        /// Same calculation as HouseLord, but counted from navamsaSign[0], so it gives the lord of
        /// a house in the navamsa chart.
        /// </summary>
        SByte NavamsaHouseLord(SByte house)
        {
            SByte sign = 0;
            try
            {
                sign = (SByte)(Astronomy.Modulo(navamsaSign[0] + (house - 1), 12));
                if (sign == 0)
                {
                    sign = 12;
                }
                return (SByte)(Astronomy.RLord((byte)(sign)));
            }
            catch (Exception)
            {
            }
            return sign;
        }

        /// <summary>
        /// A planet's navamsa house is its navamsa sign counted from navamsaSign[0]. Example:
        /// navamsaSign[0] = 4 and the planet's navamsa sign 7 give house 4. The method is true only
        /// when every listed planet lands in the given houses; with count 0 it returns false.
        /// </summary>
        bool AllNavamsaInHouses(SByte[] planets, SByte count, SByte[] houses, SByte houseCount)
        {
            SByte index = new SByte();
            SByte houseIndex = new SByte();
            SByte navamsaHouse, house;
            bool found = false;
            try
            {
                while (index < count)
                {
                    for (houseIndex = 0; houseIndex < houseCount; houseIndex++)
                    {
                        navamsaHouse = Convert.ToSByte(Astronomy.Modulo(navamsaSign[planets[index]] - navamsaSign[0], 12) + 1);
                        house = houses[houseIndex];
                        if (navamsaHouse == house)
                        {
                            found = true;
                            break;
                        }
                        else
                        {
                            found = false;
                        }
                    }
                    if (found == false)
                    {
                        break;
                    }
                    else
                    {
                        index += 1;
                    }
                }
            }
            catch (Exception)
            {
            }
            return found;
        }

        /// <summary>
        /// Uses the same navamsa-house count as AllNavamsaInHouses, for a single planet.
        /// </summary>
        bool IsNavamsaInHouse(SByte planet, SByte house)
        {
            SByte navamsaHouse = Convert.ToSByte(Astronomy.Modulo(navamsaSign[planet] - navamsaSign[0], 12) + 1);
            SByte wanted = house;
            if (navamsaHouse == wanted)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// True when each listed planet has dignity code 6. With count 0 the result is false.
        /// </summary>
        bool AllInEnemySign(SByte[] planets, SByte count)
        {
            SByte index = new SByte();
            bool result = false;
            try
            {
                for (index = 0; index < count; index++)
                {
                    SByte planet = planets[index];
                    if (planetDignity[planet] == 6)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// The sign of a navamsa house, counted from navamsaSign[0], with 0 mapped to 12.
        /// </summary>
        SByte NavamsaHouseSign(SByte house)
        {
            SByte sign = 0;
            try
            {
                sign = (SByte)(Astronomy.Modulo(navamsaSign[0] + (house - 1), 12));
                if (sign != 0)
                {
                    return (SByte)(sign);
                }
                else
                {
                    sign = 12;
                    return (SByte)(sign);
                }
            }
            catch (Exception)
            {
            }
            return sign;
        }

        /// <summary>
        /// True when each listed planet has dignity code 1, 3 or 4. Code 2, which AllDignified
        /// accepts, is rejected here. With count 0 the result is false.
        /// </summary>
        bool AllDignifiedOrFriend(SByte[] planets, SByte count)
        {
            SByte index = new SByte();
            bool result = false;
            try
            {
                for (index = 0; index < count; index++)
                {
                    SByte planet = planets[index];
                    if (planetDignity[planet] == 3 || planetDignity[planet] == 1 || planetDignity[planet] == 4)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Counts, for each planet 1..9, how many of ten charts picked by chartIndexes place it in
        /// a sign that scores. A sign scores when it equals the planet's exaltationSigns or
        /// moolatrikonaSigns entry plus 1 (the tables hold zero-based signs), or when the sign's
        /// RLord is the planet itself. Each count runs 0..10; counts[0] is set to 0 and then left
        /// alone.
        /// </summary>
        void CountVargaDignities(ref SByte[] counts)
        {
            SByte[] chartIndexes = new SByte[]{ 0, 1, 2, 4, 5, 6, 7, 8, 12, 15 };
            SByte[] exaltationSigns = new SByte[]{ 0, 1, 9, 5, 3, 11, 6, 2, 8 };
            SByte[] moolatrikonaSigns = new SByte[]{ 4, 1, 0, 5, 8, 6, 10, 5, 11 };
            SByte chart, planet;
            try
            {
                Astronomy astronomy = new Astronomy();
                // Builds ChartMatrix first if its flag shows it has not been computed yet.
                if (!GlobalFunction.ActiveSet.ChartMatrixCalcFlag)
                {
                    astronomy.CalcVargaCharts();
                }
                for (chart = 0; chart <= 9; chart++)
                {
                    counts[chart] = 0;
                }
                for (planet = 1; planet <= 9; planet++)
                {
                    for (chart = 0; chart <= 9; chart++)
                    {
                        if (GlobalFunction.ActiveSet.ChartMatrix[chartIndexes[chart]][planet] == exaltationSigns[planet - 1] + 1 || GlobalFunction.ActiveSet.ChartMatrix[chartIndexes[chart]][planet] == moolatrikonaSigns[planet - 1] + 1 || Astronomy.RLord(GlobalFunction.ActiveSet.ChartMatrix[chartIndexes[chart]][planet]) == (int)planet)
                        {
                            counts[planet] += 1;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Joins the planet numbers into text such as "5,7" and stores it with the code. The offset
        /// is chosen by the yogaGroup field: 3 adds 800, 4 adds 1000, 5 adds 1300, 6 adds 1700, 7
        /// adds 2000, 8 adds 2400 and 12 adds 2900. Groups without a case, such as 1 and 13, keep
        /// the code as given. Example: yogaGroup 5 and code 14 store 1314.
        /// </summary>
        void AddYoga(SByte group, UInt16 code, SByte[] planets, SByte count)
        {
            string planetText = string.Empty;
            byte index = new byte();

            try
            {
                planetText = planets[0].ToString();
                for (index = 1; index < count; index++)
                {
                    planetText = planetText + "," + planets[index].ToString();
                }

                switch (yogaGroup)
                {
                    case 3:
                        code += 800;
                        break;
                    case 4:
                        code += 1000;
                        break;
                    case 5:
                        code += 1300;
                        break;
                    case 6:
                        code += 1700;
                        break;
                    case 7:
                        code += 2000;
                        break;
                    case 8:
                        code += 2400;
                        break;
                    case 12:
                        code += 2900;
                        break;
                }
                // The text and the code are added one after the other, so YogaPlanetArr and
                // yogaCodes keep matching indexes unless an exception falls between the two
                // additions.
                YogaPlanetArr.Add(planetText);
                planetText = string.Empty;
                yogaCodes.Add(code);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Prepares the shared chart tables, clears the result lists and tests the first block of
        /// rules. The rules run in sequence inside one try block, so an exception in any of them
        /// ends the method and the rules after it are not tested.
        /// </summary>
        internal void FindBasicYogas()
        {
            SByte lastIndex = new SByte(), secondIndex = new SByte(), lordB = new SByte(), lordC = 0, current = 0, matchIndex, planetIndex;
            SByte[] aspectProbe = new SByte[1], houseProbe = new SByte[1], signList = new SByte[6];
            bool inHouse;
            try
            {
                // allPlanets refers to presetLists[11] itself; the rules below only copy from it.
                SByte[] allPlanets = presetLists[11];

                // Fills housePositions for NearestToCusp from two cusp values; of its results,
                // only bhavaMiddle is read in this class.
                housePositions.CalcBhavaChalit(GlobalFunction.ActiveSet.Cusp[1], GlobalFunction.ActiveSet.Cusp[10]);
                // Whole-sign houses: Rasi[p] minus Rasi[0], wrapped to 12, plus 1. Example:
                // Rasi[0] = 4 and Rasi[p] = 9 give house 6.
                for (planetIndex = 0; planetIndex <= 12; planetIndex += 1)
                    planetHouse[planetIndex] = Convert.ToSByte(Astronomy.Modulo(GlobalFunction.ActiveSet.Rasi[planetIndex] - GlobalFunction.ActiveSet.Rasi[0], 12) + 1);

                // Dignity codes for planetDignity come from Teva.CalcDignity, computed from the
                // Rasi signs.
                Teva dignity = new Teva();
                //SET PLANET AND DIVISON STRENGTH
                dignity.CalcDignity(ref planetDignity, GlobalFunction.ActiveSet.Rasi);

                Astronomy astronomy = new Astronomy();
                // StrengthGrade and CollectStrongPlanets read SHAD, so the Shadbala values are
                // computed here when the flag shows they are not yet set.
                if (!GlobalFunction.ActiveSet.ShadbalaCalcFlag)
                {
                    astronomy.CalcShadbala();
                }
                for (planetIndex = 0; planetIndex <= 9; planetIndex += 1)
                {
                    // Each 30 degrees holds nine parts, so degree * 9 / 30 counts whole parts from
                    // 0 degrees. The SByte cast drops the fraction, and the count wraps into a
                    // sign. Example: 45 degrees gives 13.5, which becomes 13, then 1, then sign 2.
                    // The largest value, 108 at 360 degrees, still fits in an SByte.
                    navamsaSign[planetIndex] = Convert.ToSByte(Astronomy.Modulo((SByte)(GlobalFunction.ActiveSet.PlanetDegree[planetIndex] * 9 / 30), 12) + 1);

                }
                for (planetIndex = 0; planetIndex <= 9; planetIndex += 1)
                {
                    // The degree within the sign times 5 / 30 gives a part from 0 to 4. The start
                    // is 6 when Rasi - 1 is even and 1 otherwise, and the sum wraps into a sign.
                    // Example: 40 degrees in Rasi 2 gives part 1 (10 * 5 / 30 = 1.67), start 1,
                    // sum 2 and sign 3.
                    panchamsaSign[planetIndex] = Convert.ToSByte(Astronomy.Modulo((SByte)(Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[planetIndex], 30) * 5 / 30) + ((GlobalFunction.ActiveSet.Rasi[planetIndex] - 1) % 2 == 0 ? 6 : 1), 12) + 1);

                }

                // planetState is looked up from navamsaSign, which is filled just above.
                FillPlanetStates(ref planetState);
                // The result lists are cleared only here, so FindHouseYogas and
                // FindLaterHouseYogas add to what this run records.
                yogaNames.Clear();
                yogaCodes.Clear();
                YogaPlanetArr.Clear();
                // Group 1 has no offset in AddYoga, so codes in this method are stored as written.
                yogaGroup = 1;
                // Codes 1 to 5 test Mars, Mercury, Jupiter, Venus and Saturn one at a time. Each
                // needs dignity code 1 or 3 and a kendra house, and records that planet alone.
                listA[0] = 3;
                if (IsStrongDignity(mars) && AllInHouses(listA, 1, kendraHouses, 4))
                {
                    AddYoga(0, 1, listA, 1);
                }
                listA[0] = 4;
                if (IsStrongDignity(mercury) && AllInHouses(listA, 1, kendraHouses, 4))
                {
                    AddYoga(0, 2, listA, 1);
                }
                listA[0] = 5;
                if (IsStrongDignity(jupiter) && AllInHouses(listA, 1, kendraHouses, 4))
                {
                    AddYoga(0, 3, listA, 1);
                }
                listA[0] = venus;
                if (IsStrongDignity(venus) && AllInHouses(listA, 1, kendraHouses, 4))
                {
                    AddYoga(0, 4, listA, 1);
                }
                listA[0] = 7;
                if (IsStrongDignity(saturn) && AllInHouses(listA, 1, kendraHouses, 4))
                {
                    AddYoga(0, 5, listA, 1);
                }

                // Codes 6 to 13 each ask whether all nine planets fall within one of the eight
                // five-house sets in presetLists 0..7. listA and matchList are reloaded before
                // each test.
                allPlanets.CopyTo(listA, 0);
                presetLists[0].CopyTo(matchList, 0);
                if (AllInHouses(listA, 9, matchList, 5))
                {
                    AddYoga(0, 6, listA, 9);
                }
                allPlanets.CopyTo(listA, 0);
                presetLists[1].CopyTo(matchList, 0);
                if (AllInHouses(listA, 9, matchList, 5))
                {
                    AddYoga(0, 7, listA, 9);
                }

                allPlanets.CopyTo(listA, 0);
                presetLists[2].CopyTo(matchList, 0);
                if (AllInHouses(listA, 9, matchList, 5))
                {
                    AddYoga(0, 8, listA, 9);
                }

                allPlanets.CopyTo(listA, 0);
                presetLists[3].CopyTo(matchList, 0);
                if (AllInHouses(listA, 9, matchList, 5))
                {
                    AddYoga(0, 9, listA, 9);
                }

                allPlanets.CopyTo(listA, 0);
                presetLists[4].CopyTo(matchList, 0);
                if (AllInHouses(listA, 9, matchList, 5))
                {
                    AddYoga(0, 10, listA, 9);
                }

                allPlanets.CopyTo(listA, 0);
                presetLists[5].CopyTo(matchList, 0);
                if (AllInHouses(listA, 9, matchList, 5))
                {
                    AddYoga(0, 11, listA, 9);
                }

                allPlanets.CopyTo(listA, 0);
                presetLists[6].CopyTo(matchList, 0);
                if (AllInHouses(listA, 9, matchList, 5))
                {
                    AddYoga(0, 12, listA, 9);
                }

                allPlanets.CopyTo(listA, 0);
                presetLists[7].CopyTo(matchList, 0);
                if (AllInHouses(listA, 9, matchList, 5))
                {
                    AddYoga(0, 13, listA, 9);
                }

                allPlanets.CopyTo(listA, 0);
                presetLists[8].CopyTo(matchList, 0);
                // Codes 14 and 15 use the six odd houses and then the six even houses.
                if (AllInHouses(listA, 9, matchList, 6))
                {
                    AddYoga(0, 14, listA, 9);
                }

                allPlanets.CopyTo(listA, 0);
                presetLists[9].CopyTo(matchList, 0);
                if (AllInHouses(listA, 9, matchList, 6))
                {
                    AddYoga(0, 15, listA, 9);
                }

                // The 12th house from the Sun. With the Sun in house 4, ShiftHousesFrom turns 12
                // into (12 + 4 - 2) mod 12 + 1 = 3.
                matchList[0] = 12;
                ShiftHousesFrom(sun, ref matchList, 1);
                presetLists[10].CopyTo(listA, 0);
                listB[0] = 1;
                // Planets 3..9 in that house are kept, and the Sun from listB is appended by
                // MergeUnique. The recorded list is those planets followed by the Sun.
                lastIndex = FilterInHouses(ref listA, 7, matchList, 1);
                if (lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                    AddYoga(0, 16, listA, current);
                }

                allPlanets.CopyTo(listA, 0);
                // FilterStrong returns the last index, so adding 1 gives the number of planets
                // with dignity code 1, 2 or 3. Code 17 needs three or more and records them.
                lastIndex = Convert.ToSByte(FilterStrong(ref listA, 9) + 1);
                if (lastIndex >= 3)
                {
                    AddYoga(0, 17, listA, lastIndex);
                }

                allPlanets.CopyTo(listA, 0);
                // The same count, but five or more records code 18.
                lastIndex = Convert.ToSByte(FilterStrong(ref listA, 9) + 1);
                if (lastIndex >= 5)
                {
                    AddYoga(6, 18, listA, lastIndex);
                }
                presetLists[13].CopyTo(listA, 0);
                // Fixed placements: Taurus in Rasi[0], the Moon in Taurus, Saturn in Aquarius, the
                // Sun in Leo and Jupiter in Scorpio. The four planets of presetLists[13] are
                // recorded.
                if (IsAscendantSign(taurus) && IsInSign(moon, taurus) && IsInSign(saturn, aquarius) && IsInSign(sun, signLeo)
                    && IsInSign(jupiter, scorpio))
                {
                    AddYoga(1, 23, listA, 4);
                }
                presetLists[14].CopyTo(listA, 0);
                // Fixed placements with Capricorn in Rasi[0]; the five planets of presetLists[14]
                // are recorded.
                if (IsAscendantSign(capricorn) && IsInSign(saturn, capricorn) && IsInSign(moon, pisces) && IsInSign(mars, gemini)
                    && IsInSign(mercury, virgo) && IsInSign(jupiter, sagittarius))
                {
                    AddYoga(0, 24, listA, 5);
                }

                listA[0] = 2;
                listA[1] = 5;
                matchList[0] = 3;
                matchList[1] = 10;
                // The Moon and Jupiter must each be in house 3 or 10, not necessarily the same
                // one, and Jupiter must have dignity code 1.
                if (AllInHouses(listA, 2, matchList, 2) && IsExalted(jupiter))
                {
                    AddYoga(1, 45, listA, 2);
                }
                benefics.CopyTo(listA, 0);
                matchList[0] = 1;
                // The benefics in house 1 must reduce to exactly one planet (the filter returns
                // 0), and that planet, now in listA[0], must grade above 2.
                if (FilterInHouses(ref listA, 4, matchList, 1) == 0 && StrengthGrade(listA[0]) > 2)
                {
                    matchList[0] = 9;
                    // This filter runs over listA as the first filter left it, with the house-1
                    // planet in slot 0, and needs exactly three of those four entries in house 9.
                    // Only then are all nine planets tested against kendras and trikonas.
                    if (FilterInHouses(ref listA, 4, matchList, 1) + 1 == 3)
                    {
                        allPlanets.CopyTo(listA, 0);
                        presetLists[15].CopyTo(matchList, 0);
                        if (AllInHouses(listA, 9, matchList, 6))
                        {
                            AddYoga(1, 56, listA, 9);
                        }
                    }
                }
                presetLists[16].CopyTo(matchList, 0);
                listB[0] = 2;
                listB[1] = 6;
                allPlanets.CopyTo(listA, 0);
                // listA becomes every planet except the Moon and Venus, and listC takes a copy for
                // the test below. The result of RemovePlanets is passed as the count for that
                // test.
                lastIndex = RemovePlanets(ref listA, 9, listB, 2);
                listA.CopyTo(listC, 0);
                // && binds before ||, so either Venus or Jupiter must be in its own sign in house
                // 4. The Moon must also be in house 9 and IsMoonOpposite must hold.
                if ((IsInOwnSign(venus) && IsInHouse(venus, 4) || IsInOwnSign(jupiter) && IsInHouse(jupiter, 4)) && IsMoonOpposite() && IsInHouse(moon, 9) && AllInHouses(listC, lastIndex, matchList, 3))
                {
                    allPlanets.CopyTo(listA, 0);
                    AddYoga(1, 57, listA, 9);
                }

                presetLists[17].CopyTo(listA, 0);
                matchList[0] = 3;
                matchList[1] = 5;
                // Houses 3 and 5 are counted from Mars. Example: Mars in house 2 gives houses 4
                // and 6. Mercury, Jupiter and Venus must each be in one of them.
                ShiftHousesFrom(mars, ref matchList, 2);
                if (AllInHouses(listA, 3, matchList, 2))
                {
                    // presetLists[18] holds the same three planets and is loaded for the record.
                    presetLists[18].CopyTo(listA, 0);
                    AddYoga(1, 75, listA, 3);
                }

                presetLists[19].CopyTo(listA, 0);
                // Fixed placements with Aries in Rasi[0]; the six planets of presetLists[19] are
                // recorded.
                if (IsAscendantSign(aries) && IsInSign(jupiter, signLeo) && IsInSign(sun, signLeo) && IsInSign(saturn, aquarius)
                    && IsInSign(moon, taurus) && IsInSign(mars, scorpio) && IsInSign(mercury, gemini))
                {
                    AddYoga(0, 80, listA, 6);
                }

                presetLists[20].CopyTo(listA, 0);
                // current holds Saturn's degree within its sign, truncated. Below 15, together
                // with the listed sign placements, it records the six planets of presetLists[20].
                current = (SByte)Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[saturn], 30);
                if ((current < 15) && IsInSign(sun, signLeo) && IsInSign(venus, libra) && IsInSign(mars, aries)
                    && IsInSign(moon, cancer) && IsInSign(mercury, virgo))
                {
                    AddYoga(0, 88, listA, 6);
                }
                allPlanets.CopyTo(listA, 0);
                allPlanets.CopyTo(listB, 0);
                // Both filters run over all nine planets; the rule compares each returned value
                // with 9 and records all nine planets.
                if (FilterOwnSign(ref listA, 9) == 9 && FilterVargottama(ref listB, 9) == 9)
                {
                    allPlanets.CopyTo(listA, 0);
                    AddYoga(0, 89, listA, 9);
                }

                allPlanets.CopyTo(listA, 0);
                matchIndex = -1;
                // An inline filter keeps the planets whose Rasi sign equals their panchamsaSign
                // and moves them to the front of listA.
                for (planetIndex = 0; planetIndex < 9; planetIndex += 1)
                {
                    if (GlobalFunction.ActiveSet.Rasi[listA[planetIndex]] == panchamsaSign[listA[planetIndex]])
                    {
                        matchIndex += 1;
                        listA[matchIndex] = listA[planetIndex];
                    }
                }
                if (matchIndex >= 0)
                {
                    AddYoga(0, 97, listA, Convert.ToSByte(matchIndex + 1));
                }

                presetLists[33].CopyTo(listA, 0);
                presetLists[21].CopyTo(matchList, 0);
                // Sun..Saturn all in the four houses of presetLists[21].
                if (AllInHouses(listA, 7, matchList, 4))
                {
                    AddYoga(0, 132, listA, 7);
                }

                presetLists[22].CopyTo(listA, 0);
                matchList[0] = 8;
                // The result for Sun, Mars and Saturn in house 8 is saved in inHouse before
                // matchList[0] is reused for house 1, which all four benefics must then occupy.
                inHouse = AllInHouses(listA, 3, matchList, 1);
                matchList[0] = 1;
                benefics.CopyTo(listB, 0);
                if (inHouse && AllInHouses(listB, 4, matchList, 1))
                {
                    AddYoga(0, 133, listA, 3);
                }

                allPlanets.CopyTo(listA, 0);
                presetLists[23].CopyTo(matchList, 0);
                // All nine planets in houses 3, 6, 9 and 12.
                if (AllInHouses(listA, 9, matchList, 4))
                {
                    AddYoga(0, 134, listA, 9);
                }

                presetLists[33].CopyTo(listA, 0);
                presetLists[24].CopyTo(matchList, 0);
                // Sun..Saturn all in houses 1, 5 and 9.
                if (AllInHouses(listA, 7, matchList, 3))
                {
                    AddYoga(0, 135, listA, 7);
                }

                // houseProbe steps through houses 1..8 and stops at the first house that does not
                // hold exactly one planet (FilterInHouses returns 0 only for a single match).
                for (planetIndex = 1; planetIndex < 9; planetIndex += 1)
                {
                    allPlanets.CopyTo(listA, 0);
                    houseProbe[0] = planetIndex;
                    lastIndex = FilterInHouses(ref listA, 9, houseProbe, 1);
                    if (lastIndex != 0)
                    {
                        break;
                    }
                }
                // lastIndex is still 0 only when each of houses 1..8 held exactly one planet; in
                // that case all nine are recorded.
                if (lastIndex == 0)
                {
                    allPlanets.CopyTo(listA, 0);
                    AddYoga(0, 136, listA, 9);
                }

                allPlanets.CopyTo(listA, 0);
                // All nine planets in kendras.
                if (AllInHouses(listA, 9, kendraHouses, 4))
                {
                    AddYoga(0, 137, listA, 9);
                }

                malefics.CopyTo(listA, 0);
                benefics.CopyTo(listB, 0);
                // All five malefics in kendras, or failing that all four benefics in kendras. Code
                // 138 records whichever list matched.
                if (AllInHouses(listA, 5, kendraHouses, 4))
                {
                    AddYoga(0, 138, listA, 5);
                }
                else if (AllInHouses(listB, 4, kendraHouses, 4))
                {
                    AddYoga(0, 138, listB, 4);
                }

                presetLists[33].CopyTo(listA, 0);
                presetLists[25].CopyTo(signList, 0);
                // Sun..Saturn all in odd signs.
                if (AllInSigns(listA, 7, signList, 6))
                {
                    AddYoga(0, 144, listA, 7);
                }

                presetLists[26].CopyTo(matchList, 0);
                // Houses 4, 7 and 10 are counted from the Moon, so Jupiter must be in one of them;
                // the same house as the Moon does not count.
                ShiftHousesFrom(moon, ref matchList, 3);
                listA[0] = 5;
                inHouse = AllInHouses(listA, 1, matchList, 3);
                listA[0] = 2;
                // With houseCount 1 only kendraHouses[0], house 1, is tested, so this part
                // requires the Moon not to be in house 1.
                if (inHouse && !AllInHouses(listA, 1, kendraHouses, 1))
                {
                    listA[0] = 2;
                    listA[1] = 5;
                    AddYoga(0, 151, listA, 2);
                }

                benefics.CopyTo(listA, 0);
                presetLists[27].CopyTo(matchList, 0);
                // The benefics all in upachaya houses counted from house 1, or failing that
                // counted from the Moon. Example: the Moon in house 2 shifts {3, 6, 10, 11} to {4,
                // 7, 11, 12}.
                if (AllInHouses(listA, 4, matchList, 4))
                {
                    AddYoga(0, 152, listA, 4);
                }
                else
                {
                    ShiftHousesFrom(moon, ref matchList, 4);
                    if (AllInHouses(listA, 4, matchList, 4))
                    {
                        AddYoga(0, 152, listA, 4);
                    }
                }

                benefics.CopyTo(listA, 0);
                matchList[0] = 10;
                ShiftHousesFrom(moon, ref matchList, 1);
                // Benefics in the 10th from the Moon are kept and the Moon is appended. If there
                // are none, the else branch reloads the benefics and looks at house 10 counted
                // from house 1.
                lastIndex = FilterInHouses(ref listA, 4, matchList, 1);
                if (lastIndex >= 0)
                {
                    listB[0] = 2;
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                    AddYoga(0, 153, listA, current);
                }
                else
                {
                    benefics.CopyTo(listA, 0);
                    matchList[0] = 10;
                    lastIndex = FilterInHouses(ref listA, 4, matchList, 1);
                    if (lastIndex >= 0)
                    {
                        AddYoga(0, 153, listA, Convert.ToSByte(lastIndex + 1));
                    }
                }

                // current becomes the lord of the sign that holds the lord of Rasi[0]'s sign, and
                // listC[0] the lord of the Moon's sign. MergeUnique joins them into one planet or
                // two.
                current = (SByte)Astronomy.RLord(GlobalFunction.ActiveSet.Rasi[Astronomy.RLord(GlobalFunction.ActiveSet.Rasi[0])]);
                listA[0] = current;
                current = (SByte)Astronomy.RLord(GlobalFunction.ActiveSet.Rasi[2]);
                listC[0] = current;
                MergeUnique(ref listA, 1, listC, 1, ref current);
                // When the pair is in kendras, the other planets are checked by CollectAspecting,
                // which replaces listC. The first collected planet that grades above 2 causes the
                // pair and every collected planet to be recorded.
                if (AllInHouses(listA, current, kendraHouses, 4))
                {
                    allPlanets.CopyTo(listB, 0);
                    lastIndex = RemovePlanets(ref listB, 9, listA, current);
                    lastIndex = CollectAspecting(listA, current, listB, lastIndex);
                    for (planetIndex = 0; planetIndex < lastIndex; planetIndex += 1)
                    {
                        if (StrengthGrade(listC[planetIndex]) > 2)
                        {
                            MergeUnique(ref listA, current, listC, (Int16)(lastIndex + 1), ref current);
                            AddYoga(0, 154, listA, current);
                            break;
                        }
                    }
                }

                presetLists[33].CopyTo(listA, 0);
                matchList[0] = 5;
                matchList[1] = 6;
                matchList[2] = 7;
                // Sun..Saturn all in houses 5, 6 and 7.
                if (AllInHouses(listA, 7, matchList, 3))
                {
                    AddYoga(0, 155, listA, 7);
                }

                listA[0] = 2;
                bool moonStrong = IsStrongDignity(moon);
                // The Moon with dignity code 1 or 3 in a kendra or a trikona.
                if (moonStrong && (AllInHouses(listA, 1, kendraHouses, 4) || AllInHouses(listA, 1, trikonaHouses, 3)))
                {
                    AddYoga(0, 158, listA, 1);
                }

                current = HouseLord(5);
                listA[0] = current;
                listB[0] = 5;
                listB[1] = 7;
                // The lord of house 5 together with Jupiter and Saturn, deduplicated. All must
                // have dignity codes 1 to 4, and all must be in kendras or all in trikonas; a mix
                // of the two does not qualify.
                MergeUnique(ref listA, 1, listB, 2, ref current);
                if (AllDignified(listA, current))
                {
                    if (AllInHouses(listA, current, kendraHouses, 4) || AllInHouses(listA, current, trikonaHouses, 3))
                    {
                        AddYoga(0, 159, listA, current);
                    }
                }

                malefics.CopyTo(listA, 0);
                current = HouseLord(6);
                listB[0] = current;
                presetLists[28].CopyTo(matchList, 0);
                // Malefics that reach house 6 are kept. When the lord of house 6 is in house 6, 8
                // or 12, those malefics and the lord are recorded.
                lastIndex = FilterAspectingHouse(6, ref listA, 5);
                if (lastIndex >= 0 && AllInHouses(listB, 1, matchList, 3))
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                    AddYoga(100, 165, listA, current);
                }

                current = HouseLord(8);
                listA[0] = current;
                presetLists[29].CopyTo(matchList, 0);
                // The lord of house 8 in house 6, 8 or 12.
                if (AllInHouses(listA, 1, matchList, 3))
                {
                    AddYoga(0, 167, listA, 1);
                }

                listB[0] = HouseLord(12);
                presetLists[30].CopyTo(listA, 0);
                presetLists[31].CopyTo(matchList, 0);
                // FilterAspectingHouse gets the house where the 12th lord stands. With that lord
                // in house 6, 8 or 12, the malefics that reach it are recorded together with it.
                lastIndex = FilterAspectingHouse((SByte)(planetHouse[listB[0]]), ref listA, 5);
                if (AllInHouses(listB, 1, matchList, 3) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                    AddYoga(0, 171, listA, current);
                }

                current = HouseLord(1);
                // current becomes the lord of the sign held by the lord of house 1. That planet
                // needs dignity code 1 or 3 and a kendra or trikona house.
                current = SignLord(current);
                listA[0] = current;
                if (IsStrongDignity(current) && (AllInHouses(listA, 1, kendraHouses, 4) || AllInHouses(listA, 1, trikonaHouses, 3)))
                {
                    AddYoga(0, 239, listA, 1);
                }

                // matchList[0] and altMatchList[0] take the houses of the lords of 5 and 9, and
                // lordB counts how many houses matchList holds.
                current = HouseLord(5);
                listA[0] = current;
                current = (SByte)(planetHouse[current]);
                matchList[0] = current;
                current = HouseLord(9);
                listB[0] = current;
                current = (SByte)(planetHouse[current]);
                altMatchList[0] = current;
                lordB = 1;
                // If the 5th lord's house is a dusthana, the 9th lord's house replaces it.
                // Otherwise the 9th lord's house is added as a second entry, unless it is a
                // dusthana. Example: lords of 5 and 9 in houses 2 and 11 give matchList {2, 11}
                // and lordB 2.
                if (AllInHouses(matchList, 1, dusthanaHouses, 3))
                {
                    altMatchList.CopyTo(matchList, 0);
                }
                else if (!AllInHouses(altMatchList, 1, dusthanaHouses, 3))
                {
                    MergeNewEntries(ref matchList, 1, altMatchList, 1, ref lordB);
                }
                // The lords of 1, 4, 7 and 10, deduplicated, must all be in the houses collected
                // in matchList.
                listB[0] = HouseLord(1);
                listB[1] = HouseLord(4);
                listB[2] = HouseLord(7);
                listC[0] = HouseLord(10);
                MergeUnique(ref listB, 3, listC, 1, ref current);
                if (AllInHouses(listB, current, matchList, lordB))
                {
                    AddYoga(0, 241, listB, current);
                }

                presetLists[33].CopyTo(listA, 0);
                // Sun..Saturn with no two in the same sign.
                if (AllInDifferentSigns(listA, 7))
                {
                    AddYoga(0, 242, listA, 7);
                }

                presetLists[33].CopyTo(listA, 0);
                // Codes 243, 244 and 245 test the distinct-sign count of Sun..Saturn against 6, 5
                // and 8.
                if (CountSignPlacements(listA, 7) == 6)
                {
                    AddYoga(0, 243, listA, 7);
                }

                presetLists[33].CopyTo(listA, 0);
                if (CountSignPlacements(listA, 7) == 5)
                {
                    AddYoga(0, 244, listA, 7);
                }

                presetLists[33].CopyTo(listA, 0);
                if (CountSignPlacements(listA, 7) == 8)
                {
                    AddYoga(0, 245, listA, 7);
                }

                // The same test runs for houses 1, 2, 3, 4, 5, 6, 7, 10 and 11 as codes 249 to
                // 255, then 259 and 260. First the benefics in the house are kept. If none is
                // there, the assignment after || runs and keeps the benefics that reach the house.
                // A filter that keeps nothing writes nothing, so the second filter still sees all
                // four benefics.
                benefics.CopyTo(listA, 0);
                matchList[0] = 1;
                if ((lastIndex = FilterInHouses(ref listA, 4, matchList, 1)) >= 0 || (lastIndex = FilterAspectingHouse(1, ref listA, 4)) >= 0)
                {
                    favourableHouses.CopyTo(matchList, 0);
                    current = HouseLord(1);
                    listB[0] = current;
                    // The house's lord must not be combust, must have dignity code 1 or 3, and
                    // must stand in a favourable house (any house but 6, 8 and 12). Then the kept
                    // benefics and the lord are recorded.
                    if (IsNotCombust(current) && IsStrongDignity(current) && AllInHouses(listB, 1, matchList, 9))
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                        AddYoga(0, 249, listA, current);
                    }
                }

                // House 2, code 250, same steps.
                benefics.CopyTo(listA, 0);
                matchList[0] = 2;
                if ((lastIndex = FilterInHouses(ref listA, 4, matchList, 1)) >= 0 || (lastIndex = FilterAspectingHouse(2, ref listA, 4)) >= 0)
                {
                    favourableHouses.CopyTo(matchList, 0);
                    current = HouseLord(2);
                    listB[0] = current;
                    if (IsNotCombust(current) && IsStrongDignity(current) && AllInHouses(listB, 1, matchList, 9))
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                        AddYoga(0, 250, listA, current);
                    }
                }

                // House 3, code 251, same steps.
                benefics.CopyTo(listA, 0);
                matchList[0] = 3;
                if ((lastIndex = FilterInHouses(ref listA, 4, matchList, 1)) >= 0 || (lastIndex = FilterAspectingHouse(3, ref listA, 4)) >= 0)
                {
                    favourableHouses.CopyTo(matchList, 0);
                    current = HouseLord(3);
                    listB[0] = current;
                    if (IsNotCombust(current) && IsStrongDignity(current) && AllInHouses(listB, 1, matchList, 9))
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                        AddYoga(0, 251, listA, current);
                    }
                }

                // House 4, code 252, same steps.
                benefics.CopyTo(listA, 0);
                matchList[0] = 4;
                if ((lastIndex = FilterInHouses(ref listA, 4, matchList, 1)) >= 0 || (lastIndex = FilterAspectingHouse(4, ref listA, 4)) >= 0)
                {
                    favourableHouses.CopyTo(matchList, 0);
                    current = HouseLord(4);
                    listB[0] = current;
                    if (IsNotCombust(current) && IsStrongDignity(current) && AllInHouses(listB, 1, matchList, 9))
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                        AddYoga(0, 252, listA, current);
                    }
                }

                // House 5, code 253, same steps.
                benefics.CopyTo(listA, 0);
                matchList[0] = 5;
                if ((lastIndex = FilterInHouses(ref listA, 4, matchList, 1)) >= 0 || (lastIndex = FilterAspectingHouse(5, ref listA, 4)) >= 0)
                {
                    favourableHouses.CopyTo(matchList, 0);
                    current = HouseLord(5);
                    listB[0] = current;
                    if (IsNotCombust(current) && IsStrongDignity(current) && AllInHouses(listB, 1, matchList, 9))
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                        AddYoga(0, 253, listA, current);
                    }
                }

                // House 6, code 254, same steps.
                benefics.CopyTo(listA, 0);
                matchList[0] = 6;
                if ((lastIndex = FilterInHouses(ref listA, 4, matchList, 1)) >= 0 || (lastIndex = FilterAspectingHouse(6, ref listA, 4)) >= 0)
                {
                    favourableHouses.CopyTo(matchList, 0);
                    current = HouseLord(6);
                    listB[0] = current;
                    if (IsNotCombust(current) && IsStrongDignity(current) && AllInHouses(listB, 1, matchList, 9))
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                        AddYoga(0, 254, listA, current);
                    }
                }

                // House 7, code 255, same steps.
                benefics.CopyTo(listA, 0);
                matchList[0] = 7;
                if ((lastIndex = FilterInHouses(ref listA, 4, matchList, 1)) >= 0 || (lastIndex = FilterAspectingHouse(7, ref listA, 4)) >= 0)
                {
                    favourableHouses.CopyTo(matchList, 0);
                    current = HouseLord(7);
                    listB[0] = current;
                    if (IsNotCombust(current) && IsStrongDignity(current) && AllInHouses(listB, 1, matchList, 9))
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                        AddYoga(0, 255, listA, current);
                    }
                }

                // House 10, code 259, same steps.
                benefics.CopyTo(listA, 0);
                matchList[0] = 10;
                if ((lastIndex = FilterInHouses(ref listA, 4, matchList, 1)) >= 0 || (lastIndex = FilterAspectingHouse(10, ref listA, 4)) >= 0)
                {
                    favourableHouses.CopyTo(matchList, 0);
                    current = HouseLord(10);
                    listB[0] = current;
                    if (IsNotCombust(current) && IsStrongDignity(current) && AllInHouses(listB, 1, matchList, 9))
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                        AddYoga(0, 259, listA, current);
                    }
                }

                // House 11, code 260, same steps.
                benefics.CopyTo(listA, 0);
                matchList[0] = 11;
                if ((lastIndex = FilterInHouses(ref listA, 4, matchList, 1)) >= 0 || (lastIndex = FilterAspectingHouse(11, ref listA, 4)) >= 0)
                {
                    favourableHouses.CopyTo(matchList, 0);
                    current = HouseLord(11);
                    listB[0] = current;
                    if (IsNotCombust(current) && IsStrongDignity(current) && AllInHouses(listB, 1, matchList, 9))
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                        AddYoga(0, 260, listA, current);
                    }
                }

                allPlanets.CopyTo(listA, 0);
                // When some planet has dignity code 7, the sign lord of the first such planet must
                // be in a kendra from the Moon. So must the planet that ExaltationLord returns for
                // that sign lord.
                lastIndex = FilterDebilitated(ref listA, 9);
                if (lastIndex >= 0)
                {
                    current = SignLord(listA[0]);
                    listA[0] = current;
                    lastIndex = FilterInHousesFromMoon(ref listA, 1, kendraHouses, 4);
                    if (lastIndex >= 0)
                    {
                        // listB takes listA after the filter, so listB[0] is the sign lord.
                        // MergeUnique therefore adds nothing, and the Moon and the sign lord are
                        // recorded.
                        listA.CopyTo(listB, 0);
                        lordB = ExaltationLord(current);
                        listA[0] = lordB;
                        lastIndex = FilterInHousesFromMoon(ref listA, 1, kendraHouses, 4);
                        if (lastIndex >= 0)
                        {
                            listA[0] = moon;
                            listA[1] = current;
                            MergeUnique(ref listA, 2, listB, 1, ref current);
                            AddYoga(0, 262, listA, current);
                        }
                    }
                }
                listA[0] = HouseLord(9);
                listC[0] = HouseLord(1);
                // The 9th lord (listA) must aspect the 1st lord (listC) or reach house 1, and must
                // be in a kendra or trikona. Both lords are recorded.
                if (IsAspectedBy(listC, 1, listA, 1) || !NoneAspectHouse(1, listA, 1))
                {
                    if (AllInHouses(listA, 1, kendraHouses, 4) || AllInHouses(listA, 1, trikonaHouses, 3))
                    {
                        MergeUnique(ref listA, 1, listC, 1, ref current);
                        AddYoga(0, 324, listA, current);
                    }
                }

                current = HouseLord(9);
                listA[0] = current;
                lordB = HouseLord(10);
                listB[0] = lordB;
                lordC = HouseLord(12);
                listC[0] = lordC;
                aspectProbe[0] = 5;
                // The 9th lord in house 4, the 10th lord in a kendra, and the 12th lord aspected
                // by Jupiter, which aspectProbe holds.
                if (AllInHouse(listA, 1, 4) && AllInHouses(listB, 1, kendraHouses, 4) && IsAspectedBy(listC, 1, aspectProbe, 1))
                {
                    listA[0] = current;
                    listA[1] = lordB;
                    // MergeUnique counts only slot 0, so a different 12th lord is written over
                    // slot 1. The recorded list is the 9th and 12th lords.
                    MergeUnique(ref listA, 1, listC, 1, ref current);
                    AddYoga(0, 326, listA, current);
                }

                current = HouseLord(9);
                listA[0] = current;
                lordB = HouseLord(11);
                listB[0] = lordB;
                listC[0] = 4;
                // Mercury with dignity code 1 and aspected by the 9th lord, with the 11th lord in
                // a kendra. As above, MergeUnique writes Mercury into slot 1 after the 9th lord.
                if (IsExalted(mercury) && IsAspectedBy(listC, 1, listA, 1) && AllInHouses(listB, 1, kendraHouses, 4))
                {
                    listA[0] = current;
                    listA[1] = lordB;
                    MergeUnique(ref listA, 1, listC, 1, ref current);
                    AddYoga(0, 327, listA, current);
                }

                allPlanets.CopyTo(listA, 0);
                // lastIndex is the number of planets with dignity code 1 and serves as the count
                // for the house-9 filter. The planets kept there are saved in listB.
                lastIndex = (SByte)(FilterExalted(ref listA, 9) + 1);
                if (lastIndex >= 0)
                {
                    matchList[0] = 9;
                    secondIndex = FilterInHouses(ref listA, lastIndex, matchList, 1);
                    if (secondIndex >= 0)
                    {
                        listA.CopyTo(listB, 0);
                        benefics.CopyTo(listA, 0);
                        // listA now holds the four benefics followed by five slots left by the
                        // filter above, and all nine are checked for reaching house 9. The ones
                        // kept are merged with the house-9 planets.
                        lastIndex = FilterAspectingHouse(9, ref listA, 9);
                        if (lastIndex >= 0)
                        {
                            MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, (Int16)(secondIndex + 1), ref current);
                            AddYoga(0, 379, listA, current);
                        }
                    }
                }

                current = HouseLord(2);
                listA[0] = current;
                allPlanets.CopyTo(listC, 0);
                presetLists[32].CopyTo(listB, 0);
                // CollectAspecting fills listC with those of planets 2..7 that relate to the 2nd
                // lord. With the lord in house 3, and either in a friend's sign or at code 1, the
                // lastIndex collected entries and the lord are recorded.
                lastIndex = CollectAspecting(listA, 1, listB, 6);
                if (AllInHouse(listA, 1, 3) && lastIndex >= 0)
                {
                    if (AllInFriendSign(listA, 1) || IsExalted(current))
                    {
                        MergeUnique(ref listC, lastIndex, listA, 1, ref current);
                        AddYoga(0, 450, listC, current);
                    }
                }

                presetLists[33].CopyTo(listA, 0);
                presetLists[33].CopyTo(matchList, 0);
                // Sun..Saturn each in one of houses 1 to 7.
                if (AllInHouses(listA, 7, matchList, 7))
                {
                    AddYoga(0, 478, listA, 7);
                }

                presetLists[34].CopyTo(listA, 0);
                presetLists[35].CopyTo(matchList, 0);
                // Codes 479, 480 and 481 need Sun..Saturn within houses 1..4, 4..7 and 7..10.
                if (AllInHouses(listA, 7, matchList, 4))
                {
                    AddYoga(0, 479, listA, 7);
                }

                presetLists[33].CopyTo(listA, 0);
                presetLists[36].CopyTo(matchList, 0);
                if (AllInHouses(listA, 7, matchList, 4))
                {
                    AddYoga(0, 480, listA, 7);
                }

                presetLists[33].CopyTo(listA, 0);
                presetLists[37].CopyTo(matchList, 0);
                if (AllInHouses(listA, 7, matchList, 4))
                {
                    AddYoga(0, 481, listA, 7);
                }

                presetLists[33].CopyTo(listA, 0);
                matchList[0] = 10;
                matchList[1] = 1;
                // Sun..Saturn each in house 10 or house 1.
                if (AllInHouses(listA, 7, matchList, 2))
                {
                    AddYoga(0, 482, listA, 7);
                }

                presetLists[33].CopyTo(listA, 0);
                presetLists[38].CopyTo(matchList, 0);
                // Codes 483, 484 and 485 need Sun..Saturn within one of the three house triads of
                // presetLists 38, 39 and 40.
                if (AllInHouses(listA, 7, matchList, 3))
                {
                    AddYoga(100, 483, listA, 7);
                }

                presetLists[33].CopyTo(listA, 0);
                presetLists[39].CopyTo(matchList, 0);
                if (AllInHouses(listA, 7, matchList, 3))
                {
                    AddYoga(100, 484, listA, 7);
                }

                presetLists[33].CopyTo(listA, 0);
                presetLists[40].CopyTo(matchList, 0);
                if (AllInHouses(listA, 7, matchList, 3))
                {
                    AddYoga(100, 485, listA, 7);
                }

                matchList[0] = 2;
                // House 2 counted from the Moon. Example: the Moon in house 6 gives house 7.
                // Planets 3..7 there are kept and recorded with the Moon.
                ShiftHousesFrom(moon, ref matchList, 1);
                presetLists[41].CopyTo(listA, 0);
                lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                if (lastIndex >= 0)
                {
                    listB[0] = 2;
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                    AddYoga(0, 486, listA, current);
                }

                matchList[0] = 12;
                // The same with the 12th house from the Moon; the Moon in house 6 gives house 5.
                ShiftHousesFrom(moon, ref matchList, 1);
                presetLists[42].CopyTo(listA, 0);
                lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                if (lastIndex >= 0)
                {
                    listB[0] = 2;
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref current);
                    AddYoga(0, 487, listA, current);
                }

                presetLists[43].CopyTo(listA, 0);
                matchList[0] = 2;
                // Planets 3..9 in the 2nd from the Moon are kept in listA, and listB keeps a copy.
                // listA is then filtered again for the 12th from the Moon, using lastIndex as the
                // count, before both are merged with the Moon.
                lastIndex = FilterInHousesFromMoon(ref listA, 7, matchList, 1);
                if (lastIndex >= 0)
                {
                    listA.CopyTo(listB, 0);
                    matchList[0] = 12;
                    secondIndex = FilterInHousesFromMoon(ref listA, lastIndex, matchList, 1);
                    if (secondIndex >= 0)
                    {
                        MergeUnique(ref listB, lastIndex, listA, secondIndex, ref current);
                        listA[0] = moon;
                        MergeUnique(ref listB, current, listA, 1, ref current);
                        AddYoga(0, 488, listB, current);
                    }
                }

                current = HouseLord(10);
                listA[0] = current;
                lordB = HouseLord(1);
                listB[0] = lordB;
                matchList[0] = 2;
                matchList[1] = 6;
                listC[0] = moon;
                // The Moon in house 10, the 10th lord in house 2 or 6, and the 1st lord in a
                // kendra. listB becomes the 10th lord merged with the Moon, and its length is
                // passed with listA, whose slot 1 was set to the 1st lord.
                if (IsInHouse(moon, 10) && AllInHouses(listA, 1, matchList, 2) && AllInHouses(listB, 1, kendraHouses, 4))
                {
                    listB[0] = current;
                    listA[1] = lordB;
                    MergeUnique(ref listB, 2, listC, 1, ref current);
                    AddYoga(0, 525, listA, current);
                }

                current = HouseLord(10);
                listA[0] = current;
                lordB = HouseLord(11);
                listB[0] = lordB;
                matchList[0] = 2;
                matchList[1] = 6;
                listC[0] = 5;
                // The 10th lord grading above 2 and aspected by Jupiter (listC[0] = 5), with the
                // 11th lord in house 10. The two lords and Jupiter are recorded.
                if (StrengthGrade(current) > 2 && IsAspectedBy(listA, 1, listC, 1) && AllInHouse(listB, 1, 10))
                {
                    listB[0] = current;
                    listB[1] = lordB;
                    MergeUnique(ref listB, 2, listC, 1, ref current);
                    AddYoga(0, 526, listB, current);
                }

                allPlanets.CopyTo(listA, 0);
                // CollectStrongPlanets leaves its picks in listB and returns their last index,
                // which is used here as a count. Three or more is required, and all counted picks
                // must sit in the same house, one of 1, 4, 5, 7, 9 or 10.
                lastIndex = CollectStrongPlanets(listA, 9);
                if (lastIndex >= 3)
                {
                    bool inFavourableHouse = (AllInHouse(listB, lastIndex, 1) || AllInHouse(listB, lastIndex, 4) || AllInHouse(listB, lastIndex, 5) || AllInHouse(listB, lastIndex, 7) || AllInHouse(listB, lastIndex, 9) || AllInHouse(listB, lastIndex, 10));
                    // NearestToCusp must pick the Sun for code 554. The next five rules repeat the
                    // test for Saturn, Venus, Mars, the Moon and Mercury (codes 555 and 557 to
                    // 560), and each records only the winning planet.
                    if (inFavourableHouse && NearestToCusp(listB, lastIndex) == sun)
                    {
                        listA[0] = sun;
                        AddYoga(0, 554, listA, 1);
                    }
                }

                allPlanets.CopyTo(listA, 0);
                // The same test as code 554, for Saturn.
                lastIndex = CollectStrongPlanets(listA, 9);
                if (lastIndex >= 3)
                {
                    if (AllInHouse(listB, lastIndex, 1) || AllInHouse(listB, lastIndex, 4) || AllInHouse(listB, lastIndex, 5) || AllInHouse(listB, lastIndex, 7)
                        || AllInHouse(listB, lastIndex, 9) || AllInHouse(listB, lastIndex, 10))
                    {
                        if (NearestToCusp(listB, lastIndex) == saturn)
                        {
                            listA[0] = saturn;
                            AddYoga(0, 555, listA, 1);
                        }
                    }
                }

                allPlanets.CopyTo(listA, 0);
                // The same test as code 554, for Venus.
                lastIndex = CollectStrongPlanets(listA, 9);
                if (lastIndex >= 3)
                {
                    if (AllInHouse(listB, lastIndex, 1) || AllInHouse(listB, lastIndex, 4) || AllInHouse(listB, lastIndex, 5) || AllInHouse(listB, lastIndex, 7)
                        || AllInHouse(listB, lastIndex, 9) || AllInHouse(listB, lastIndex, 10))
                    {
                        if (NearestToCusp(listB, lastIndex) == venus)
                        {
                            listA[0] = venus;
                            AddYoga(0, 557, listA, 1);
                        }
                    }
                }

                allPlanets.CopyTo(listA, 0);
                // The same test as code 554, for Mars.
                lastIndex = CollectStrongPlanets(listA, 9);
                if (lastIndex >= 3)
                {
                    if (AllInHouse(listB, lastIndex, 1) || AllInHouse(listB, lastIndex, 4) || AllInHouse(listB, lastIndex, 5) || AllInHouse(listB, lastIndex, 7)
                        || AllInHouse(listB, lastIndex, 9) || AllInHouse(listB, lastIndex, 10))
                    {
                        if (NearestToCusp(listB, lastIndex) == mars)
                        {
                            listA[0] = mars;
                            AddYoga(0, 558, listA, 1);
                        }
                    }
                }

                allPlanets.CopyTo(listA, 0);
                // The same test as code 554, for the Moon.
                lastIndex = CollectStrongPlanets(listA, 9);
                if (lastIndex >= 3)
                {
                    if (AllInHouse(listB, lastIndex, 1) || AllInHouse(listB, lastIndex, 4) || AllInHouse(listB, lastIndex, 5) || AllInHouse(listB, lastIndex, 7)
                        || AllInHouse(listB, lastIndex, 9) || AllInHouse(listB, lastIndex, 10))
                    {
                        if (NearestToCusp(listB, lastIndex) == moon)
                        {
                            listA[0] = moon;
                            AddYoga(0, 559, listA, 1);
                        }
                    }
                }

                allPlanets.CopyTo(listA, 0);
                // The same test as code 554, for Mercury.
                lastIndex = CollectStrongPlanets(listA, 9);
                if (lastIndex >= 3)
                {
                    if (AllInHouse(listB, lastIndex, 1) || AllInHouse(listB, lastIndex, 4) || AllInHouse(listB, lastIndex, 5) || AllInHouse(listB, lastIndex, 7)
                        || AllInHouse(listB, lastIndex, 9) || AllInHouse(listB, lastIndex, 10))
                    {
                        if (NearestToCusp(listB, lastIndex) == mercury)
                        {
                            listA[0] = mercury;
                            AddYoga(0, 560, listA, 1);
                        }
                    }
                }

                allPlanets.CopyTo(listA, 0);
                lastIndex = CollectStrongPlanets(listA, 9);
                listC[0] = HouseLord(10);
                if (lastIndex >= 3)
                {
                    matchList[0] = 10;
                    // The strong picks in house 10 are kept. With a last index of 2 or more and
                    // the 10th lord grading above 2, those picks and the lord are recorded.
                    lastIndex = FilterInHouses(ref listB, lastIndex, matchList, 1);
                    if (lastIndex >= 2 && StrengthGrade(listC[0]) > 2)
                    {
                        MergeUnique(ref listB, lastIndex, listC, 1, ref current);
                        AddYoga(0, 561, listB, current);
                    }
                }

                listA[0] = HouseLord(10);
                // The 10th lord in house 7 and grading below 3.
                if (IsInHouse(listA[0], 7) && StrengthGrade(listA[0]) < 3)
                {
                    AddYoga(0, 562, listA, 1);
                }

                listA[0] = HouseLord(12);
                listB[0] = HouseLord(9);
                // With Aries in Rasi[0] and Jupiter in house 9, the 12th and 9th lords must aspect
                // one another, in either direction, or share a house. Both lords are recorded.
                if (IsAscendantSign(aries) && IsInHouse(jupiter, 9))
                {
                    if (IsAspectedBy(listA, 1, listB, 1) || IsAspectedBy(listB, 1, listA, 1) || IsInHouse(listA[0], planetHouse[listB[0]]) || IsInHouse(listB[0], planetHouse[listA[0]]))
                    {
                        MergeUnique(ref listB, 1, listA, 1, ref current);
                        AddYoga(0, 631, listB, current);
                    }
                }

                presetLists[44].CopyTo(listA, 0);
                signList[0] = virgo;
                // The Moon, Mercury, Jupiter and Venus all in Virgo.
                if (AllInSigns(listA, 4, signList, 1))
                {
                    AddYoga(1, 675, listA, 4);
                }

                listA[0] = moon;
                listA[1] = mars;
                // The Moon and Mars in the same house.
                if (IsInHouse(moon, planetHouse[mars]))
                {
                    AddYoga(1, 679, listA, 2);
                }

                listA[0] = mercury;
                listA[1] = jupiter;
                listA[2] = venus;
                benefics.CopyTo(listB, 0);
                listC[0] = mercury;
                // listB becomes the benefics without Mercury, that is the Moon, Jupiter and Venus,
                // and RemovePlanets returns 2. CollectAspecting therefore checks the first two,
                // the Moon and Jupiter, against Mercury.
                lastIndex = RemovePlanets(ref listB, 4, listC, 1);
                if (IsInSign(jupiter, virgo) || IsInSign(jupiter, libra))
                {
                    if (IsInSign(venus, aries) || IsInSign(venus, taurus))
                    {
                        if (IsInSign(mercury, scorpio) && CollectAspecting(listC, 1, listB, lastIndex) >= 0)
                        {
                            MergeUnique(ref listB, lastIndex, listA, 3, ref current);
                            AddYoga(1, 680, listB, current);
                        }
                    }
                }

                listA[0] = mercury;
                listA[1] = jupiter;
                matchList[0] = 10;
                // Mercury and Jupiter both 10th from the Moon.
                if (AllInHousesFromMoon(listA, 2, matchList, 1))
                {
                    AddYoga(100, 773, listA, 2);
                }

                // listC collects the lords of houses 1, 2, 3, 4, 5, 7, 9 and 10, and MergeUnique
                // adds the lord of 11 when it is not among them. current receives the length of
                // the combined list.
                listA[0] = HouseLord(11);
                listB[0] = HouseLord(8);
                listC[0] = HouseLord(1);
                listC[1] = HouseLord(2);
                listC[2] = HouseLord(3);
                listC[3] = HouseLord(4);
                listC[4] = HouseLord(5);
                listC[5] = HouseLord(7);
                listC[6] = HouseLord(9);
                listC[7] = HouseLord(10);
                MergeUnique(ref listC, 8, listA, 1, ref current);
                // Codes 776 and 777 need the 8th lord in house 12 or 6, with none of the collected
                // lords reaching that house. Codes 778 and 779 do the same for the 6th lord in
                // house 8 or 12.
                if (AllInHouse(listB, 1, 12) && NoneAspectHouse(12, listC, current))
                {
                    AddYoga(0, 776, listB, 1);
                }

                if (AllInHouse(listB, 1, 6) && NoneAspectHouse(6, listC, current))
                {
                    AddYoga(0, 777, listB, 1);
                }

                listA[0] = HouseLord(6);
                if (AllInHouse(listA, 1, 8) && NoneAspectHouse(8, listC, current))
                {
                    AddYoga(0, 778, listA, 1);
                }

                if (AllInHouse(listA, 1, 12) && NoneAspectHouse(12, listC, current))
                {
                    AddYoga(0, 779, listA, 1);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Second block of rules. It reads planetHouse, planetDignity, navamsaSign and the SHAD
        /// values that FindBasicYogas prepares, so it must run after that method. yogaGroup 3 and
        /// then 4 make AddYoga add 800 and then 1000 to the codes. As there, one try block covers
        /// every rule.
        /// </summary>
        internal void FindHouseYogas()
        {
            SByte lastIndex = new SByte(), secondIndex = new SByte(), lord = new SByte();
            SByte total = 0;

            try
            {
                yogaGroup = 3;
                benefics.CopyTo(listA, 0);
                listC[0] = mars;
                // The benefics that reach house 3 are kept. When Mars grades above 2 they are
                // saved in listB, and the benefics that reach Mars's own house are kept in listA.
                // Both sets are merged and Mars is appended.
                lastIndex = FilterAspectingHouse(3, ref listA, 4);

                if (lastIndex >= 0 && StrengthGrade(mars) > 2)
                {
                    listA.CopyTo(listB, 0);
                    benefics.CopyTo(listA, 0);
                    secondIndex = FilterAspectingHouse((SByte)(planetHouse[mars]), ref listA, 4);
                    if (secondIndex >= 0)
                    {
                        MergeUnique(ref listA, (Int16)(secondIndex + 1), listB, (Int16)(lastIndex + 1), ref total);
                        MergeUnique(ref listA, total, listC, 1, ref total);
                        AddYoga(13, 14, listA, total);
                    }
                }
                // total holds the 3rd lord and lord the lord of its sign. With that sign lord at
                // code 3, both are recorded. If the 3rd lord is its own sign lord, the neighbour
                // pass removes the repeat and total becomes 1.
                total = HouseLord(3);
                lord = SignLord(total);
                if (IsInOwnSign(lord))
                {
                    listB[0] = total;
                    listB[1] = lord;
                    listC[0] = lord;
                    MergeUnique(ref listB, 2, listC, 1, ref total);
                    AddYoga(100, 29, listB, total);
                }

                // Codes 39, 40 and 48 record the 3rd lord with Mercury when they share a house,
                // with Jupiter when they share a house, and with Mercury when both are in house 1.
                listB[0] = HouseLord(3);
                if (IsInHouse(listB[0], planetHouse[mercury]))
                {
                    listA[0] = mercury;
                    MergeUnique(ref listA, 1, listB, 1, ref total);
                    AddYoga(19, 39, listA, total);
                }

                listB[0] = HouseLord(3);
                if (IsInHouse(listB[0], planetHouse[jupiter]))
                {
                    listA[0] = jupiter;
                    MergeUnique(ref listA, 1, listB, 1, ref total);
                    AddYoga(40, 40, listA, total);
                }

                listB[0] = HouseLord(3);
                if (IsInHouse(listB[0], 1) && IsInHouse(mercury, 1))
                {
                    listA[0] = mercury;
                    MergeUnique(ref listA, 1, listB, 1, ref total);
                    AddYoga(21, 48, listA, total);
                }

                malefics.CopyTo(listA, 0);
                matchList[0] = 3;
                // Malefics in house 3, recorded as kept.
                lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                if (lastIndex >= 0)
                    AddYoga(21, 50, listA, Convert.ToSByte(lastIndex + 1));

                malefics.CopyTo(listA, 0);
                listB[0] = HouseLord(3);
                // Malefics that reach the 3rd lord's house. MergeUnique receives the last index as
                // the count of kept malefics before the lord is appended.
                lastIndex = FilterAspectingHouse((SByte)(planetHouse[listB[0]]), ref listA, 5);
                if (lastIndex >= 0)
                {
                    MergeUnique(ref listA, lastIndex, listB, 1, ref total);
                    AddYoga(21, 54, listA, total);
                }

                benefics.CopyTo(listA, 0);
                matchList[0] = 3;
                // Benefics in house 3, recorded as kept.
                lastIndex = FilterInHouses(ref listA, 4, matchList, 1);
                if (lastIndex >= 0)
                    AddYoga(13, 91, listA, Convert.ToSByte(lastIndex + 1));

                listB[0] = HouseLord(3);
                listA[0] = ketu;
                // The 3rd lord in the same house as Ketu.
                if (IsInHouse(listB[0], planetHouse[ketu]))
                {
                    MergeUnique(ref listA, 1, listB, 1, ref total);
                    AddYoga(21, 106, listA, total);
                }

                listB[0] = HouseLord(3);
                listA[0] = rahu;
                // The 3rd lord with Rahu records 107. Failing that, the 1st lord with Rahu, or
                // else Rahu alone in house 1, records the same code.
                if (IsInHouse(listB[0], planetHouse[rahu]))
                {
                    MergeUnique(ref listA, 1, listB, 1, ref total);
                    AddYoga(20, 107, listA, total);
                }
                else
                {
                    listB[0] = HouseLord(1);
                    listA[0] = rahu;
                    if (IsInHouse(listB[0], planetHouse[rahu]))
                    {
                        MergeUnique(ref listA, 1, listB, 1, ref total);
                        AddYoga(0, 107, listA, total);
                    }
                    else if (IsInHouse(listA[0], 1))
                        AddYoga(0, 107, listA, 1);
                }

                // Codes from here are offset by 1000.
                yogaGroup = 4;
                presetLists[11].CopyTo(listA, 0);
                listB[0] = HouseLord(9);
                listC[0] = HouseLord(4);
                matchList[0] = 4;
                // Planets in house 4 are kept, then narrowed to those with dignity code 1. With
                // the 9th lord in a kendra and the 4th lord at code 4, they are merged with both
                // lords.
                lastIndex = FilterInHouses(ref listA, 9, matchList, 1);
                if (lastIndex >= 0)
                {
                    secondIndex = (SByte)(FilterExalted(ref listA, Convert.ToSByte(lastIndex + 1)));
                    if (secondIndex >= 0 && AllInHouses(listB, 1, kendraHouses, 4) && AllInFriendSign(listC, 1))
                    {
                        MergeUnique(ref listA, (Int16)(secondIndex + 1), listB, 1, ref total);
                        MergeUnique(ref listA, total, listC, 1, ref total);
                        AddYoga(9, 6, listA, total);
                    }
                }

                benefics.CopyTo(listA, 0);
                total = HouseLord(3);
                lord = HouseLord(4);
                matchList[0] = 3;
                lastIndex = FilterInHouses(ref listA, 4, matchList, 1);
                // Benefics in house 3, with the lords of 3 and 4 both grading above 2.
                if (lastIndex >= 0 && StrengthGrade(total) > 2 && StrengthGrade(lord) > 2)
                {
                    AddYoga(9, 7, listA, Convert.ToSByte(lastIndex + 1));
                }

                listA[0] = HouseLord(10);
                listA[1] = HouseLord(4);
                listB[0] = saturn;
                // The 10th lord, the 4th lord and Saturn, deduplicated, all in kendras.
                MergeUnique(ref listA, 2, listB, 1, ref total);
                if (AllInHouses(listA, total, kendraHouses, 4))
                {
                    AddYoga(9, 10, listA, total);
                }

                malefics.CopyTo(listA, 0);
                listB[0] = HouseLord(4);
                matchList[0] = 12;
                // FilterInHouses reads four malefic entries for house 12. It needs at least one
                // kept and the 4th lord in house 12, and records both.
                lastIndex = FilterInHouses(ref listA, 4, matchList, 1);
                if (IsInHouse(listB[0], 12) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(10, 11, listA, total);
                }

                listB[0] = HouseLord(4);
                // The navamsa lord of the 4th lord in house 12; that planet alone is recorded.
                listA[0] = NavamsaLord(listB[0]);
                if (IsInHouse(listA[0], 12))
                {
                    AddYoga(10, 12, listA, 1);
                }

                listB[0] = HouseLord(10);
                malefics.CopyTo(listA, 0);
                // The 10th lord in house 4 with malefics reaching house 4.
                lastIndex = FilterAspectingHouse(4, ref listA, 5);
                if (IsInHouse(listB[0], 4) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(100, 88, listA, total);
                }

                listB[0] = HouseLord(8);
                malefics.CopyTo(listA, 0);
                // The 8th lord in house 4 with malefics reaching house 4.
                lastIndex = FilterAspectingHouse(4, ref listA, 5);
                if (IsInHouse(listB[0], 4) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(100, 89, listA, total);
                }

                listB[0] = HouseLord(4);
                listA[0] = sun;
                listA[1] = moon;
                // MergeUnique counts only slot 0, the Sun, so the 4th lord replaces the Moon in
                // slot 1 unless it is the Sun. The planets of that list that share the 4th lord's
                // house are kept, and the Moon must grade below 3.
                MergeUnique(ref listA, 1, listB, 1, ref total);
                matchList[0] = planetHouse[listB[0]];
                lastIndex = FilterInHouses(ref listA, total, matchList, 1);
                if (lastIndex >= 0 && StrengthGrade(moon) < 3)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(100, 90, listA, total);
                }

                benefics.CopyTo(listA, 0);
                matchList[0] = 4;
                // Among the benefics in house 4, the first with code 1 or code 4 is moved to slot
                // 0 and recorded alone.
                lastIndex = FilterInHouses(ref listA, 4, matchList, 1);
                if (lastIndex >= 0)
                {
                    for (SByte index = 0; index < lastIndex + 1; index += 1)
                    {
                        if (IsExalted(listA[index]) || IsInFriendSign(listA[index]))
                        {
                            listA[0] = listA[index];
                            AddYoga(0, 91, listA, 1);
                            break;
                        }
                    }
                }

                listA[0] = jupiter;
                listA[1] = venus;
                // Jupiter and Venus both in house 1.
                if (AllInHouse(listA, 2, 1))
                {
                    AddYoga(0, 94, listA, 2);
                }

                listA[0] = jupiter;
                listA[1] = venus;
                listB[0] = HouseLord(1);
                listC[0] = HouseLord(4);
                // The FriendPermanent entries for the 1st and 4th lords must equal 1 in both
                // directions (value + 2 == 3), and both lords must be aspected by Jupiter or
                // Venus. The two lords are recorded.
                if (GlobalFunction.ActiveSet.FriendPermanent[listB[0]][listC[0]] + 2 == 3 && GlobalFunction.ActiveSet.FriendPermanent[listC[0]][listB[0]] + 2 == 3 && IsAspectedBy(listB, 1, listA, 2) && IsAspectedBy(listC, 1, listA, 2))
                {
                    listA[0] = listC[0];
                    MergeUnique(ref listA, 1, listB, 1, ref total);
                    AddYoga(0, 97, listA, total);
                }

                listC[0] = HouseLord(1);
                listB[0] = HouseLord(4);
                benefics.CopyTo(listA, 0);
                // The 4th lord in a kendra and aspected by the 1st lord. The benefics that reach
                // the 4th lord's house are merged with both lords.
                if (AllInHouses(listB, 1, kendraHouses, 4) && IsAspectedBy(listB, 1, listC, 1))
                {
                    lastIndex = FilterAspectingHouse(planetHouse[(SByte)(listB[0])], ref listA, 4);
                    if (lastIndex >= 0)
                    {
                        listB[1] = listC[0];
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 2, ref total);
                        AddYoga(0, 98, listA, total);
                    }
                }

                listB[0] = HouseLord(4);
                benefics.CopyTo(listA, 0);
                lastIndex = FilterAspectingHouse(4, ref listA, 4);
                // The 4th lord grading above 2 in house 4, with benefics reaching house 4.
                // MergeUnique receives the last index as the count.
                if (StrengthGrade(listB[0]) > 2 && IsInHouse(listB[0], 4) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, lastIndex, listB, 1, ref total);
                    AddYoga(11, 102, listA, total);
                }

                listB[0] = HouseLord(1);
                listC[0] = HouseLord(4);
                presetLists[45].CopyTo(listA, 0);
                matchList[0] = 3;
                // presetLists[45] holds the benefics. Those in house 3, with the 1st and 4th lords
                // both grading above 2, are merged with the two lords.
                lastIndex = FilterInHouses(ref listA, 4, matchList, 1);
                if (lastIndex >= 0 && StrengthGrade(listB[0]) > 2 && StrengthGrade(listC[0]) > 2)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    MergeUnique(ref listA, total, listC, 1, ref total);
                    AddYoga(9, 108, listA, total);
                }

                listB[0] = HouseLord(4);
                listC[0] = HouseLord(9);
                benefics.CopyTo(listA, 0);
                // Benefics other than the 4th lord are kept when they share its house, and the 4th
                // lord must share the 9th lord's house. The value from RemovePlanets is passed as
                // the filter count.
                lastIndex = RemovePlanets(ref listA, 4, listB, 1);
                matchList[0] = planetHouse[listB[0]];
                lastIndex = FilterInHouses(ref listA, lastIndex, matchList, 1);
                if (IsInHouse(listB[0], planetHouse[(SByte)(listC[0])]) && lastIndex >= 0)
                {
                    listB[1] = listC[0];
                    MergeUnique(ref listA, lastIndex, listB, 2, ref total);
                    AddYoga(11, 114, listA, total);
                }

                listB[0] = HouseLord(1);
                listC[0] = HouseLord(9);
                matchList[0] = 11;
                // The 11th house counted from the 9th lord. Example: the 9th lord in house 3 gives
                // (11 + 3 - 2) mod 12 + 1 = 1. The rule needs the 4th lord in house 9 and the 1st
                // lord in that house.
                ShiftHousesFrom(listC[0], ref matchList, 1);
                listA[0] = HouseLord(4);
                if (IsInHouse(listA[0], 9) && IsInHouse(listB[0], matchList[0]))
                {
                    listB[1] = listC[0];
                    MergeUnique(ref listA, 1, listB, 2, ref total);
                    AddYoga(11, 115, listA, total);
                }

                listA[0] = HouseLord(4);
                listB[0] = SignLord(listA[0]);
                // The 4th lord in a kendra with its sign lord in house 1.
                if (AllInHouses(listA, 1, kendraHouses, 4) && IsInHouse(listB[0], 1))
                {
                    MergeUnique(ref listA, 1, listB, 1, ref total);
                    AddYoga(11, 117, listA, total);
                }

                listB[0] = HouseLord(9);
                presetLists[11].CopyTo(listA, 0);
                lastIndex = (SByte)(FilterExalted(ref listA, 9));
                // Three or more planets at dignity code 1 (last index 2 or more), with the 9th
                // lord in a kendra and itself at code 1.
                if (lastIndex >= 2 && AllInHouses(listB, 1, kendraHouses, 4) && IsExalted(listB[0]))
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(11, 132, listA, total);
                }

                listB[0] = HouseLord(12);
                listC[0] = HouseLord(2);
                listA[0] = HouseLord(9);
                // The 12th lord at code 1, in the 2nd lord's house and aspected by the 9th lord.
                // The 12th and 2nd lords are merged after the 9th lord.
                if (IsExalted(listB[0]) && IsInHouse(listB[0], planetHouse[listC[0]]) && IsAspectedBy(listB, 1, listA, 1))
                {
                    listB[1] = listC[0];
                    MergeUnique(ref listA, 1, listB, 2, ref total);
                    AddYoga(11, 133, listA, total);
                }

                listB[0] = HouseLord(10);
                listA[0] = HouseLord(11);
                listA[1] = HouseLord(9);
                matchList[0] = 4;
                // A last index of 1 means both the 11th and 9th lords are in house 4, and the 10th
                // lord must be there too.
                lastIndex = FilterInHouses(ref listA, 2, matchList, 1);
                if (AllInHouses(listB, 1, matchList, 1) && lastIndex == 1)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(11, 134, listA, total);
                }

                presetLists[11].CopyTo(listA, 0);
                // Planets at code 1 in house 10 are copied into listB. That copy overwrites the
                // two lords set in listB just before it. The lords of 1 and 9 that reach house 10
                // are then merged with those planets.
                lastIndex = (SByte)(FilterExalted(ref listA, 9));
                if (lastIndex >= 0)
                {
                    matchList[0] = 10;
                    lastIndex = FilterInHouses(ref listA, Convert.ToSByte(lastIndex + 1), matchList, 1);
                    if (lastIndex >= 0)
                    {
                        listB[0] = HouseLord(1);
                        listB[1] = HouseLord(9);
                        listA.CopyTo(listB, 0);
                        listA[0] = HouseLord(1);
                        listA[1] = HouseLord(9);
                        secondIndex = FilterAspectingHouse(10, ref listA, 2);
                        if (secondIndex >= 0)
                        {
                            MergeUnique(ref listA, (Int16)(secondIndex + 1), listB, (Int16)(lastIndex + 1), ref total);
                            AddYoga(11, 135, listA, total);
                        }
                    }
                }
                matchList[0] = 3;
                matchList[1] = 4;
                matchList[2] = 11;
                listA[0] = HouseLord(9);
                listA[1] = HouseLord(10);
                listA[2] = HouseLord(11);
                // The lords of 9, 10 and 11 each in house 3, 4 or 11. The 10th lord is already in
                // slot 1, so merging it again adds nothing.
                if(AllInHouses(listA,3,matchList,3))
                {
                    listB[0]=HouseLord(10);
                    MergeUnique(ref listA,3,listB,1,ref total);
                    AddYoga(11,137,listA,total);
                }

                benefics.CopyTo(listA, 0);
                listB[0] = HouseLord(10);
                listB[1] = HouseLord(11);
                lastIndex = FilterAspectingHouse(1, ref listA, 4);
                // The 10th and 11th lords both in house 4, with benefics reaching house 1.
                if (AllInHouse(listB, 2, 4) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 2, ref total);
                    AddYoga(11, 146, listA, total);
                }

                listA[0] = HouseLord(4);
                listA[1] = venus;
                listB[0] = mercury;
                // The 4th lord and Venus in kendras, with Mercury at code 1.
                if (AllInHouses(listA, 2, kendraHouses, 4) && IsExalted(listB[0]))
                {
                    MergeUnique(ref listA, 2, listB, 1, ref total);
                    AddYoga(0, 157, listA, total);
                }

                listA[0] = HouseLord(4);
                listB[0] = mars;
                // total briefly holds the sign of house 4. For signs 1, 4, 7 and 10 the rule needs
                // the 4th lord in house 6 and Mars in house 12.
                total = HouseSign(4);
                switch (total)
                {
                    case 1:
                    case 4:
                    case 7:
                    case 10:
                        {
                            if (IsInHouse(listA[0], 6) && IsInHouse(listB[0], 12))
                            {
                                MergeUnique(ref listA, 1, listB, 1, ref total);
                                AddYoga(100, 163, listA, total);
                            }
                            break;
                        }
                }

                listA[0] = mercury;
                presetLists[46].CopyTo(listB, 0);
                // Mercury at code 1 in a kendra or trikona.
                if (AllInHouses(listA, 1, listB, 6) && IsExalted(listA[0]))
                {
                    AddYoga(0, 222, listA, 1);
                }

                listB[0] = HouseLord(4);
                listB[1] = HouseLord(2);
                benefics.CopyTo(listA, 0);
                listC[0] = HouseLord(9);
                matchList[0] = 9;
                lastIndex = FilterInHouses(ref listA, 4, matchList, 1);
                // The 4th and 2nd lords both in house 9, benefics in house 9, and a benefic 9th
                // lord. MergeUnique is given 4 as listA's count, so four slots are kept before the
                // lords are appended.
                if (AllInHouse(listB, 2, 9) && lastIndex >= 0 && IsBenefic(listC, 1))
                {
                    MergeUnique(ref listA, 4, listB, 2, ref total);
                    MergeUnique(ref listA, total, listC, 1, ref total);
                    AddYoga(0, 259, listA, total);
                }

                listA[0] = HouseLord(2);
                listA[1] = HouseLord(11);
                listB[0] = HouseLord(4);
                // listC[0] is the lord of the house where the 4th lord stands. The rule needs the
                // 2nd and 11th lords in house 4, that lord a benefic, and the 4th lord outside
                // houses 6, 8 and 12.
                listC[0] = HouseLord((SByte)(planetHouse[HouseLord(4)]));
                matchList[0] = 6;
                matchList[1] = 8;
                matchList[2] = 12;
                if (AllInHouse(listA, 2, 4) && IsBenefic(listC, 1) && !AllInHouses(listB, 1, matchList, 3))
                {
                    MergeUnique(ref listA, 2, listB, 1, ref total);
                    AddYoga(0, 260, listA, total);
                }

                listB[0] = HouseLord(11);
                benefics.CopyTo(listA, 0);
                matchList[0] = 4;
                lastIndex = FilterInHouses(ref listA, 4, matchList, 1);
                // The 11th lord in house 4 with benefics there.
                if (AllInHouse(listB, 1, 4) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 4, ref total);
                    AddYoga(0, 261, listA, total);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Third block, under groups 5, 6, 7, 8, 12 and 13 (offsets 1300, 1700, 2000, 2400 and
        /// 2900, and none for 13). It relies on FindBasicYogas having filled planetHouse,
        /// planetDignity and navamsaSign, and it recomputes planetState from navamsaSign. One try
        /// block covers every rule.
        /// </summary>
        internal void FindLaterHouseYogas()
        {
            SByte[] vargaCounts = new SByte[10];
            SByte lastIndex = new SByte(), secondIndex = new SByte(), thirdIndex, fourthIndex, lord, planetIndex;
            SByte total = 0;
            SByte[] signSet;
            bool allMatch = false;

            try
            {
                // New arrays replace whatever listA to listD referred to after the earlier
                // methods.
                listA = new SByte[9];
                listB = new SByte[9];
                listC = new SByte[9];
                listD = new SByte[9];
                FillPlanetStates(ref planetState);
                yogaGroup = 5;
                malefics.CopyTo(listA, 0);
                listB[0] = jupiter;
                matchList[0] = 5;
                // Malefics in house 5 are saved in listC, and malefics in Jupiter's house are kept
                // in listA. Both are merged and Jupiter is appended.
                lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                if (lastIndex >= 0)
                {
                    listA.CopyTo(listC, 0);
                    malefics.CopyTo(listA, 0);
                    matchList[0] = planetHouse[listB[0]];
                    secondIndex = FilterInHouses(ref listA, 5, matchList, 1);
                    if (secondIndex >= 0)
                    {
                        MergeUnique(ref listA, (Int16)(secondIndex + 1), listC, (Int16)(lastIndex + 1), ref total);
                        MergeUnique(ref listA, total, listB, 1, ref total);
                        AddYoga(25, 14, listA, total);
                    }
                }
                else
                {
                    // With no malefic in house 5, the same test runs with the house of the 5th
                    // lord instead.
                    malefics.CopyTo(listA, 0);
                    listB[0] = jupiter;
                    matchList[0] = planetHouse[HouseLord(5)];
                    lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                    if (lastIndex >= 0)
                    {
                        listA.CopyTo(listC, 0);
                        malefics.CopyTo(listA, 0);
                        matchList[0] = planetHouse[listB[0]];
                        secondIndex = FilterInHouses(ref listA, 5, matchList, 1);
                        if (secondIndex >= 0)
                        {
                            MergeUnique(ref listA, (Int16)(secondIndex + 1), listC, (Int16)(lastIndex + 1), ref total);
                            MergeUnique(ref listA, total, listB, 1, ref total);
                            AddYoga(25, 14, listA, total);
                        }
                    }
                }

                matchList[0] = (SByte)(planetHouse[HouseLord(1)]);
                matchList[1] = (SByte)(planetHouse[HouseLord(5)]);
                malefics.CopyTo(listA, 0);
                listB[0] = HouseLord(5);
                lastIndex = FilterAspectingHouse((SByte)(planetHouse[listB[0]]), ref listA, 5);
                // The 5th lord needs a planetState above 5, and either dignity code 7 or a
                // positive Combust entry. It must also stand in one of the houses of the 1st and
                // 5th lords, or be reached by a malefic.
                if (planetState[listB[0]] > 5 && (IsDebilitated(listB[0]) || GlobalFunction.ActiveSet.Combust[listB[0]] > 0) && (AllInHouses(listB, 1, matchList, 2) || lastIndex >= 0))
                {
                    // The record is the malefics that reach the lord plus the lord, or, with none
                    // reaching, a clone of listB with total set to 1.
                    if (lastIndex >= 0)
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    }
                    else
                    {
                        listA = (SByte[])listB.Clone();
                        total = 1;
                    }
                    AddYoga(25, 16, listA, total);
                }

                benefics.CopyTo(listA, 0);
                listB[0] = HouseLord(5);
                // With a benefic 5th lord, the benefics that reach its house are kept, then
                // filtered for dignity code 5 and above. Some must reach and none may be weak, so
                // secondIndex + 1 is 0 and MergeUnique writes the lord into slot 0. The lord alone
                // is recorded.
                if (IsBenefic(listB, 1))
                {
                    lastIndex = FilterAspectingHouse((SByte)(planetHouse[listB[0]]), ref listA, 4);
                    secondIndex = FilterWeak(ref listA, Convert.ToSByte(lastIndex + 1));
                    if (lastIndex >= 0 && secondIndex < 0)
                    {
                        MergeUnique(ref listA, (Int16)(secondIndex + 1), listB, 1, ref total);
                        AddYoga(27, 38, listA, total);
                    }
                }

                listA[0] = 2;
                listA[1] = 4;
                listA[2] = 5;
                listA[3] = 6;
                listB[0] = NavamsaLord(HouseLord(5));
                // The benefics that reach the house of the 5th lord's navamsa lord are merged with
                // that navamsa lord.
                lastIndex = FilterAspectingHouse((SByte)(planetHouse[listB[0]]), ref listA, 4);
                if (lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(27, 41, listA, total);
                }

                listA[0] = HouseLord(5);
                listB[0] = NavamsaLord(jupiter);
                presetLists[47].CopyTo(listC, 0);
                // Jupiter's navamsa lord in a kendra or trikona and aspected by the 5th lord.
                if (AllInHouses(listB, 1, listC, 6) && IsAspectedBy(listB, 1, listA, 1))
                {
                    MergeUnique(ref listA, 1, listB, 1, ref total);
                    AddYoga(27, 42, listA, total);
                }

                listA[0] = mercury;
                listA[1] = jupiter;
                listA[2] = venus;
                // Venus in Mercury's house and Jupiter's planetState equal to 3.
                if (IsInHouse(venus, planetHouse[mercury]) && planetState[jupiter] == 3)
                {
                    AddYoga(0, 59, listA, 3);
                }

                listB[0] = HouseLord(5);
                listA[0] = moon;
                listA[1] = venus;
                listC[0] = NavamsaLord(listB[0]);
                matchList[0] = planetHouse[listB[0]];
                // The Moon and Venus in the 5th lord's house, the 5th lord in an even sign, and
                // its navamsa lord the Moon or Venus. MergeUnique reads one entry of listB, so
                // only the 5th lord is appended.
                lastIndex = FilterInHouses(ref listA, 2, matchList, 1);
                if (IsInEvenSign(listB[0]) && lastIndex >= 0)
                {
                    if (listC[0] == moon || listC[0] == venus)
                    {
                        listB[1] = listC[0];
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                        AddYoga(0, 61, listA, total);
                    }
                }
                // Jupiter in house 5, Saturn in 9 and Rahu in 1.
                if (IsInHouse(jupiter, 5) && IsInHouse(saturn, 9) && IsInHouse(rahu, 1))
                {
                    listA[0] = jupiter;
                    listA[1] = saturn;
                    listA[2] = rahu;
                    AddYoga(24, 92, listA, 3);
                }

                total = HouseSign(5);
                presetLists[11].CopyTo(listA, 0);
                listB[0] = saturn;
                // Saturn is removed and the remaining planets in house 5 are kept. With Cancer on
                // house 5, Saturn in 5 and no other planet there, Saturn is recorded.
                lastIndex = RemovePlanets(ref listA, 9, listB, 1);
                matchList[0] = 5;
                secondIndex = FilterInHouses(ref listA, Convert.ToSByte(lastIndex + 1), matchList, 1);
                if (total == cancer)
                {
                    if (IsInHouse(saturn, 5) && secondIndex < 0)
                    {
                        listA[0] = saturn;
                        AddYoga(24, 100, listA, 1);
                    }
                }

                listA[0] = moon;
                listB[0] = sun;
                // The Moon in house 5, in an odd sign and an odd navamsa, and aspected by the Sun.
                if (IsInHouse(moon, 5) && IsInOddSign(listA[0]) && IsNavamsaOdd(listA[0]) && IsAspectedBy(listA, 1, listB, 1))
                {
                    listA[0] = sun;
                    listA[1] = moon;
                    AddYoga(25, 109, listA, 2);
                }

                total = HouseSign(5);
                listA[0] = saturn;
                // For house-5 signs 3, 6, 10 and 11, Saturn reaching house 5.
                switch (total)
                {
                    case 3:
                    case 6:
                    case 10:
                    case 11:
                        {
                            if (AnyAspectHouse(5, listA, 1))
                            {
                                AddYoga(25, 110, listA, 1);
                            }
                            break;
                        }
                }

                listB[0] = HouseLord(5);
                listA[0] = HouseLord(1);
                listA[1] = HouseLord(7);
                // The 5th lord grading below 3, with CollectAspecting finding no relation between
                // it and the lords of 1 and 7, checked in both directions.
                if (StrengthGrade(listB[0]) < 3 && CollectAspecting(listB, 1, listA, 2) < 0 && CollectAspecting(listA, 2, listB, 2) < 0)
                {
                    MergeUnique(ref listA, 2, listB, 1, ref total);
                    AddYoga(25, 111, listA, total);
                }

                listB[0] = HouseLord(5);
                total = NavamsaLord(listB[0]);
                listA[0] = sun;
                listA[1] = mars;
                listA[2] = jupiter;
                lastIndex = FilterAspectingHouse((SByte)(planetHouse[listB[0]]), ref listA, 3);
                // The 5th lord's navamsa lord is the Sun, Mars or Jupiter, and one of those three
                // reaches the lord's house. If not, the else branch tries the same with the 9th
                // lord under the same code.
                if ((total == sun || total == mars || total == jupiter) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(24, 128, listA, total);
                }
                else
                {
                    listB[0] = HouseLord(9);
                    total = NavamsaLord(listB[0]);
                    listA[0] = sun;
                    listA[1] = mars;
                    listA[2] = jupiter;
                    lastIndex = FilterAspectingHouse((SByte)(planetHouse[listB[0]]), ref listA, 3);
                    if ((total == sun || total == mars || total == jupiter) && lastIndex >= 0)
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                        AddYoga(24, 128, listA, total);
                    }
                }

                listB[0] = HouseLord(5);
                total = NavamsaLord(listB[0]);
                listA[0] = moon;
                listA[1] = venus;
                lastIndex = FilterAspectingHouse(5, ref listA, 2);
                // Either the 5th lord's navamsa lord is the Moon or Venus, or one of them reaches
                // house 5. Then Mars or Saturn must reach house 5, and MergeUnique reads three
                // entries of listC before the record is made.
                if ((total == moon || total == venus || lastIndex >= 0))
                {
                    listA[0] = mars;
                    listA[1] = saturn;
                    secondIndex = FilterAspectingHouse(5, ref listA, 2);
                    if (secondIndex >= 0)
                    {
                        listC[0] = moon;
                        listA[1] = venus;
                        listA[2] = listB[0];
                        MergeUnique(ref listA, (Int16)(secondIndex + 1), listC, 3, ref total);
                        AddYoga(25, 130, listA, total);
                    }
                }

                listA[0] = NavamsaLord(HouseLord(5));
                // The navamsa lord of the 5th lord with planetState 3.
                if (planetState[listA[0]] == 3)
                {
                    AddYoga(24, 133, listA, 1);
                }

                listA[0] = moon;
                listA[1] = venus;
                total = HouseSign(5);
                lastIndex = FilterAspectingHouse(5, ref listA, 2);
                // The Moon or Venus reaching house 5 while the sign of house 5 is 2, 4 or 7. Only
                // the reaching ones are recorded.
                if (lastIndex >= 0)
                {
                    switch (total)
                    {
                        case 2:
                        case 4:
                        case 7:
                            {
                                AddYoga(24, 234, listA, Convert.ToSByte(lastIndex + 1));
                                break;
                            }
                    }
                }

                listA[0] = rahu;
                listA[1] = ketu;
                matchList[0] = 5;
                // Rahu or Ketu in house 5.
                lastIndex = FilterInHouses(ref listA, 2, matchList, 1);
                if (lastIndex >= 0)
                    AddYoga(24, 283, listA, Convert.ToSByte(lastIndex + 1));
                listB[0] = sun;
                benefics.CopyTo(listA, 0);
                // With count 1, only benefics[0], the Moon, is checked for reaching house 5, and
                // the Sun must be in house 5.
                lastIndex = FilterAspectingHouse(5, ref listA, 1);
                if (IsInHouse(listB[0], 5) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(24, 284, listA, total);
                }

                listA[0] = moon;
                listB[0] = NavamsaLord(listA[0]);
                // The Moon in an odd sign and in house 5, with its navamsa lord Venus or Venus in
                // house 5.
                if (IsInOddSign(moon) && IsInHouse(listA[0], 5))
                {
                    if (listB[0] == venus || IsInHouse(venus, 5))
                    {
                        listA[0] = moon;
                        listA[1] = venus;
                        AddYoga(24, 285, listA, 2);
                    }
                }

                listA[0] = saturn;
                // With whole-sign houses, the sign of Saturn's house is Saturn's own sign. The
                // rule needs Capricorn and a degree within the sign below 6.67.
                total = HouseSign(planetHouse[saturn]);
                if (total == capricorn && Astronomy.Modulo(GlobalFunction.ActiveSet.PlanetDegree[saturn], 30) < 6.67)
                {
                    AddYoga(24, 292, listA, 1);
                }

                // Codes from here are offset by 1700.
                yogaGroup = 6;
                listA[0] = HouseLord(2);
                listA[1] = rahu;
                // The 2nd lord and Rahu both in house 6. Failing that, the lord of Rahu's sign
                // must share a house with the 2nd lord.
                if (AllInHouse(listA, 2, 6))
                {
                    AddYoga(100, 1, listA, 2);
                }
                else
                {
                    listA[0] = SignLord(rahu);
                    listB[0] = HouseLord(2);
                    if (IsInHouse(listB[0], planetHouse[listA[0]]))
                    {
                        MergeUnique(ref listA, 1, listB, 1, ref total);
                        AddYoga(100, 1, listA, total);
                    }
                }

                listB[0] = HouseLord(2);
                listA[0] = mercury;
                listA[1] = rahu;
                listA[2] = ketu;
                matchList[0] = 6;
                lastIndex = FilterInHouses(ref listA, 3, matchList, 1);
                // Two or more of Mercury, Rahu and Ketu in house 6 with the 2nd lord there.
                // Otherwise the Rahu sign-lord test records that lord and the 2nd lord.
                if (IsInHouse(listB[0], 6) && lastIndex >= 1)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(100, 3, listA, total);
                }
                else
                {
                    listA[0] = SignLord(rahu);
                    listB[0] = HouseLord(2);
                    if (IsInHouse(listB[0], planetHouse[listA[0]]))
                    {
                        listA[1] = listB[0];
                        AddYoga(100, 3, listA, 2);
                    }
                }

                listA[0] = moon;
                listA[1] = mercury;
                listA[2] = rahu;
                listA[3] = ketu;
                listB[0] = HouseLord(1);
                matchList[0] = 6;
                lastIndex = FilterInHouses(ref listA, 4, matchList, 1);
                // Three or more of the Moon, Mercury, Rahu and Ketu in house 6 with the 1st lord
                // there, and Venus reaching house 6.
                if (IsInHouse(listB[0], 6) && lastIndex >= 2)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    listB[0] = venus;
                    if (AnyAspectHouse(6, listB, 1))
                    {
                        MergeUnique(ref listA, total, listB, 1, ref total);
                        AddYoga(100, 11, listA, total);
                    }
                }

                listA[0] = moon;
                listA[1] = mercury;
                listA[2] = rahu;
                listA[3] = ketu;
                listB[0] = HouseLord(1);
                presetLists[48].CopyTo(matchList, 0);
                altMatchList[0] = 1;
                lastIndex = FilterInHouses(ref listA, 4, altMatchList, 1);
                // Three or more of the same four in house 1, and the 1st lord in any house but 8.
                if (AllInHouses(listB, 1, matchList, 11) && lastIndex >= 2)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(100, 12, listA, total);
                }

                presetLists[49].CopyTo(listA, 0);
                matchList[0] = 1;
                lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                // Four or more of Mars to Saturn in house 1.
                if (lastIndex >= 3)
                    AddYoga(100, 15, listA, Convert.ToSByte(lastIndex + 1));

                listA[0] = HouseLord(1);
                listA[1] = HouseLord(6);
                listB[0] = jupiter;
                // The lords of 1 and 6 both in Jupiter's house.
                if (AllInHouse(listA, 2, planetHouse[listB[0]]))
                {
                    MergeUnique(ref listA, 2, listB, 1, ref total);
                    AddYoga(0, 20, listA, total);
                }

                listA[0] = mercury;
                listA[1] = saturn;
                // && binds before ||: Saturn in house 1 with Mercury at code 3, or Mercury and
                // Saturn both in house 4.
                if (IsInHouse(saturn, 1) && IsInOwnSign(mercury) || AllInHouse(listA, 2, 4))
                {
                    AddYoga(100, 40, listA, 2);
                }

                total = HouseLord(6);
                malefics.CopyTo(listA, 0);
                lastIndex = FilterAspectingHouse(planetHouse[total], ref listA, 5);
                // Saturn in house 6, with malefics reaching the 6th lord's house. Saturn, the lord
                // and those malefics are recorded.
                if (IsInHouse(saturn, 6) && lastIndex >= 0)
                {
                    listB[0] = saturn;
                    listB[1] = total;
                    MergeUnique(ref listB, 2, listA, (Int16)(lastIndex + 1), ref total);
                    AddYoga(100, 57, listB, total);
                }

                listA[0] = 2;
                listA[1] = 4;
                listB[0] = HouseLord(6);
                listC[0] = NavamsaLord(HouseLord(1));
                matchList[0] = 12;

                lastIndex = FilterInHouses(ref listA, 2, matchList, 1);
                // The Moon or Mercury in house 12, the Moon in 6, Saturn in 8, and a malefic
                // navamsa lord of the 1st lord. listA becomes the Moon and Saturn and is merged
                // with the 6th lord and that navamsa lord.
                if (IsInHouse(moon, 6) && IsInHouse(saturn, 8) && lastIndex >= 0 && IsMalefic(listC, 1))
                {
                    listA[0] = moon;
                    listA[1] = saturn;
                    listB[1] = listC[0];
                    MergeUnique(ref listA, 2, listB, 2, ref total);
                    AddYoga(100, 65, listA, total);
                }

                listB[0] = HouseLord(6);
                // The 6th lord in house 1 or grading below 3, or else Mars in house 1; either way
                // only the 6th lord is recorded.
                if (IsInHouse(listB[0], 1) || StrengthGrade(listB[0]) < 3)
                    AddYoga(100, 66, listB, 1);
                else
                {
                    if (IsInHouse(mars, 1))
                    {
                        AddYoga(100, 66, listB, 1);
                    }
                }

                listA[0] = saturn;
                matchList[0] = 6;
                matchList[1] = 8;
                // Code 102 needs Saturn in house 6 or 8; code 104 also needs Saturn in the Moon's
                // house and records both.
                if (AllInHouses(listA, 1, matchList, 2))
                {
                    AddYoga(100, 102, listA, 1);
                }

                listA[0] = saturn;
                matchList[0] = 6;
                matchList[1] = 8;
                if (AllInHouses(listA, 1, matchList, 2) && IsInHouse(listA[0], planetHouse[moon]))
                {
                    listA[0] = moon;
                    listA[1] = saturn;
                    AddYoga(100, 104, listA, 2);
                }

                listB[0] = moon;
                matchList[0] = 6;
                matchList[1] = 8;
                malefics.CopyTo(listA, 0);
                altMatchList[0] = planetHouse[moon];
                lastIndex = FilterInHouses(ref listA, 5, altMatchList, 1);
                // The Moon grading below 3, in house 6 or 8, with malefics in its house, and
                // SignElement of listB[0] equal to 3.
                if (SignElement(listB[0]) == 3 && StrengthGrade(listB[0]) < 3 && AllInHouses(listB, 1, matchList, 2) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(100, 105, listA, total);
                }

                listB[0] = HouseLord(8);
                malefics.CopyTo(listA, 0);
                matchList[0] = 8;
                lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                // A malefic 8th lord with malefics in house 8.
                if (IsMalefic(listB, 1) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(100, 106, listA, total);
                }

                listB[0] = HouseLord(12);
                listC[0] = SignLord(listB[0]);
                benefics.CopyTo(listA, 0);
                lastIndex = RemovePlanets(ref listA, 4, listB, 1);
                matchList[0] = planetHouse[listB[0]];
                secondIndex = FilterInHouses(ref listA, Convert.ToSByte(lastIndex + 1), matchList, 1);
                // listA[0] is overwritten with the 12th lord's navamsa lord after the filter. The
                // 12th lord is recorded alone when its sign lord or navamsa lord is a benefic, or
                // when another benefic shares its house.
                listA[0] = NavamsaLord(listB[0]);
                if (IsBenefic(listC, 1) || IsBenefic(listA, 1) || secondIndex >= 0)
                {
                    AddYoga(100, 108, listB, 1);
                }

                listB[0] = HouseLord(12);
                benefics.CopyTo(listA, 0);
                matchList[0] = 12;
                lastIndex = FilterInHouses(ref listA, 4, matchList, 1);
                // A benefic 12th lord with benefics in house 12.
                if (IsBenefic(listB, 1) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(100, 109, listA, total);
                }

                listA[0] = HouseLord(12);
                listB[0] = NavamsaHouseLord(12);
                listC[0] = mars;
                // Mars in house 12, Mars in the navamsa house equal to the 12th lord's house, Mars
                // reaching house 12, or the navamsa 12th lord aspected by Mars.
                if (IsInHouse(mars, 12) || IsNavamsaInHouse(mars, (SByte)(planetHouse[listA[0]])) || AnyAspectHouse(12, listC, 1) || IsAspectedBy(listB, 1, listC, 1))
                {
                    listA[0] = mars;
                    AddYoga(0, 115, listA, 1);
                }

                listA[0] = mercury;
                listB[0] = HouseLord(12);
                total = NavamsaLord(HouseLord(12));
                // Mercury in house 12, Mercury as the navamsa lord of the 12th lord, or Mercury
                // aspecting the 12th lord. Codes 117 and 118 test Jupiter and Venus the same way.
                if (IsInHouse(mercury, 12) || total == mercury || IsAspectedBy(listB, 1, listA, 1))
                {
                    AddYoga(0, 116, listA, 1);
                }

                listB[0] = HouseLord(12);
                listA[0] = NavamsaLord(HouseLord(12));
                listC[0] = jupiter;
                if (IsInHouse(jupiter, 12) || listA[0] == jupiter || IsAspectedBy(listB, 1, listC, 1))
                {
                    AddYoga(0, 117, listC, 1);
                }

                listB[0] = HouseLord(12);
                listA[0] = NavamsaLord(HouseLord(12));
                listC[0] = venus;
                if (IsInHouse(venus, 12) || listA[0] == venus || IsAspectedBy(listB, 1, listC, 1))
                {
                    AddYoga(36, 118, listC, 1);
                }

                listB[0] = mars;
                listB[1] = saturn;
                benefics.CopyTo(listA, 0);
                lastIndex = FilterAspectingHouse(12, ref listA, 4);
                // Mars and Saturn in house 12 with no benefic reaching it.
                if (AllInHouse(listB, 2, 12) && lastIndex < 0)
                {
                    AddYoga(100, 196, listB, 2);
                }

                // Codes from here are offset by 2000; Jupiter in house 7 and the Sun in house 7
                // come first.
                yogaGroup = 7;
                listA[0] = jupiter;
                if (IsInHouse(listA[0], 7))
                {
                    AddYoga(44, 3, listA, 1);
                }
                listA[0] = sun;
                if (IsInHouse(listA[0], 7))
                {
                    AddYoga(46, 7, listA, 1);
                }

                listB[0] = HouseLord(5);
                lord = HouseLord(7);
                listA[0] = listB[0];
                listA[1] = lord;
                listD[0] = HouseLord(6);
                // CollectAspecting puts in listC the 6th lord when it relates to the 5th or 7th
                // lord. With both lords grading above 2, the two lords and listC's picks are
                // recorded.
                lastIndex = CollectAspecting(listA, 2, listD, 1);
                if (StrengthGrade(listB[0]) > 2 && StrengthGrade(lord) > 2 && lastIndex >= 0)
                {
                    MergeUnique(ref listA, 2, listC, (Int16)(lastIndex + 1), ref total);
                    AddYoga(47, 14, listA, total);
                }

                listB[0] = HouseLord(5);
                listB[1] = HouseLord(7);
                listB[2] = HouseLord(9);
                matchList[0] = 6;
                matchList[1] = 8;
                matchList[2] = 12;
                benefics.CopyTo(listA, 0);
                lastIndex = FilterAspectingHouse(5, ref listA, 4);
                // The lords of 5, 7 and 9 each in house 6, 8 or 12, benefics reaching house 5, and
                // all three lords grading above 2.
                if (AllInHouses(listB, 3, matchList, 3) && lastIndex >= 0 && StrengthGrade(HouseLord(5)) > 2 && StrengthGrade(HouseLord(7)) > 2 && StrengthGrade(HouseLord(9)) > 2)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 3, ref total);
                    AddYoga(47, 17, listA, total);
                }

                listA[0] = HouseLord(2);
                listB[0] = HouseLord(7);
                // The 2nd and 7th lords both at dignity code 3.
                if (IsInOwnSign(listA[0]) && IsInOwnSign(listB[0]))
                {
                    MergeUnique(ref listA, 1, listB, 1, ref total);
                    AddYoga(0, 24, listA, total);
                }

                listB[0] = HouseLord(2);
                matchList[0] = planetHouse[listB[0]];
                // Other planets in the 2nd lord's house are merged with it; this filter reads nine
                // slots after RemovePlanets. Failing that, the else branch does the same for the
                // 7th lord, using RemovePlanets' result as the count.
                presetLists[11].CopyTo(listA,0);
                RemovePlanets(ref listA,9,listB,1);
                lastIndex=FilterInHouses(ref listA,9,matchList,1);
                if (lastIndex >= 0)
                {
                    MergeUnique(ref listA,(Int16)(lastIndex + 1),listB,1,ref total);
                    AddYoga(46, 25, listA, total);
                }
                else
                {
                    listB[0]=HouseLord(7);
                    matchList[0]=planetHouse[listB[0]];
                    presetLists[11].CopyTo(listA,0);
                    lastIndex=RemovePlanets(ref listA,9,listB,1);
                    lastIndex=FilterInHouses(ref listA,Convert.ToSByte(lastIndex+1),matchList,1);
                    if(lastIndex>=0)
                    {
                        MergeUnique(ref listA,(Int16)(lastIndex + 1),listB,1,ref total);
                        AddYoga(46,25,listA,total);
                    }
                }

                listA[0] = HouseLord(7);
                // The 7th lord grading above 2.
                if (StrengthGrade(listA[0]) > 2)
                {
                    AddYoga(46, 27, listA, 1);
                }

                malefics.CopyTo(listA, 0);
                listB[0]=HouseLord(7);
                matchList[0]=planetHouse[listB[0]];
                altMatchList[0]=7;
                lastIndex=FilterInHouses(ref listA,5,altMatchList,1);
                // The 7th lord at code 6 or 7 with malefics in house 7, which are kept in listD.
                // The benefics related to the lord are left in listC by CollectAspecting, and
                // listC, listD and the lord are merged.
                if (AllInEnemySign(listB, 1) || IsDebilitated(listB[0]))
                {
                    if (lastIndex >= 0)
                    {
                        listD = (SByte[])listA.Clone();
                        benefics.CopyTo(listA, 0);
                        secondIndex = CollectAspecting(listB, 1, listA, Convert.ToSByte(lastIndex+1));
                        if (secondIndex >= 0)
                        {
                            MergeUnique(ref listC, (Int16)(secondIndex + 1), listD, (Int16)(lastIndex + 1), ref total);
                            MergeUnique(ref listC, total, listB, 1, ref total);
                            AddYoga(46, 30, listC, total);
                        }
                    }
                }

                listB[0] = venus;
                matchList[0] = planetHouse[listB[0]];
                malefics.CopyTo(listA,0);
                listD=(SByte[])malefics.Clone();
                // With a count of 1 only the Sun is checked in Venus's house. Alternatively Venus
                // at code 7 related to a malefic qualifies, and listC's picks from
                // CollectAspecting are merged after Venus.
                lastIndex=FilterInHouses(ref listA,1,matchList,1);
                secondIndex = CollectAspecting(listB, 1, listD, 5);
                if (lastIndex >= 0 || (IsDebilitated(venus) && secondIndex >= 0))
                {
                    listA[0] = venus;
                    MergeUnique(ref listA, 1, listC, (Int16)(secondIndex + 1), ref total);
                    AddYoga(46, 31, listA, total);
                }

                malefics.CopyTo(listA, 0);
                matchList[0] = 7;
                matchList[1] = 8;
                listB[0] = HouseLord(7);
                // Malefics in house 7 or 8, Mars in house 12, and the 7th lord not reaching house
                // 7.
                lastIndex = FilterInHouses(ref listA, 5, matchList, 2);
                if (lastIndex >= 0 && IsInHouse(mars, 12) && NoneAspectHouse(7, listB, 1))
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(100, 34, listA, total);
                }

                listA[0] = HouseLord(1);
                listB[0] = mercury;
                matchList[0] = 10;
                // Mercury must be in the 10th house from the 1st lord; for example the 1st lord in
                // house 4 gives (10 + 4 - 2) mod 12 + 1 = 1. The Moon must then be in the 3rd
                // house from the 7th lord.
                ShiftHousesFrom(listA[0], ref matchList, 1);
                if (IsInHouse(listB[0], matchList[0]))
                {
                    listA[0] = HouseLord(7);
                    matchList[0] = 3;
                    ShiftHousesFrom(listA[0], ref matchList, 1);
                    listA[0] = moon;
                    if (IsInHouse(listA[0], matchList[0]))
                    {
                        listA[0] = moon;
                        listA[1] = mercury;
                        listA[2] = HouseLord(1);
                        listA[3] = HouseLord(7);
                        AddYoga(46, 41, listA, 4);
                    }
                }

                listA[0] = HouseLord(2);
                listB[0] = HouseLord(12);
                // The 2nd and 12th lords both in house 3 and related to Jupiter. listC's picks are
                // merged with them.
                MergeUnique(ref listA, 1, listB, 1, ref total);
                listB[0] = jupiter;
                listB[1] = HouseLord(9);
                lastIndex = CollectAspecting(listA, total, listB, 1);
                if (AllInHouse(listA, total, 3) && lastIndex >= 0)
                {
                    MergeUnique(ref listC, (Int16)(lastIndex + 1), listA, total, ref total);
                    AddYoga(46, 42, listC, total);
                }

                listA[0] = HouseLord(7);
                listB[0] = HouseLord(10);
                // The 7th lord in a kendra or trikona, and at code 1, at code 4, with planetState
                // 3, or related to the 10th lord.
                if (AllInHouses(listA, 1, kendraHouses, 4) || AllInHouses(listA, 1, trikonaHouses, 3))
                {
                    if (IsExalted(listA[0]) || IsInFriendSign(listA[0]) || planetState[listA[0]] == 3 || CollectAspecting(listA, 1, listB, 1) >= 0)
                    {
                        AddYoga(46, 43, listA, 1);
                    }
                }

                listA[0] = HouseLord(1);
                listB[0] = HouseLord(7);
                // The 7th lord aspecting the 1st lord, with both grading above 2 or both in house
                // 1 (the trikona list is read with count 1).
                if (IsAspectedBy(listA, 1, listB, 1))
                {
                    if ((StrengthGrade(listA[0]) > 2 && StrengthGrade(listB[0]) > 2) || (AllInHouses(listA, 1, trikonaHouses, 1) && AllInHouses(listB, 1, trikonaHouses, 1)))
                    {
                        AddYoga(46, 44, listA, 1);
                    }
                }

                lord = HouseLord(9);
                total = HouseLord(7);
                listA[0] = HouseLord(4);
                listA[1] = HouseLord(7);
                // The 9th lord in house 7, the 7th lord in house 4, and at least one of the 4th
                // and 7th lords in a kendra.
                lastIndex = FilterInHouses(ref listA, 2, kendraHouses, 4);
                if (IsInHouse(lord, 7) && IsInHouse(total, 4) && lastIndex >= 0)
                {
                    AddYoga(46, 45, listA, 2);
                }

                listA[0] = HouseLord(7);
                benefics.CopyTo(listB, 0);
                // Benefics related to the 7th lord are recorded from listC.
                lastIndex = CollectAspecting(listA, 1, listB, 4);
                if (lastIndex >= 0)
                {
                    AddYoga(0, 52, listC, Convert.ToSByte(lastIndex + 1));
                }

                listA[0] = HouseLord(1);
                listB[0] = venus;
                MergeUnique(ref listA, 1, listB, 1, ref total);
                listB[0] = 2;
                listB[1] = 4;
                listB[2] = 5;
                listB[3] = 6;
                presetLists[50].CopyTo(matchList, 0);
                // The 1st lord and Venus are kept where in a kendra or trikona. Benefics related
                // to them are collected into listC and merged with them.
                lastIndex = FilterInHouses(ref listA, total, matchList, 6);
                secondIndex = CollectAspecting(listA, Convert.ToSByte(lastIndex + 1), listB, 4);
                if (lastIndex >= 0 && secondIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listC, (Int16)(secondIndex + 1), ref total);
                    AddYoga(0, 76, listA, total);
                }

                listB[0] = SignLord(saturn);
                listC[0] = venus;
                // Saturn's sign lord aspected by Venus and in sign 1 or 8. Slot 1 of listA is set
                // to Saturn, and MergeUnique appends the sign lord.
                if (IsAspectedBy(listB, 1, listC, 1))
                {
                    if (GlobalFunction.ActiveSet.Rasi[listB[0]] == 1 || GlobalFunction.ActiveSet.Rasi[listB[0]] == 8)
                    {
                        listA[1] = saturn;
                        MergeUnique(ref listA, 2, listB, 1, ref total);
                        AddYoga(100, 98, listA, total);
                    }
                }

                listB[0] = SignLord(saturn);
                listA[0] = HouseLord(2);
                // The same test, with the 2nd lord aspecting Saturn's sign lord.
                if (IsAspectedBy(listB, 1, listA, 1))
                {
                    if (GlobalFunction.ActiveSet.Rasi[listB[0]] == 1 || GlobalFunction.ActiveSet.Rasi[listB[0]] == 8)
                    {
                        listA[1] = saturn;
                        MergeUnique(ref listA, 2, listB, 1, ref total);
                        AddYoga(100, 99, listA, total);
                    }
                }

                listB[0] = HouseLord(10);
                listC[0] = saturn;
                // The 10th lord aspected by Saturn, in sign 1 or 8, with Venus in its house.
                if (IsAspectedBy(listB, 1, listC, 1))
                {
                    if (GlobalFunction.ActiveSet.Rasi[listB[0]] == 1 || GlobalFunction.ActiveSet.Rasi[listB[0]] == 8)
                    {
                        if (IsInHouse(venus, planetHouse[listB[0]]))
                        {
                            listA[0] = venus;
                            listA[1] = saturn;
                            MergeUnique(ref listA, 2, listB, 1, ref total);
                            AddYoga(100, 100, listA, total);
                        }
                    }
                }

                listB[0] = HouseLord(1);
                listA[0] = 1;
                listA[1] = 3;
                listA[2] = 7;
                listA[3] = 8;
                listA[4] = 9;
                // The 1st lord at code 7, in an enemy's sign, or related to one of the first four
                // entries of listA.
                lastIndex = CollectAspecting(listB, 1, listA, 4);
                if (IsDebilitated(listB[0]) || AllInEnemySign(listB, 1) || lastIndex >= 0)
                {
                    AddYoga(100, 101, listB, 1);
                }

                listB[0] = HouseLord(2);
                malefics.CopyTo(listA, 0);
                // The same test for the 2nd lord. listC's picks are merged with the lord.
                lastIndex = CollectAspecting(listB, 1, listA, 4);
                if (IsDebilitated(listB[0]) || AllInEnemySign(listB, 1) || lastIndex >= 0)
                {
                    MergeUnique(ref listC, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(100, 102, listC, total);
                }

                listA[0] = HouseLord(7);
                // The 7th lord in house 5.
                if (IsInHouse(listA[0], 5))
                {
                    AddYoga(100, 109, listA, 1);
                }

                listA[0] = mars;
                listA[1] = saturn;
                // Capricorn in Rasi[0] with Mars and Saturn both in house 7.
                if (IsAscendantSign(capricorn) && AllInHouse(listA, 2, 7))
                {
                    AddYoga(45, 118, listA, 2);
                }

                presetLists[11].CopyTo(listA, 0);
                listB[0] = mercury;
                presetLists[11].CopyTo(matchList, 0);
                // matchList holds planet numbers 1..9 but is read as houses with count 1, so only
                // house 1 is tested. Two or more planets must be there, with Mercury in house 7.
                lastIndex = FilterInHouses(ref listA, 9, matchList, 1);
                if (lastIndex >= 1 && IsInHouse(listB[0], 7))
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(46, 124, listA, total);
                }

                listB[0] = HouseLord(6);
                malefics.CopyTo(listA, 0);
                // Malefics other than the 6th lord that share its house are merged with it and
                // saved in listD. Then malefics other than the 1st lord that share its house are
                // merged with the 1st lord and with listD.
                lastIndex = RemovePlanets(ref listA, 5, listB, 1);
                matchList[0] = planetHouse[listB[0]];
                secondIndex = FilterInHouses(ref listA, Convert.ToSByte(lastIndex + 1), matchList, 1);
                if (secondIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(secondIndex + 1), listB, 1, ref total);
                    listD = (SByte[])listA.Clone();
                    listB[0] = HouseLord(1);
                    malefics.CopyTo(listA, 0);
                    lastIndex = RemovePlanets(ref listA, total, listB, 1);
                    matchList[0] = planetHouse[listB[0]];
                    secondIndex = FilterInHouses(ref listA, Convert.ToSByte(lastIndex + 1), matchList, 1);
                    if (secondIndex >= 0)
                    {
                        MergeUnique(ref listA, (Int16)(secondIndex + 1), listB, 1, ref lord);
                        MergeUnique(ref listA, lord, listD, total, ref total);
                        AddYoga(42, 151, listA, total);
                    }
                }

                listA[0] = mercury;
                listA[1] = jupiter;
                listB[0] = moon;
                listB[1] = venus;
                // Mercury and Jupiter both in house 7, or else the Moon and Venus both in house 7.
                if (AllInHouse(listA, 2, 7))
                {
                    AddYoga(46, 155, listA, 2);
                }
                else if (AllInHouse(listB, 2, 7))
                {
                    AddYoga(46, 155, listB, 2);
                }

                listA[0] = rahu;
                listB[0] = mars;
                // Rahu in house 2 and Mars in house 7.
                if (IsInHouse(listA[0], 2) && IsInHouse(listB[0], 7))
                {
                    MergeUnique(ref listA, 1, listB, 1, ref total);
                    AddYoga(100, 298, listA, total);
                }

                listB[0] = HouseLord(7);
                listA[0] = HouseLord(1);
                listA[1] = HouseLord(planetHouse[moon]);
                // The 7th lord in house 12, with the 1st lord and the lord of the Moon's house
                // both in house 7.
                if (IsInHouse(listB[0], 12) && AllInHouse(listA, 2, 7))
                {
                    MergeUnique(ref listA, 2, listB, 1, ref total);
                    AddYoga(100, 303, listA, total);
                }

                listB[0] = venus;
                listB[1] = mercury;
                listA[0] = moon;
                listA[1] = jupiter;
                lastIndex = CollectAspecting(listB, 2, listA, 2);
                // Venus and Mercury both in house 7 and related to the Moon or Jupiter.
                if (AllInHouse(listB, 2, 7) && lastIndex >= 0)
                {
                    MergeUnique(ref listB, 2, listC, (Int16)(lastIndex + 1), ref total);
                    AddYoga(100, 311, listB, total);
                }

                listA[0] = HouseLord(1);
                listB[0] = HouseLord(7);
                MergeUnique(ref listA, 1, listB, 1, ref total);
                // The 1st and 7th lords together in house 1, or together in house 7.
                if (AllInHouse(listA, total, 1) || AllInHouse(listA, total, 7))
                {
                    AddYoga(46, 330, listA, total);
                }

                listA[0] = HouseLord(2);
                listB[0] = HouseLord(7);
                MergeUnique(ref listA, 1, listB, 1, ref total);
                // The 2nd and 7th lords together in house 6, 8 or 12. The first four malefics plus
                // Venus are then kept where they share the 2nd lord's house, and are merged with
                // the lords.
                if (AllInHouse(listA, total, 6) || AllInHouse(listA, total, 8) || AllInHouse(listA, total, 12))
                {
                    listC = (SByte[])listA.Clone();
                    malefics.CopyTo(listA, 0);
                    listB[0] = venus;
                    MergeUnique(ref listA, 4, listB, 1, ref lord);
                    matchList[0] = planetHouse[HouseLord(2)];
                    lastIndex = FilterInHouses(ref listA, lord, matchList, 1);
                    if (lastIndex >= 0)
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listC, total, ref total);
                        AddYoga(100, 331, listA, total);
                    }
                }

                listA[0] = HouseLord(1);
                listB[0] = HouseLord(7);
                listC[0] = SignLord(moon);
                signSet = new SByte[]{ 3, 6, 9, 12 };
                // The 1st lord, the 7th lord and the lord of the Moon's sign each in sign 3, 6, 9
                // or 12.
                if (AllInSigns(listA, 1, signSet, 4) && AllInSigns(listB, 1, signSet, 4) && AllInSigns(listC, 1, signSet, 4))
                {
                    listA[1] = listC[0];
                    MergeUnique(ref listA, 2, listB, 1, ref total);
                    AddYoga(0, 334, listA, total);
                }

                malefics.CopyTo(listA, 0);
                listB[0] = HouseLord(1);
                listC[0] = HouseLord(2);
                lastIndex = RemovePlanets(ref listA, 5, listC, 1);
                matchList[0] = planetHouse[listC[0]];
                secondIndex = FilterInHouses(ref listA, Convert.ToSByte(lastIndex + 1), matchList, 1);
                // The 1st lord in house 12, with malefics other than the 2nd lord in the 2nd
                // lord's house, and malefics in house 7.
                if (IsInHouse(listB[0], 12) && secondIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(secondIndex + 1), listC, 1, ref total);
                    MergeUnique(ref listA, total, listB, 1, ref total);
                    listA.CopyTo(listB, 0);
                    malefics.CopyTo(listA, 0);
                    matchList[0] = 7;
                    lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                    if (lastIndex >= 0)
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, total, ref total);
                        AddYoga(0, 335, listA, total);
                    }
                }

                malefics.CopyTo(listA, 0);
                listB[0] = venus;
                // Venus at code 7 records Venus alone. Otherwise malefics sharing Venus's house
                // are recorded with it.
                if (IsDebilitated(listB[0]))
                {
                    AddYoga(0, 336, listB, 1);
                }
                else
                {
                    matchList[0] = planetHouse[venus];
                    lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                    if (lastIndex >= 0)
                    {
                        MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                        AddYoga(0, 336, listA, total);
                    }
                }

                listA[0] = HouseLord(1);
                // The 1st lord in house 1.
                if (IsInHouse(listA[0], 1))
                {
                    AddYoga(46, 353, listA, 1);
                }

                listB[0] = HouseLord(7);
                benefics.CopyTo(listA, 0);
                lastIndex = RemovePlanets(ref listA, 4, listB, 1);
                matchList[0] = planetHouse[listB[0]];
                secondIndex = FilterInHouses(ref listA, Convert.ToSByte(lastIndex + 1), matchList, 1);
                // Benefics other than the 7th lord in its house, with the lord at code 6 or 7, and
                // malefics in house 7.
                if (secondIndex >= 0)
                {
                    if (AllInEnemySign(listB, 1) || IsDebilitated(listB[0]))
                    {
                        listA.CopyTo(listB, 0);
                        malefics.CopyTo(listA, 0);
                        matchList[0] = 7;
                        lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                        if (lastIndex >= 0)
                        {
                            MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, (Int16)(secondIndex + 1), ref total);
                            listB[0] = HouseLord(7);
                            MergeUnique(ref listA, total, listB, 1, ref total);
                            AddYoga(46, 354, listA, total);
                        }
                    }
                }

                listA[0] = HouseLord(8);
                matchList[0] = 1;
                matchList[1] = 7;
                // The 8th lord in house 1 or house 7.
                if (AllInHouses(listA, 1, matchList, 2))
                {
                    AddYoga(46, 355, listA, 1);
                }

                listA[0] = HouseLord(1);
                // The 1st lord in house 6.
                if (IsInHouse(listA[0], 6))
                {
                    AddYoga(46, 356, listA, 1);
                }

                listB[0] = HouseLord(2);
                malefics.CopyTo(listA, 0);
                matchList[0] = 7;
                lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                // The 2nd lord in house 6 with malefics in house 7.
                if (IsInHouse(listB[0], 6) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(46, 357, listA, total);
                }

                malefics.CopyTo(listA, 0);
                matchList[0] = 7;
                // Malefics in house 7, recorded as kept.
                lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                if (lastIndex >= 0)
                    AddYoga(46, 359, listA, Convert.ToSByte(lastIndex + 1));

                // Codes from here are offset by 2400.
                yogaGroup = 8;
                malefics.CopyTo(listA, 0);
                presetLists[51].CopyTo(matchList, 0);
                listB[0] = jupiter;
                listB[1] = venus;
                listC[0] = jupiter;
                matchList[0] = 8;
                // matchList[0] is set to 8 after the preset copy. The rule needs Jupiter in a
                // kendra, no malefic in house 8 and Venus in house 1.
                lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                if (AllInHouses(listC, 1, kendraHouses, 4) && lastIndex < 0 && IsInHouse(venus, 1))
                {
                    listA[0] = jupiter;
                    listA[1] = venus;
                    AddYoga(7, 63, listA, 2);
                }

                listA[0] = moon;
                listA[1] = venus;
                listB[0] = jupiter;
                listB[1] = venus;
                matchList[0] = 1;
                lastIndex = FilterInHouses(ref listA, 2, matchList, 1);
                // Cancer in Rasi[0], Jupiter in house 1, and the Moon or Venus in house 1.
                if (IsAscendantSign(cancer) && IsInHouse(jupiter, 1) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 2, ref total);
                    AddYoga(7, 64, listA, total);
                }

                presetLists[52].CopyTo(matchList, 0);
                malefics.CopyTo(listA, 0);
                lastIndex = FilterInHouses(ref listA, 5, matchList, 5);
                // No malefic in houses 1, 4, 7, 8 or 10; all five malefics are recorded.
                if (lastIndex < 0)
                {
                    malefics.CopyTo(listA, 0);
                    AddYoga(7, 65, listA, 5);
                }

                listA[0] = sun;
                listA[1] = mercury;
                signSet = new SByte[]{ 10, 11 };
                listB[0] = jupiter;
                // Jupiter in sign 10 or 11 with a positive Retro entry, and the Sun and Mercury in
                // house 7.
                if (AllInSigns(listB, 1, signSet, 2) && GlobalFunction.ActiveSet.Retro[jupiter] > 0 && AllInHouse(listA, 2, 7))
                {
                    listA[0] = sun;
                    listA[1] = mercury;
                    listA[2] = jupiter;
                    AddYoga(0, 105, listA, 3);
                }

                listA[0] = mars;
                listA[1] = mercury;
                // Mars and Mercury together in house 1 or together in house 6.
                if (AllInHouse(listA, 2, 1) || AllInHouse(listA, 2, 6))
                {
                    AddYoga(100, 125, listA, 2);
                }

                listA[0] = moon;
                listA[1] = rahu;
                // Rahu in house 1 and the Moon in house 6.
                if (IsInHouse(rahu, 1) && IsInHouse(moon, 6))
                {
                    AddYoga(100, 131, listA, 2);
                }

                listA[0] = moon;
                listA[1] = venus;
                // The Moon and Venus together in house 6 or together in house 8.
                if (AllInHouse(listA, 2, 6) || AllInHouse(listA, 2, 8))
                {
                    AddYoga(100, 132, listA, 2);
                }

                listA[0] = mars;
                // Mars in a sign whose lord is the Moon.
                if (SignLord(listA[0]) == moon)
                {
                    AddYoga(100, 145, listA, 1);
                }

                listA[0] = sun;
                listA[1] = moon;
                // The Sun and the Moon both in kendras.
                if (AllInHouses(listA, 2, kendraHouses, 4))
                {
                    AddYoga(100, 287, listA, 2);
                }

                listA[0] = moon;
                listA[1] = venus;
                listA[2] = saturn;
                // The Moon, Venus and Saturn all at code 7, with the Sun in Aquarius.
                if (IsDebilitated(listA[0]) && IsDebilitated(listA[1]) && IsDebilitated(listA[2]) && IsInSign(sun, aquarius))
                {
                    AddYoga(100, 289, listA, 3);
                }

                listA[0] = sun;
                listA[1] = mars;
                listA[2] = saturn;
                listB[0] = rahu;
                // Rahu in house 8, with the Sun, Mars or Saturn reaching house 8. MergeUnique is
                // given 3 for listA's count before Rahu is appended.
                if (AllInHouse(listB, 1, 8))
                {
                    lastIndex = FilterAspectingHouse(8, ref listA, 3);
                    if (lastIndex >= 0)
                    {
                        MergeUnique(ref listA, 3, listB, 1, ref total);
                        AddYoga(51, 370, listA, total);
                    }
                }

                listA[0] = mars;
                listA[1] = rahu;
                listA[2] = saturn;
                listB[0] = moon;
                matchList[0] = 6;
                matchList[1] = 12;
                altMatchList[0] = planetHouse[listB[0]];
                lastIndex = FilterInHouses(ref listA, 3, altMatchList, 1);
                // The Moon grading below 3 in house 6 or 12, with Mars, Rahu or Saturn in its
                // house.
                if (StrengthGrade(listB[0]) < 3 && AllInHouses(listB, 1, matchList, 2) && lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(51, 407, listA, total);
                }

                // Codes from here are offset by 2900.
                yogaGroup = 12;
                presetLists[53].CopyTo(listA, 0);
                listB[0] = HouseLord(12);
                listC[0] = NavamsaLord(listB[0]);
                listD[0] = HouseLord((SByte)(planetHouse[listB[0]]));
                // Benefics other than the 12th lord that share its house, provided the lord of the
                // house it stands in and its navamsa lord are both benefics.
                lastIndex = RemovePlanets(ref listA, 4, listB, 1);
                matchList[0] = planetHouse[listB[0]];
                secondIndex = FilterInHouses(ref listA, Convert.ToSByte(lastIndex + 1), matchList, 1);
                if (secondIndex >= 0 && IsBenefic(listD, 1) && IsBenefic(listC, 1))
                {
                    MergeUnique(ref listA, (Int16)(secondIndex + 1), listB, 1, ref total);
                    AddYoga(34, 3, listA, total);
                }

                listA[0] = HouseLord(10);
                listB[0] = HouseLord(12);
                // A benefic 10th lord aspecting the 12th lord, whose planetState is below 5.
                if (IsBenefic(listA, 1) && IsAspectedBy(listB, 1, listA, 1) && planetState[listB[0]] < 5)
                {
                    MergeUnique(ref listA, 1, listB, 1, ref total);
                    AddYoga(34, 7, listA, total);
                }

                listA[0] = HouseLord(12);
                presetLists[54].CopyTo(matchList, 0);
                presetLists[55].CopyTo(altMatchList, 0);
                // Tested only when the 12th lord is the Moon: in a trikona, at code 1 or 3, or in
                // a kendra in the navamsa chart.
                if (listA[0] == moon)
                {
                    if (AllInHouses(listA, 1, altMatchList, 3) || IsExalted(listA[0]) || IsInOwnSign(listA[0]) || AllNavamsaInHouses(listA, 1, matchList, 4))
                    {
                        AddYoga(0, 30, listA, 1);
                    }
                }

                listB[0] = mercury;
                benefics.CopyTo(listA, 0);
                listC[0] = HouseLord(12);
                lastIndex = FilterAspectingHouse((SByte)(planetHouse[listC[0]]), ref listA, 4);
                // Mercury in house 12, the 12th lord at code 1, and benefics reaching the lord's
                // house.
                if (IsInHouse(listB[0], 12) && IsExalted(listC[0]) && lastIndex >= 0)
                {
                    listB[1] = listC[0];
                    MergeUnique(ref listA, 4, listB, 2, ref total);
                    AddYoga(37, 33, listA, total);
                }

                malefics.CopyTo(listA, 0);
                listB[0] = HouseLord(12);
                // Malefics reaching house 12 are merged with the 12th lord and saved in listC.
                // Malefics other than that lord in its house are then merged with listC.
                lastIndex = FilterAspectingHouse(12, ref listA, 4);
                if (lastIndex >= 0)
                {
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    listA.CopyTo(listC, 0);
                    malefics.CopyTo(listA, 0);
                    lastIndex = RemovePlanets(ref listA, 4, listB, 1);
                    matchList[0] = planetHouse[listB[0]];
                    secondIndex = FilterInHouses(ref listA, Convert.ToSByte(lastIndex + 1), matchList, 1);
                    if (secondIndex >= 0)
                    {
                        MergeUnique(ref listA, (Int16)(secondIndex + 1), listC, total, ref total);
                        AddYoga(38, 34, listA, total);
                    }
                }

                listB[0] = HouseLord(1);
                listA[0] = HouseLord(12);
                listA[1] = venus;
                // The 1st lord in house 12, with the 12th lord and Venus both in house 1.
                if (IsInHouse(listB[0], 12) && AllInHouse(listA, 2, 1))
                {
                    MergeUnique(ref listA, 2, listB, 1, ref total);
                    AddYoga(0, 37, listA, total);
                }

                listA[0] = mars;
                listA[1] = mercury;
                // Mars and Mercury both in house 12.
                if (AllInHouse(listA, 2, 12))
                {
                    AddYoga(100, 66, listA, 2);
                }

                // Jupiter in house 1, Venus in 7, the Moon in Virgo, Sagittarius in Rasi[0], and
                // Aries as the navamsa sign of house 1.
                if (IsInHouse(jupiter, 1) && IsInHouse(venus, 7) && IsInSign(moon, virgo) && IsAscendantSign(sagittarius) && NavamsaHouseSign(1) == aries)
                {
                    listA[0] = moon;
                    listA[1] = jupiter;
                    listA[2] = venus;
                    AddYoga(37, 69, listA, 3);
                }

                // Group 13 has no case in AddYoga, so codes 3000 and up are stored unchanged.
                yogaGroup = 13;
                listA[0] = mercury;
                listA[1] = jupiter;
                listA[2] = venus;
                listB[0] = jupiter;
                // With count 1 only Mercury is tested for a kendra from the Moon, and the Moon
                // alone is then recorded. Otherwise Mercury, Jupiter and Venus reaching the Moon's
                // house are merged with the Moon, when the Moon is not at code 7 or is not
                // combust.
                if (AllInHousesFromMoon(listA, 1, kendraHouses, 4))
                {
                    listA[0] = moon;
                    listA[1] = jupiter;
                    AddYoga(0, 3000, listA, 1);
                }
                else
                {
                    lastIndex = FilterAspectingHouse((SByte)(planetHouse[moon]), ref listA, 3);
                    if (!IsDebilitated(moon) || GlobalFunction.ActiveSet.Combust[moon] == 0)
                    {
                        if (lastIndex >= 0)
                        {
                            listB[0] = moon;
                            MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                            AddYoga(0, 3000, listA, total);
                        }
                    }
                }

                benefics.CopyTo(listA, 0);
                matchList[0] = 2;
                // Benefics in house 2 and benefics in house 12, both counted from house 1, merged
                // together.
                lastIndex = FilterInHouses(ref listA, 4, matchList, 1);
                if (lastIndex >= 0)
                {
                    listA.CopyTo(listB, 0);
                    benefics.CopyTo(listA, 0);
                    matchList[0] = 12;
                    secondIndex = FilterInHouses(ref listA, 4, matchList, 1);
                    if (secondIndex >= 0)
                    {
                        MergeUnique(ref listA, (Int16)(secondIndex + 1), listB, (Int16)(lastIndex + 1), ref total);
                        AddYoga(0, 3001, listA, total);
                    }
                }

                // kendraHouses is copied before shifting, so the shared array is left unchanged.
                // The 4th lord must be in a kendra from Jupiter and the 1st lord must grade above
                // 2.
                kendraHouses.CopyTo(matchList, 0);
                ShiftHousesFrom(jupiter, ref matchList, 4);
                listB[0] = HouseLord(1);
                listA[0] = HouseLord(4);
                if (AllInHouses(listA, 1, matchList, 4) && StrengthGrade(listB[0]) > 2)
                {
                    listA[1] = jupiter;
                    MergeUnique(ref listA, 2, listB, 1, ref total);
                    AddYoga(0, 3002, listA, total);
                }

                listB[0] = HouseLord(10);
                listA[0] = HouseLord(4);
                // The 4th lord at code 1 or 3, sharing the 10th lord's house.
                if (IsStrongDignity(listA[0]) && IsInHouse(listB[0], planetHouse[listA[0]]))
                {
                    MergeUnique(ref listA, 1, listB, 1, ref total);
                    AddYoga(0, 3003, listA, total);
                }

                listB[0] = HouseLord(10);
                listC[0] = HouseLord(9);
                listA[0] = HouseLord(7);
                // The 7th lord in house 10, with the 10th lord at code 1 and sharing the 9th
                // lord's house.
                if (IsInHouse(listA[0], 10) && IsExalted(listB[0]) && IsInHouse(listB[0], planetHouse[listC[0]]))
                {
                    listA[1] = listC[0];
                    MergeUnique(ref listA, 2, listB, 1, ref total);
                    AddYoga(0, 3004, listA, total);
                }

                malefics.CopyTo(listA, 0);
                matchList[0] = 9;
                // Four filters must each keep something: malefics in house 9 (listB), benefics in
                // house 5 (listC), malefics in house 5 (listD), and malefics in house 4 or 8. All
                // four sets are merged.
                lastIndex = FilterInHouses(ref listA, 5, matchList, 1);
                if (lastIndex >= 0)
                {
                    listA.CopyTo(listB, 0);
                    benefics.CopyTo(listA, 0);
                    matchList[0] = 5;
                    secondIndex = FilterInHouses(ref listA, 5, matchList, 1);
                    if (secondIndex >= 0)
                    {
                        listC = (SByte[])listA.Clone();
                        malefics.CopyTo(listA, 0);
                        matchList[0] = 5;
                        thirdIndex = FilterInHouses(ref listA, 5, matchList, 1);
                        if (thirdIndex >= 0)
                        {
                            listD = (SByte[])listA.Clone();
                            malefics.CopyTo(listA, 0);
                            matchList[0] = 4;
                            matchList[1] = 8;
                            fourthIndex = FilterInHouses(ref listA, 5, matchList, 2);
                            if (fourthIndex >= 0)
                            {
                                MergeUnique(ref listA, (Int16)(fourthIndex + 1), listB, (Int16)(lastIndex + 1), ref total);
                                MergeUnique(ref listA, total, listC, (Int16)(secondIndex + 1), ref total);
                                MergeUnique(ref listA, total, listD, (Int16)(thirdIndex + 1), ref total);
                                AddYoga(0, 3005, listA, total);
                            }
                        }
                    }
                }

                benefics.CopyTo(listA, 0);
                matchList[0] = 5;
                matchList[1] = 6;
                matchList[2] = 7;
                // Benefics in houses 5, 6 and 7, all at code 1, 3 or 4, and malefics in houses 1,
                // 3 and 11 meeting the same test. Both sets are merged.
                lastIndex = FilterInHouses(ref listA, 4, matchList, 3);
                if (lastIndex >= 0 && AllDignifiedOrFriend(listA, Convert.ToSByte(lastIndex + 1)))
                {
                    listA.CopyTo(listB, 0);
                    malefics.CopyTo(listA, 0);
                    matchList[0] = 1;
                    matchList[1] = 3;
                    matchList[2] = 11;
                    secondIndex = FilterInHouses(ref listA, 5, matchList, 3);
                    if (secondIndex >= 0 && AllDignifiedOrFriend(listA, Convert.ToSByte(secondIndex + 1)))
                    {
                        MergeUnique(ref listA, (Int16)(secondIndex + 1), listB, (Int16)(lastIndex + 1), ref total);
                        AddYoga(0, 3006, listA, total);
                    }
                }

                listA[0] = venus;
                listB[0] = moon;
                // Rasi[0] in sign 2, 5, 8 or 11, with Venus in a kendra, the Moon in a trikona and
                // Saturn in house 10.
                if (GlobalFunction.ActiveSet.Rasi[0] == 2 || GlobalFunction.ActiveSet.Rasi[0] == 5 || GlobalFunction.ActiveSet.Rasi[0] == 8 || GlobalFunction.ActiveSet.Rasi[0] == 11)
                {
                    if (AllInHouses(listA, 1, kendraHouses, 4) && AllInHouses(listB, 1, trikonaHouses, 3) && IsInHouse(saturn, 10))
                    {
                        listA[0] = moon;
                        listA[1] = venus;
                        listA[2] = saturn;
                        AddYoga(0, 3007, listA, 3);
                    }
                }

                // vargaCounts[p] holds how many of the ten charts score for planet p. Codes 3008
                // to 3013 list the planets 1..8 whose count is 2 through 7; planet 9 is not
                // covered by these loops.
                CountVargaDignities(ref vargaCounts);
                lastIndex = -1;
                presetLists[11].CopyTo(listA, 0);
                for (planetIndex = 1; planetIndex < 9; planetIndex += 1)
                {
                    if (vargaCounts[planetIndex] == 2)
                    {
                        lastIndex += 1;
                        listA[lastIndex] = planetIndex;
                    }
                }
                if (lastIndex >= 0)
                    AddYoga(0, 3008, listA, Convert.ToSByte(lastIndex + 1));
                presetLists[11].CopyTo(listA, 0);
                lastIndex = -1;
                for (planetIndex = 1; planetIndex < 9; planetIndex += 1)
                {
                    if (vargaCounts[planetIndex] == 3)
                    {
                        lastIndex += 1;
                        listA[lastIndex] = planetIndex;
                    }
                }
                if (lastIndex >= 0)
                    AddYoga(0, 3009, listA, Convert.ToSByte(lastIndex + 1));
                presetLists[11].CopyTo(listA, 0);
                lastIndex = -1;
                for (planetIndex = 1; planetIndex < 9; planetIndex += 1)
                {
                    if (vargaCounts[planetIndex] == 4)
                    {
                        lastIndex += 1;
                        listA[lastIndex] = planetIndex;
                    }
                }
                if (lastIndex >= 0)
                    AddYoga(0, 3010, listA, Convert.ToSByte(lastIndex + 1));
                presetLists[11].CopyTo(listA, 0);
                lastIndex = -1;
                for (planetIndex = 1; planetIndex < 9; planetIndex += 1)
                {
                    if (vargaCounts[planetIndex] == 5)
                    {
                        lastIndex += 1;
                        listA[lastIndex] = planetIndex;
                    }
                }
                if (lastIndex >= 0)
                    AddYoga(0, 3011, listA, Convert.ToSByte(lastIndex + 1));
                presetLists[11].CopyTo(listA, 0);
                lastIndex = -1;
                for (planetIndex = 1; planetIndex < 9; planetIndex += 1)
                {
                    if (vargaCounts[planetIndex] == 6)
                    {
                        lastIndex += 1;
                        listA[lastIndex] = planetIndex;
                    }
                }
                if (lastIndex >= 0)
                    AddYoga(0, 3012, listA, Convert.ToSByte(lastIndex + 1));
                presetLists[11].CopyTo(listA, 0);
                lastIndex = -1;
                for (planetIndex = 1; planetIndex < 9; planetIndex += 1)
                {
                    if (vargaCounts[planetIndex] == 7)
                    {
                        lastIndex += 1;
                        listA[lastIndex] = planetIndex;
                    }
                }
                if (lastIndex >= 0)
                    AddYoga(0, 3013, listA, Convert.ToSByte(lastIndex + 1));

                presetLists[56].CopyTo(listA, 0);
                matchList[0] = 2;
                // No planet 3..9 in the 2nd from the Moon and none in the 12th from the Moon
                // records the Moon alone.
                lastIndex = FilterInHousesFromMoon(ref listA, 7, matchList, 1);
                if (lastIndex < 0)
                {
                    presetLists[57].CopyTo(listA, 0);
                    matchList[0] = 12;
                    lastIndex = FilterInHousesFromMoon(ref listA, 7, matchList, 1);
                    if (lastIndex < 0)
                    {
                        listA[0] = moon;
                        AddYoga(0, 3014, listA, 1);
                    }
                }

                presetLists[58].CopyTo(listA, 0);
                matchList[0] = 12;
                // Planets 2..9 in the 12th from the Sun, and then in the 2nd from the Sun, are
                // each merged with the Sun.
                ShiftHousesFrom(sun, ref matchList, 1);
                lastIndex = FilterInHouses(ref listA, 8, matchList, 1);
                if (lastIndex >= 0)
                {
                    listB[0] = sun;
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(0, 3015, listA, total);
                }

                presetLists[59].CopyTo(listA, 0);
                matchList[0] = 2;
                ShiftHousesFrom(sun, ref matchList, 1);
                lastIndex = FilterInHouses(ref listA, 8, matchList, 1);
                if (lastIndex >= 0)
                {
                    listB[0] = sun;
                    MergeUnique(ref listA, (Int16)(lastIndex + 1), listB, 1, ref total);
                    AddYoga(0, 3016, listA, total);
                }

                presetLists[60].CopyTo(listA, 0);
                matchList[0] = 2;
                // Planets 2..9 in house 2 and in house 12, counted from house 1, merged together.
                lastIndex = FilterInHouses(ref listA, 8, matchList, 1);
                if (lastIndex >= 0)
                {
                    listA.CopyTo(listB, 0);
                    presetLists[61].CopyTo(listA, 0);
                    matchList[0] = 12;
                    secondIndex = FilterInHouses(ref listA, 8, matchList, 1);
                    if (secondIndex >= 0)
                    {
                        MergeUnique(ref listA, (Int16)(secondIndex + 1), listB, (Int16)(lastIndex + 1), ref total);
                        AddYoga(0, 3017, listA, total);
                    }
                }

                presetLists[11].CopyTo(listA, 0);
                // Planets 1..8 all in signs 1, 4, 7 and 10 (code 3018), all in 2, 5, 8 and 11
                // (code 3019) or all in 3, 6, 9 and 12 (code 3020). Each loop stops at the first
                // planet outside its set, and allMatch holds the result of the loop just run.
                for (planetIndex = 0; planetIndex < 8; planetIndex += 1)
                {
                    if (GlobalFunction.ActiveSet.Rasi[listA[planetIndex]] == 1 || GlobalFunction.ActiveSet.Rasi[listA[planetIndex]] == 4 || GlobalFunction.ActiveSet.Rasi[listA[planetIndex]] == 7 || GlobalFunction.ActiveSet.Rasi[listA[planetIndex]] == 10)
                    {
                        allMatch = true;
                    }
                    else
                    {
                        allMatch = false;
                        break;
                    }
                }
                if (allMatch)
                {
                    AddYoga(0, 3018, listA, 9);
                }
                presetLists[11].CopyTo(listA, 0);
                for (planetIndex = 0; planetIndex < 8; planetIndex += 1)
                {
                    if (GlobalFunction.ActiveSet.Rasi[listA[planetIndex]] == 2 || GlobalFunction.ActiveSet.Rasi[listA[planetIndex]] == 5 || GlobalFunction.ActiveSet.Rasi[listA[planetIndex]] == 8 || GlobalFunction.ActiveSet.Rasi[listA[planetIndex]] == 11)
                    {
                        allMatch = true;
                    }
                    else
                    {
                        allMatch = false;
                        break;
                    }
                }
                if (allMatch)
                {
                    AddYoga(0, 3019, listA, 9);
                }
                presetLists[11].CopyTo(listA, 0);
                for (planetIndex = 0; planetIndex < 8; planetIndex += 1)
                {
                    if (GlobalFunction.ActiveSet.Rasi[listA[planetIndex]] == 3 || GlobalFunction.ActiveSet.Rasi[listA[planetIndex]] == 6 || GlobalFunction.ActiveSet.Rasi[listA[planetIndex]] == 9 || GlobalFunction.ActiveSet.Rasi[listA[planetIndex]] == 12)
                    {
                        allMatch = true;
                    }
                    else
                    {
                        allMatch = false;
                        break;
                    }
                }
                if (allMatch)
                {
                    AddYoga(0, 3020, listA, 9);
                }
                presetLists[11].CopyTo(listA, 0);
                // All nine planets in trikonas.
                if (AllInHouses(listA, 9, trikonaHouses, 3))
                {
                    AddYoga(0, 3021, listA, 9);
                }
                presetLists[11].CopyTo(listA, 0);
                // All nine planets in house 4 or house 10.
                matchList[0] = 4;
                matchList[1] = 10;
                if (AllInHouses(listA, 9, matchList, 2))
                {
                    AddYoga(0, 3022, listA, 9);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the language, runs the three rule blocks in the order their shared state needs, and
        /// sends the comma-joined codes to GetYogaNameFromDb. The names read back from yogaNames
        /// are returned. The list starts with the code at YogaSerialNo, followed by the codes from
        /// index 1 on. This method has no catch, so an empty yogaCodes list makes the first index
        /// throw to the caller.
        /// </summary>
        public void CallYogaCalc(out string[] pYogaNameStr, byte currentLangCode, short YogaSerialNo)
        {
            GlobalFunction.SetLanguageChanges(currentLangCode);
            FindBasicYogas();
            FindHouseYogas();
            FindLaterHouseYogas();
            yogaCodeText = yogaCodes[YogaSerialNo].ToString();
            for (int index = 1; index < yogaCodes.Count; index++)
            {
                yogaCodeText = yogaCodeText + "," + yogaCodes[index].ToString();
            }
            // yogaNames is passed by ref and read right after, so the names come from that call.
            GlobalFunction.m_DBClass.GetYogaNameFromDb(yogaCodeText, ref yogaNames);
            pYogaNameStr = new string[yogaNames.Count];
            yogaNames.CopyTo(pYogaNameStr);
        }

        /// <summary>
        /// Sets the language and stores the code at YogaSerialNo in the static currentYogaCode. It
        /// passes that code, the screen number and the serial to GetcategoryDetails. The return
        /// value goes into GlobalFunction.gPredictionText and the out value into tProbability.
        /// yogaCodes is read as the latest CallYogaCalc on this instance left it.
        /// </summary>
        public void CallYogaPrediction(short YogaSerialNo, byte ScrNo, out string tProbability, byte currentLangCode)
        {
            GlobalFunction.SetLanguageChanges(currentLangCode);
            string probability = "";
            currentYogaCode = (short)yogaCodes[YogaSerialNo];
            GlobalFunction.gPredictionText = GlobalFunction.m_DBClass.GetcategoryDetails(ScrNo, (ushort)currentYogaCode, YogaSerialNo, out probability);
            tProbability = probability;
        }
    }
}
