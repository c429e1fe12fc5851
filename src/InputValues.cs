namespace DallaRa
{
    /// <summary>
    /// What the host asks a muhurta search for (MuhurtaProcess.Input). InitializeMuhurtaInputVariables
    /// fills it from its comma-separated input; MakeMuhurtaArray, ReadDailyRecords and DesiredDateDetail read it.
    /// A struct, so that the code can assign into lat/longi/zone/FromDt/ToDt member by member.
    /// </summary>
    public struct InputValues
    {
        /// <summary>Event category and sub-category: the CategoryIndex/SubIndex of the MuhurthaAccess rules.</summary>
        public byte MuCategory, MuSubCategory;
        /// <summary>Place of the event (latitude, longitude, time zone in degrees, e.g. 82:30:00E).</summary>
        public LatLongType lat, longi, zone;
        /// <summary>Time correction (hours), as SetClass.TCor.</summary>
        public double TCor;
        /// <summary>First and last day of the search.</summary>
        public DtType FromDt, ToDt;
        /// <summary>Daily time window: "SR"/"SS" (sunrise/sunset) with an optional hour offset, e.g. "SR+2", "SS-1".</summary>
        public string FromTime, ToTime;
        /// <summary>Birth Moon sign (0 = Aries) and birth nakshatra (0 = Ashwini) of one or two persons; negative = not given.</summary>
        public sbyte BirthRasi1, BirthRasi2, BirthNak1, BirthNak2;
        /// <summary>Sex of the two persons, as the host codes it.</summary>
        public byte Sex1, Sex2;
    }
}
