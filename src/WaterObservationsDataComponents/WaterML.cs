using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using org.OpenMI.Standard;
using org.OpenMI.Backbone;
using org.OpenMI.DevelopmentSupport;

namespace WaterOneFlow
{
    /// <summary>
    /// The daily values of a WaterML 1.0 timeSeriesResponse, as the WaterOneFlow GetValues call returns it.
    /// </summary>
    internal class WaterML
    {
        public static IDictionary ReadValues(string timeSeriesResponse)
        {
            IDictionary values = new Hashtable();
            XmlDocument document = new XmlDocument();
            document.LoadXml(timeSeriesResponse);
            // Only elements in the WaterML 1.0 namespace are read. The time of day is dropped, so
            // when two values fall on the same day, the later one wins.
            foreach (XmlElement value in document.GetElementsByTagName("value", "http://www.cuahsi.org/waterML/1.0/"))
            {
                // Dates and numbers are parsed with the invariant culture, whatever the machine's
                // settings.
                DateTime day = Convert.ToDateTime(value.GetAttribute("dateTime"), CultureInfo.InvariantCulture).Date;
                values[day] = Convert.ToDouble(value.InnerText, CultureInfo.InvariantCulture);
            }
            return values;
        }

        public static string FormatDate(double modifiedJulianDay)
        {
            // Any fraction of the day is dropped: 51544.75 gives "2000-01-01".
            return CalendarConverter.ModifiedJulian2Gregorian(modifiedJulianDay).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// The value dated on the time's day, or -999 (missing) where the series has none.
        /// </summary>
        public static IValueSet GetValue(IDictionary values, ITime time)
        {
            // The time must be a time stamp; a time span throws InvalidCastException. The -999
            // here matches SimpleModelEngineWrapper's missing value.
            DateTime day = CalendarConverter.ModifiedJulian2Gregorian(((ITimeStamp)time).ModifiedJulianDay).Date;
            return new ScalarSet(new double[] { values.Contains(day) ? (double)values[day] : -999 });
        }
    }
}
