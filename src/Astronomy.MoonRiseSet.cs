/*
 * Computes moonrise and moonset times for a date and place. It samples the Moon's right ascension,
 * declination and distance from a trigonometric series at three half-day steps. It then
 * interpolates those samples over 24 hourly slices and, where the altitude function changes sign
 * within a slice, fits a quadratic to locate the crossing. MoonRiseSet returns both times as
 * formatted strings by ref. MoonSet repeats the same steps for the place in
 * GlobalFunction.ActiveSet and returns only the setting time as a TmType, and MoonRise wraps
 * MoonRiseSet and parses its rise string. Both full computations use the same fixed -5.5 hour zone
 * constant.
 */
using System;
using DallaRa;

namespace DallaRa
{
	public partial class Astronomy
	{
		
		//--- Compute the Ascending node & descendent node for the Moon

		internal void MoonRiseSet ( LatLongType latitude, LatLongType longitude, DtType date, ref string riseTime, ref string setTime )
		{
			
			// Fills riseTime and setTime for the given place and date. `rising` carries the
			// direction of the current crossing into the formatting branch and is reset after a
			// rise is written.
			bool rising = false;
			double centuryFactor = 0d;
			double prevDiff = 0d;
			// Rows 1 to 3 hold the three samples, and columns 1 to 3 hold right ascension,
			// declination and distance; row 0 and column 0 are never written.
			var moonPos = new double[4,4];
			
			try
			{
				
				// These placeholders stay in place when no crossing of that kind is found in the
				// 24 slices, or when the computation throws before reaching one.
				riseTime = "----";
				setTime = "----";
				
				var twoPi = 2d * Math.PI;
				var degToRad = Math.PI / 180d;
				// One clock hour of hour-angle advance in radians: 15 degrees scaled by 1.0027379,
				// the ratio by which sidereal time outruns clock time.
				var hourAngleStep = 15d * degToRad * 1.0027379d;
				
				double lat = latitude.Min;
				// Min is added as hundredths of a degree: Deg 12 with Min 30 gives 12.3.
				lat = latitude.Deg + lat / 100d;
				
				double lon = longitude.Min;
				lon = longitude.Deg + lon / 100d;
				
				const double timeZone = -5.5d; // To convert from local time to GMT.
				// Longitude becomes a fraction of a turn and the zone becomes a fraction of a day,
				// so both can be scaled by 86400 seconds in the sidereal-time sum below.
				lon = lon / 360d;
				var zoneFraction = timeZone / 24d;

				
				// --- Find the delta t & d0 values for three consequitive days ---
				
				double year = date.Year;
				double month = date.Month;
				double day = date.Day;
				
				// Before year 1582 the century correction is multiplied by zero, and the extra 2
				// days added further down are dropped.
				double gregorian = 1d;
				if ( ( year < 1582d ) )
				{
					gregorian = 0d;
				}
				
				var dayWhole = Math.Floor( day );
				// The 0.5 shift moves the day start to noon; a negative fraction is folded back
				// below by borrowing one whole day.
				var dayFraction = day - dayWhole - 0.5d;
				
				var julianDay = -(Math.Floor( 7d * ( Math.Floor( ( month + 9d ) / 12d ) + year ) / 4d ));
				if ( ( gregorian != 0.0d ) )
				{
					double sign;
					if ( ( month - 9d < 0.0d ) )
					{
						sign = -1d;
					}
					else if ( ( month - 9d == 0.0d ) )
					{
						sign = 0d;
					}
					else
					{
						sign = 1d;
					}

					
					var monthOffset = Math.Abs( month - 9d );
					// sign and monthOffset subtract one from the year for January and February
					// only, since floor((9 - month) / 7) is 1 just for months 1 and 2; months 3 to
					// 12 keep the year.
					centuryFactor = Math.Floor( year + sign * Math.Floor( monthOffset / 7d ) );
					
					// For 1999 this gives -floor((19 + 1) * 3 / 4) = -15.
					centuryFactor = -(Math.Floor( (Math.Floor( centuryFactor / 100d ) + 1d) * 3d / 4d ));
				}
				julianDay = julianDay + Math.Floor( 275d * month / 9d ) + dayWhole + gregorian * centuryFactor;

				julianDay = julianDay + 1721027d + 2d * gregorian + 367d * year;
				
				if ( ( dayFraction < 0.0d ) )
				{
					dayFraction++;
					julianDay--;
				}
				
				// Worked example for 1 January 2000: julianDay starts at -3500, adding 30 + 1 and
				// the century term -15 gives -3484, and the constants bring it to 2451545. The
				// -0.5 fraction then becomes 0.5 with julianDay 2451544, so daysSinceJ2000 is
				// -0.5, midnight before the noon epoch.
				var daysSinceJ2000 = julianDay - 2451545d + dayFraction;
				var centuries = daysSinceJ2000 / 36525d;
				
				// Sidereal time in seconds, plus the zone and longitude offsets (86636.6 is 86400
				// times the same sidereal rate). Dividing by 86400 and keeping the fraction leaves
				// a fraction of a turn.
				double siderealTime = 24110.5d + 8640184.813d * centuries;
				siderealTime = siderealTime + 86636.6d * zoneFraction + 86400d * lon;
				siderealTime = siderealTime / 86400d;
				
				siderealTime -= Math.Floor( siderealTime );
				
				// Hour-angle reference at the start of the 24-hour search, in radians; slice h
				// starts at this value plus h hour steps.
				var startHourAngle = siderealTime * 360d * degToRad;
				
				// ---------------------------------
				

				daysSinceJ2000 = daysSinceJ2000 + zoneFraction;
				
				// The day count has just been shifted by the zone fraction. Samples are taken at
				// it, half a day later and one day later, which is the one-day span the hourly
				// interpolation covers.
				for ( var row = 1; row <= 3; row++ )
				{
					// These arguments are in revolutions: linear in days, reduced to their
					// fractional part, then turned into radians, so large day counts keep the sine
					// arguments small.
					var meanLongitude = 0.606434d + 0.03660110129d * daysSinceJ2000;
					var moonAnomaly = 0.374897d + 0.03629164709d * daysSinceJ2000;
					var argLatitude = 0.259091d + 0.0367481952d * daysSinceJ2000;
					var elongation = 0.827362d + 0.03386319198d * daysSinceJ2000;
					var node = 0.347343d - 0.00014709391d * daysSinceJ2000;
					var sunAnomaly = 0.993126d + 0.0027377785d * daysSinceJ2000;
					
					meanLongitude -= Math.Floor( meanLongitude );
					moonAnomaly -= Math.Floor( moonAnomaly );
					argLatitude -= Math.Floor( argLatitude );
					elongation -= Math.Floor( elongation );
					node -= Math.Floor( node );
					sunAnomaly -= Math.Floor( sunAnomaly );
					
					meanLongitude *= twoPi;
					moonAnomaly *= twoPi;
					argLatitude *= twoPi;
					elongation *= twoPi;
					node *= twoPi;
					sunAnomaly *= twoPi;
					
					// vTerm, uTerm and wTerm are fixed trigonometric series in those arguments,
					// and they feed only the arcsine steps below.
					var vTerm = 0.39558d * Math.Sin( argLatitude + node );
					vTerm += 0.082d * Math.Sin( argLatitude );
					vTerm += 0.03257d * Math.Sin( moonAnomaly - argLatitude - node );
					vTerm += 0.01092d * Math.Sin( moonAnomaly + argLatitude + node );
					vTerm += 0.00666d * Math.Sin( moonAnomaly - argLatitude );
					vTerm -= 0.00644d * Math.Sin( moonAnomaly + argLatitude - 2d * elongation + node );
					vTerm -= 0.00331d * Math.Sin( argLatitude - 2d * elongation + node );
					vTerm -= 0.00304d * Math.Sin( argLatitude - 2d * elongation );
					vTerm -= 0.0024d * Math.Sin( moonAnomaly - argLatitude - 2d * elongation - node );
					vTerm += 0.00226d * Math.Sin( moonAnomaly + argLatitude );
					vTerm -= 0.00108d * Math.Sin( moonAnomaly + argLatitude - 2d * elongation );
					vTerm -= 0.00079d * Math.Sin( argLatitude - node );
					vTerm += 0.00078d * Math.Sin( argLatitude + 2d * elongation + node );
					
					double uTerm = 1d - 0.10828d * Math.Cos( moonAnomaly );
					uTerm -= 0.0188d * Math.Cos( moonAnomaly - 2d * elongation );
					uTerm -= 0.01479d * Math.Cos( 2d * elongation );
					uTerm += 0.00181d * Math.Cos( 2d * moonAnomaly - 2d * elongation );
					uTerm -= 0.00147d * Math.Cos( 2d * moonAnomaly );
					uTerm -= 0.00105d * Math.Cos( 2d * elongation - sunAnomaly );
					uTerm -= 0.00075d * Math.Cos( moonAnomaly - 2d * elongation + sunAnomaly );
					
					var wTerm = 0.10478d * Math.Sin( moonAnomaly );
					wTerm -= 0.04105d * Math.Sin( 2d * argLatitude + 2d * node );
					wTerm -= 0.0213d * Math.Sin( moonAnomaly - 2d * elongation );
					wTerm -= 0.01779d * Math.Sin( 2d * argLatitude + node );
					wTerm += 0.01774d * Math.Sin( node );
					wTerm += 0.00987d * Math.Sin( 2d * elongation );
					wTerm -= 0.00338d * Math.Sin( moonAnomaly - 2d * argLatitude - 2d * node );
					wTerm -= 0.00309d * Math.Sin( sunAnomaly );
					wTerm -= 0.0019d * Math.Sin( 2d * argLatitude );
					wTerm -= 0.00144d * Math.Sin( moonAnomaly + node );
					wTerm -= 0.00144d * Math.Sin( moonAnomaly - 2d * argLatitude - node );
					wTerm -= 0.00113d * Math.Sin( moonAnomaly + 2d * argLatitude + 2d * node );
					wTerm -= 0.00094d * Math.Sin( moonAnomaly - 2d * elongation + sunAnomaly );
					wTerm -= 0.00092d * Math.Sin( 2d * moonAnomaly - 2d * elongation );
					
					// atan(x / sqrt(1 - x*x)) equals asin(x) for |x| < 1. So right ascension is
					// the mean longitude plus asin(w / sqrt(u - v*v)), and declination is asin(v /
					// sqrt(u)), both in radians.
					var ratio = wTerm / Math.Sqrt( uTerm - vTerm * vTerm );
					
					var rightAscension = meanLongitude + Math.Atan( ratio / Math.Sqrt( 1d - ratio * ratio ) );
					
					ratio = vTerm / Math.Sqrt( uTerm );
					
					var declination = Math.Atan( ratio / Math.Sqrt( 1d - ratio * ratio ) );
					// Only the middle sample's distance is read later, to set the horizon angle.
					var distance = 60.40974d * Math.Sqrt( uTerm );
					
					moonPos[row, 1] = rightAscension;
					moonPos[row, 2] = declination;
					moonPos[row, 3] = distance;
					
					// Half-day step, so rows 1, 2 and 3 sit at offsets 0, 0.5 and 1 day.
					daysSinceJ2000 = daysSinceJ2000 + 0.5d;
					
				}
				
				// Right ascension wraps at 2π. Adding 2π where a later sample is not larger keeps
				// the three values rising: 6.2 then 0.1 becomes 6.2 then 6.383, so the
				// interpolation does not swing back across the circle.
				if ( moonPos[2, 1] > moonPos[1, 1] )
				{
				}
				else
				{
					moonPos[2, 1] = moonPos[2, 1] + twoPi;
				}
				
				if ( moonPos[3, 1] > moonPos[2, 1] )
				{
				}
				else
				{
					moonPos[3, 1] = moonPos[3, 1] + twoPi;
				}
				
				// Zenith angle for the event in radians: 90.567 degrees less a term that shrinks
				// as the middle-sample distance grows. The altitude test compares against its
				// cosine.
				var horizonAngle = degToRad * ( 90.567d - 41.685d / moonPos[2, 3] );
				
				var sinLat = Math.Sin( lat * degToRad );
				var cosLat = Math.Cos( lat * degToRad );
				
				var cosZenith = Math.Cos( horizonAngle );
				
				// prevRa and prevDec hold the position at the start of the current slice and are
				// moved forward at the end of every slice.
				var prevRa = moonPos[1, 1];
				var prevDec = moonPos[1, 2];
				
				var nodeTime = new TmType();
				
				
				// --- Test each of 24 hours from pm to pm ---
				
				for ( var hour = 0; hour <= 23; hour++ )
				{
					
					// Slice end as a fraction of the one-day span: hour 0 ends at 1/24 and hour 23
					// ends at 1.
					var fraction = ( hour + 1 ) / 24d;
					
					double first, second, third;

					first = moonPos[1, 1];
					second = moonPos[2, 1];
					third = moonPos[3, 1];
					
					var diff1 = second - first;
					var diff2 = third - second - diff1;
					
					// Quadratic through the three samples: fraction 0 gives the first, 0.5 gives
					// first + diff1 (the second), and 1 gives first + 2·diff1 + diff2 (the third).
					var ra = first + fraction * ( 2d * diff1 + diff2 * ( 2d * fraction - 1d ) );
					
					first = moonPos[1, 2];
					second = moonPos[2, 2];
					third = moonPos[3, 2];
					
					diff1 = second - first;
					diff2 = third - second - diff1;
					
					var dec = first + fraction * ( 2d * diff1 + diff2 * ( 2d * fraction - 1d ) );
					
					var startAngle = startHourAngle + hour * hourAngleStep;
					var endAngle = startAngle + hourAngleStep;
					
					// Same unwrap as for the samples, so the hour angle does not jump by a full
					// turn between adjacent slices.
					if ( ra < prevRa )
					{
						ra += twoPi;
					}
					
					
					// Hour angles at slice start and end are sidereal angle minus right ascension;
					// midHour and midDec average the two ends for the slice midpoint.
					var startHour = startAngle - prevRa;
					var endHour = endAngle - ra;
					var midHour = (endHour + startHour) / 2d;
					var midDec = (dec + prevDec) / 2d;
					
					
					// Only the first slice computes its start value directly; later slices reuse
					// the previous slice's end value carried in prevDiff.
					if ( hour <= 0 )
					{
						prevDiff = sinLat * Math.Sin( prevDec ) + cosLat * Math.Cos( prevDec ) * Math.Cos( startHour ) - cosZenith;
					}
					// sin(lat)sin(dec) + cos(lat)cos(dec)cos(H) is the sine of the altitude, so
					// the difference is positive above the horizon angle and negative below it.
					var endDiff = sinLat * Math.Sin( dec ) + cosLat * Math.Cos( dec ) * Math.Cos( endHour ) - cosZenith;
					
					
					// --- Test planet for alt change in current time slice ---
					
					if ( prevDiff < 0.0d && endDiff < 0.0d || prevDiff == 0.0d && endDiff == 0.0d || prevDiff > 0.0d && endDiff > 0.0d )
					{
					}
					else
					{
						
						// Only a slice whose end values differ in sign, or where exactly one is
						// zero, gets here. The values at t = 0, 0.5 and 1 define a·t² + b·t +
						// prevDiff; with quadA and quadB as computed, t = 0.5 yields midDiff and t
						// = 1 yields endDiff.
						var midDiff = sinLat * Math.Sin( midDec ) + cosLat * Math.Cos( midDec ) * Math.Cos( midHour ) - cosZenith;
						var quadA = 2d * endDiff - 4d * midDiff + 2d * prevDiff;
						var quadB = 4d * midDiff - 3d * prevDiff - endDiff;
						var discriminant = quadB * quadB - 4d * quadA * prevDiff;
						// A negative discriminant means the fitted curve has no real root, and the
						// slice is passed over.
						if ( !( discriminant < 0.0d ) )
						{
							
							// --- Planet has an Ascending / Descending node ---
							
							discriminant = Math.Sqrt( discriminant );
							// Only a change from below to above counts as rising; any other sign
							// change reaching here is written as a setting.
							if ( prevDiff < 0d && endDiff > 0d )
							{
								rising = true;
							}
							// The plus root is kept when it lies in [0, 1], the slice itself;
							// otherwise the minus root is used without a further range check.
							var crossing = ( -quadB + discriminant ) / ( 2d * quadA );
							if ( crossing > 1d || crossing < 0d )
							{
								crossing = ( -quadB - discriminant ) / ( 2d * quadA );
							}
							// Adds 1/120 hour (30 seconds) before splitting, so flooring the
							// minutes gives the nearest minute. For example, 5.995 hours (5:59:42)
							// becomes 6.00333, which splits into 6 h 0 min 12 s.
							var eventTime = hour + crossing + 0.008333333333333333d;
							
							var hours = Math.Floor( eventTime );
							var minutes = Math.Floor( ( eventTime - hours ) * 60d );
				
							var seconds = Math.Floor( ( ( eventTime - hours ) * 60d - minutes ) * 60d );
							
							// A later crossing of the same kind in the window overwrites the
							// string written by an earlier one.
							if ( rising )
							{
								nodeTime.Hour = ( int ) hours;
								nodeTime.Minute = ( int ) minutes;

								nodeTime.Second = ( int ) seconds;
								// The global flag picks between the two TmType formatters; either
								// one replaces the "----" placeholder.
								if ( GlobalFunction.OptCalculationMode )
								{
									riseTime = nodeTime.TimeToStrFull();
								}
								else
								{
									riseTime = nodeTime.TimeToStr();
								}
								rising = false;
							}
							else
							{
								nodeTime.Hour = ( int ) hours;
								nodeTime.Minute = ( int ) minutes;

								nodeTime.Second = ( int ) seconds;
								if ( GlobalFunction.OptCalculationMode )
								{
									setTime = nodeTime.TimeToStrFull();
								}
								else
								{
									setTime = nodeTime.TimeToStr();
								}
							}
							
						}
						
					}
					
					// Carries this slice's end position and altitude value forward as the next
					// slice's start.
					prevRa = ra;
					prevDec = dec;
					prevDiff = endDiff;
					
				}
				
			}
			
			catch { }

		}
		
		
		// -----------------------------------------------------
		
		
		public TmType MoonSet (DtType MyDate)
		{
			// Repeats MoonRiseSet's search with the place from GlobalFunction.ActiveSet and
			// returns only the setting time; rising crossings are detected but discarded. result
			// stays as constructed when no setting crossing is found or when the computation
			// throws, since the empty catch falls through to the return.
			bool rising = false;
			double centuryFactor = 0d;
			double prevDiff = 0d;
			var moonPos = new double[4,4];
			
			var result = new TmType();
			
			try
			{
				
				var twoPi = 2d * Math.PI;
				var degToRad = Math.PI / 180d;
				var hourAngleStep = 15d * degToRad * 1.0027379d;
				
				// Same Deg + Min/100 reading as in MoonRiseSet, taken from the active setting
				// instead of from parameters.
				double lat = GlobalFunction.ActiveSet.Latitude.Min;
				lat = GlobalFunction.ActiveSet.Latitude.Deg + lat / 100d;
				
				double lon = GlobalFunction.ActiveSet.Longitude.Min;
				lon = GlobalFunction.ActiveSet.Longitude.Deg + lon / 100d;
				
				// Same fixed zone as in MoonRiseSet; changing it in one method and not the other
				// makes MoonSet and MoonRise disagree.
				const double timeZone = -5.5d; // To convert from local time to GMT.
				lon = lon / 360d;
				var zoneFraction = timeZone / 24d;
				
				
				// --- Find the delta t & d0 values for three consecutive days ---
				
				double year = MyDate.Year;
				double month = MyDate.Month;
				
				double day = MyDate.Day;
				
				
				
				double gregorian = 1d;
				if ( ( year < 1582d ) )
				{
					gregorian = 0d;
				}
				
				var dayWhole = Math.Floor( day );
				var dayFraction = day - dayWhole - 0.5d;
				

				var julianDay = -(Math.Floor( 7d * ( Math.Floor( ( month + 9d ) / 12d ) + year ) / 4d ));
				if ( ( gregorian != 0.0d ) )
				{

					double sign;
					if ( ( month - 9.0d < 0.0d ) )
					{
						sign = -1d;
					}
					else if ( ( month - 9.0d == 0.0d ) )
					{
						sign = 0d;
					}
					else
					{
						sign = 1d;
					}

					
					var monthOffset = Math.Abs( month - 9.0d );
					centuryFactor = Math.Floor( year + sign * Math.Floor( monthOffset / 7.0d ) );
					
					centuryFactor = -(Math.Floor( ( Math.Floor( centuryFactor / 100d ) + 1d ) * 3d / 4d ));
					

				}
				julianDay = julianDay + Math.Floor( 275d * month / 9.0d ) + dayWhole + gregorian * centuryFactor;

				julianDay = julianDay + 1721027d + 2d * gregorian + 367d * year;
				
				if ( ( dayFraction < 0.0d ) )
				{
					dayFraction++;
					julianDay--;
				}
				
				var daysSinceJ2000 = julianDay - 2451545d + dayFraction;
				var centuries = daysSinceJ2000 / 36525d;
				
				double siderealTime = 24110.5d + 8640184.813d * centuries;
				siderealTime = siderealTime + 86636.6d * zoneFraction + 86400d * lon;
				siderealTime = siderealTime / 86400d;
				
				siderealTime = siderealTime - Math.Floor( siderealTime );
				
				var startHourAngle = siderealTime * 360d * degToRad;
				
				// The zone shift is applied after the sidereal step, as in MoonRiseSet, so both
				// methods sample the same three instants.
				daysSinceJ2000 = daysSinceJ2000 + zoneFraction;
				
				// --------------------------------
				
				
				for ( var row = 1; row <= 3; row++ )
				{

					var meanLongitude = 0.606434d + 0.03660110129d * daysSinceJ2000;
					
					var moonAnomaly = 0.374897d + 0.03629164709d * daysSinceJ2000;
					
					var argLatitude = 0.259091d + 0.0367481952d * daysSinceJ2000;
					
					var elongation = 0.827362d + 0.03386319198d * daysSinceJ2000;
					
					var node = 0.347343d - 0.00014709391d * daysSinceJ2000;
					
					var sunAnomaly = 0.993126d + 0.0027377785d * daysSinceJ2000;
					
					meanLongitude -= Math.Floor( meanLongitude );
					moonAnomaly -= Math.Floor( moonAnomaly );
					argLatitude -= Math.Floor( argLatitude );
					elongation -= Math.Floor( elongation );
					node -= Math.Floor( node );
					sunAnomaly -= Math.Floor( sunAnomaly );
					
					meanLongitude *= twoPi;
					moonAnomaly *= twoPi;
					argLatitude *= twoPi;
					elongation *= twoPi;
					node *= twoPi;
					sunAnomaly *= twoPi;
					
					
					var vTerm = 0.39558d * Math.Sin( argLatitude + node );
					vTerm = vTerm + 0.082d * Math.Sin( argLatitude );
					vTerm = vTerm + 0.03257d * Math.Sin( moonAnomaly - argLatitude - node );
					vTerm = vTerm + 0.01092d * Math.Sin( moonAnomaly + argLatitude + node );
					vTerm = vTerm + 0.00666d * Math.Sin( moonAnomaly - argLatitude );
					
					vTerm = vTerm - 0.00644d * Math.Sin( moonAnomaly + argLatitude - 2d * elongation + node );
					vTerm = vTerm - 0.00331d * Math.Sin( argLatitude - 2d * elongation + node );
					
					
					vTerm = vTerm - 0.00304d * Math.Sin( argLatitude - 2d * elongation );
					
					vTerm = vTerm - 0.0024d * Math.Sin( moonAnomaly - argLatitude - 2d * elongation - node );
					vTerm = vTerm + 0.00226d * Math.Sin( moonAnomaly + argLatitude );
					vTerm = vTerm - 0.00108d * Math.Sin( moonAnomaly + argLatitude - 2d * elongation );
					
					
					vTerm = vTerm - 0.00079d * Math.Sin( argLatitude - node );
					vTerm = vTerm + 0.00078d * Math.Sin( argLatitude + 2d * elongation + node );
					

					var uTerm = 1d - 0.10828d * Math.Cos( moonAnomaly );
					uTerm = uTerm - 0.0188d * Math.Cos( moonAnomaly - 2d * elongation );
					

					uTerm = uTerm - 0.01479d * Math.Cos( 2d * elongation );
					uTerm = uTerm + 0.00181d * Math.Cos( 2d * moonAnomaly - 2d * elongation );
					uTerm = uTerm - 0.00147d * Math.Cos( 2d * moonAnomaly );
					
					uTerm = uTerm - 0.00105d * Math.Cos( 2d * elongation - sunAnomaly );
					
					
					uTerm -= 0.00075d * Math.Cos( moonAnomaly - 2d * elongation + sunAnomaly );
					
					var wTerm = 0.10478d * Math.Sin( moonAnomaly );
					
					wTerm = wTerm - 0.04105d * Math.Sin( 2d * argLatitude + 2d * node );
					wTerm = wTerm - 0.0213d * Math.Sin( moonAnomaly - 2d * elongation );
					wTerm = wTerm - 0.01779d * Math.Sin( 2d * argLatitude + node );
					wTerm = wTerm + 0.01774d * Math.Sin( node );
					wTerm = wTerm + 0.00987d * Math.Sin( 2d * elongation );
					

					wTerm = wTerm - 0.00338d * Math.Sin( moonAnomaly - 2d * argLatitude - 2d * node );
					

					wTerm = wTerm - 0.00309d * Math.Sin( sunAnomaly );
					wTerm = wTerm - 0.0019d * Math.Sin( 2d * argLatitude );
					wTerm = wTerm - 0.00144d * Math.Sin( moonAnomaly + node );
					wTerm = wTerm - 0.00144d * Math.Sin( moonAnomaly - 2d * argLatitude - node );
					

					wTerm = wTerm - 0.00113d * Math.Sin( moonAnomaly + 2d * argLatitude + 2d * node );
					

					wTerm = wTerm - 0.00094d * Math.Sin( moonAnomaly - 2d * elongation + sunAnomaly );
					wTerm = wTerm - 0.00092d * Math.Sin( 2d * moonAnomaly - 2d * elongation );
					
					var ratio = wTerm / Math.Sqrt( uTerm - vTerm * vTerm );
					
					
					
					var rightAscension = meanLongitude + Math.Atan( ratio / Math.Sqrt( 1d - ratio * ratio ) );
					
					ratio = vTerm / Math.Sqrt( uTerm );
					
					var declination = Math.Atan( ratio / Math.Sqrt( 1d - ratio * ratio ) );
					var distance = 60.40974d * Math.Sqrt( uTerm );
					
					moonPos[row, 1] = rightAscension;
					moonPos[row, 2] = declination;
					moonPos[row, 3] = distance;
					
					daysSinceJ2000 = daysSinceJ2000 + 0.5d;
					
				}
				
				// Unwrapping right ascension before interpolation, as in MoonRiseSet, keeps the
				// hourly values from crossing back through zero.
				if ( moonPos[2, 1] > moonPos[1, 1] )
				{
				}
				else
				{
					moonPos[2, 1] = moonPos[2, 1] + twoPi;
				}
				
				if ( moonPos[3, 1] > moonPos[2, 1] )
				{
				}
				else
				{
					moonPos[3, 1] = moonPos[3, 1] + twoPi;
				}
				
				var horizonAngle = degToRad * ( 90.567d - 41.685d / moonPos[2, 3] );
				
				var sinLat = Math.Sin( lat * degToRad );
				var cosLat = Math.Cos( lat * degToRad );
				
				var cosZenith = Math.Cos( horizonAngle );
				
				var prevRa = moonPos[1, 1];
				var prevDec = moonPos[1, 2];
				
				
				// --- Test each of 24 hours from pm to pm ---
				
				for ( var hour = 0; hour <= 23; hour++ )
				{
					
					var fraction = ( hour + 1 ) / 24d;
					
					var first = moonPos[1, 1];
					var second = moonPos[2, 1];
					var third = moonPos[3, 1];
					
					var diff1 = second - first;
					var diff2 = third - second - diff1;
					

					var ra = first + fraction * ( 2.0d * diff1 + diff2 * ( 2.0d * fraction - 1.0d ) );
					
					first = moonPos[1, 2];
					second = moonPos[2, 2];
					third = moonPos[3, 2];
					
					diff1 = second - first;
					diff2 = third - second - diff1;
					var dec = first + fraction * ( 2.0d * diff1 + diff2 * ( 2.0d * fraction - 1d ) );
					var startAngle = startHourAngle + hour * hourAngleStep;
					var endAngle = startAngle + hourAngleStep;
					
					if ( ra < prevRa )
					{
						ra += twoPi;
					}
					
					
					var startHour = startAngle - prevRa;
					var endHour = endAngle - ra;
					var midHour = ( endHour + startHour ) / 2.0d;
					var midDec = ( dec + prevDec ) / 2.0d;
					
					if ( hour <= 0 )
					{
						prevDiff = sinLat * Math.Sin( prevDec ) + cosLat * Math.Cos( prevDec ) * Math.Cos( startHour ) - cosZenith;
					}
					var endDiff = sinLat * Math.Sin( dec ) + cosLat * Math.Cos( dec ) * Math.Cos( endHour ) - cosZenith;
					
					
					
					// --- Test planet for alt change in current time slice ---
					
					if ( prevDiff < 0.0d && endDiff < 0.0d || prevDiff == 0.0d && endDiff == 0.0d || prevDiff > 0.0d && endDiff > 0.0d )
					{
					}
					else
					{
						
						var midDiff = sinLat * Math.Sin( midDec ) + cosLat * Math.Cos( midDec ) * Math.Cos( midHour ) - cosZenith;
						
						var quadA = 2.0d * endDiff - 4.0d * midDiff + 2.0d * prevDiff;
						var quadB = 4.0d * midDiff - 3.0d * prevDiff - endDiff;
						
						var discriminant = quadB * quadB - 4.0d * quadA * prevDiff;
						if ( !( discriminant < 0.0d ) )
						{
							
							// --- Planet has an Ascending / Descending node ---
							
							discriminant = Math.Sqrt( discriminant );
							// Here rising only selects the branch below; it is reset at once, so
							// the next crossing is judged afresh.
							if ( prevDiff < 0.0d && endDiff > 0.0d )
							{
								rising = true;
							}
							var crossing = ( -quadB + discriminant ) / ( 2.0d * quadA );
							if ( crossing > 1d || crossing < 0.0d )
							{
								crossing = ( -quadB - discriminant ) / ( 2.0d * quadA );
							}
							var eventTime = hour + crossing + 0.008333333333333333d;
							
							var hours = Math.Floor( eventTime );
							var minutes = Math.Floor( ( eventTime - hours ) * 60d );
				
							var seconds = Math.Floor( ( ( eventTime - hours ) * 60d - minutes ) * 60d );
							
							// Only setting crossings are stored, and a later one replaces an
							// earlier one; hours, minutes and seconds are truncated to int.
							if ( rising )
							{
								rising = false;
							}
							else
							{
								result.Hour = ( int ) hours;
								result.Minute = ( int ) minutes;
								
								result.Second = ( int ) seconds;
							}
							
						}
						
					}
					
					prevRa = ra;
					prevDec = dec;
					prevDiff = endDiff;
					
				}
				
			}

			catch { }

			// This is the unchanged new TmType when no setting crossing was stored.
			return result;

		}
		
		// -----------------------------------------------------
		
		
		/// <summary>
		/// Moon's rising time on the date at the ActiveSet place: the rising counterpart of MoonSet,
		/// taken from MoonRiseSet. 00:00:00 when the moon does not rise that day.
		/// </summary>
		public TmType MoonRise (DtType MyDate)
		{
			var result = new TmType();
			string riseTime = string.Empty;
			string setTime = string.Empty;
			// Passes the ActiveSet latitude and longitude, so it searches the same place and
			// instants as MoonSet.
			MoonRiseSet( GlobalFunction.ActiveSet.Latitude, GlobalFunction.ActiveSet.Longitude, MyDate, ref riseTime, ref setTime );
			// The "----" placeholder has no colon, so it is never parsed and result stays as
			// constructed.
			if ( riseTime.Contains( ":" ) )
			{
				result.StrToTmType( riseTime );
			}
			return result;
		}
	}
}
