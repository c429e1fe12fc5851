/*
 * Computes planet degrees for the active set's birth date and time and for a separately stored
 * current moment, both through one Astronomy instance. Callers fill cDOB and cTOB, for example
 * with SetCurrentDateTime, before asking for current degrees.
 */
using System;

namespace DallaRa
{
	/// <summary>
	/// Computes planetary positions for the birth moment and the current moment.
	/// </summary>
	public class Transit
	{
    public DtType cDOB;
    public TmType cTOB;
		private Astronomy astronomy = new Astronomy();
    //---------------------------------------
		public Transit()
		{
		}

		public void TransitGetBirthDegree(out double[] pPlnDeg)
		{
			try
			{
        double D = astronomy.Days(GlobalFunction.ActiveSet.DOB, GlobalFunction.ActiveSet.TOB);

        double t;
        // A positive index picks the selected ayanamsa, and zero or less uses Lahiri plus
        // nutation; the current-moment path always calls SelectedAyanamsa.
        if (GlobalFunction.OptAyanamsaIndex > 0) 
          t = astronomy.SelectedAyanamsa(D, GlobalFunction.OptAyanamsaIndex);
        else
          t = astronomy.LahiriAyanamsa(D) + astronomy.Nutation(D);

        astronomy.CalcTransitPositions(GlobalFunction.ActiveSet.TOB, D, t);
			}
			catch(Exception){}
      // This is assigned outside the try, so the out parameter is set even when the calculation
      // threw.
      pPlnDeg = astronomy.planetValues;
		}
		public void TransitGetCurrentDegree(out double[] pPlnDeg, out short pDayOfWeek)
		{
      pDayOfWeek = 0;
			try
			{
        double D = astronomy.Days(cDOB, cTOB);

        double t = astronomy.SelectedAyanamsa(D, GlobalFunction.OptAyanamsaIndex);

        astronomy.CalcTransitPositions(cTOB, D, t );
        // Day of week is the day count shifted by the zone, less one day, taken modulo 7 and
        // truncated to a short.
        pDayOfWeek = (Int16)(Astronomy.Modulo(D + GlobalFunction.ActiveSet.dZone / 360.0 - 1.0,7.0));
			}
			catch(Exception){}
      pPlnDeg = astronomy.planetValues;
		}
    //---------------------------------------
		public void SetCurrentDateTime()
		{
			System.DateTime dtm = System.DateTime.Now;
			this.cTOB.Hour = dtm.Hour; this.cTOB.Minute = dtm.Minute; this.cTOB.Second = dtm.Second;
			this.cDOB.Year = dtm.Year; this.cDOB.Month = dtm.Month;	this.cDOB.Day = dtm.Day;
		}
	}
}
