// Stands in for the OpenMI 1.x SDK (org.OpenMI.DevelopmentSupport), which no registry serves.
using System;

namespace org.OpenMI.DevelopmentSupport
{
    /// <summary>
    /// Converts between calendar dates and Modified Julian Days (days since 1858-11-17 00:00:00).
    /// </summary>
    public class CalendarConverter
    {
        private static readonly DateTime _modifiedJulianDayZero = new DateTime(1858, 11, 17);

        public static double Gregorian2ModifiedJulian(DateTime gregorianDate)
        {
            return (gregorianDate - _modifiedJulianDayZero).TotalDays;
        }

        public static DateTime ModifiedJulian2Gregorian(double modifiedJulianDate)
        {
            return _modifiedJulianDayZero.AddSeconds(Math.Round(modifiedJulianDate * 86400));
        }
    }
}
