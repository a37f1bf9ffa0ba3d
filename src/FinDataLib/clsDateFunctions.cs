using System;

namespace FinDataLib
{
    public static class clsDateFunctions
    {
        //Gives the date as the number yyyyMMdd, e.g. 20261215
        public static int ConvertDateTo8Numeric(DateTime Date)
        {
            return Date.Year * 10000 + Date.Month * 100 + Date.Day;
        }
    }
}
