/*
 * Converts a DateTime to eight-digit yyyyMMdd text and back with the invariant culture; ParseExact
 * throws FormatException for text of any other shape.
 */
using System;
using System.Globalization;

namespace IxreRix.Classes.General
{
    public static class clsGeneralFunctions
    {
        public static string ConvertDateToCCYYMMDD(DateTime Date)
        {
            return Date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        public static DateTime Convert8NumericDateToDate(string Date)
        {
            return DateTime.ParseExact(Date, "yyyyMMdd", CultureInfo.InvariantCulture);
        }
    }
}
