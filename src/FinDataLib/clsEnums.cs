using System;
using System.ComponentModel;
using System.Linq;

namespace FinDataLib
{
    public static class clsEnums
    {
        //The tracking codes that the collection service sends in tracking_cd: the days over which a
        //debit may be tracked for funds
        public enum Tracking
        {
            [Description("No tracking")] None = 0,
            [Description("1 day")] Day1 = 1,
            [Description("2 days")] Days2 = 2,
            [Description("3 days")] Days3 = 3,
            [Description("4 days")] Days4 = 4,
            [Description("5 days")] Days5 = 5,
            [Description("6 days")] Days6 = 6,
            [Description("7 days")] Days7 = 7,
            [Description("8 days")] Days8 = 8,
            [Description("9 days")] Days9 = 9,
            [Description("10 days")] Days10 = 10,
            [Description("14 days")] Days14 = 14,
            [Description("21 days")] Days21 = 21,
            [Description("32 days")] Days32 = 32
        }

        public static T GetEnumValue<T>(int Value)
        {
            return (T)Enum.ToObject(typeof(T), Value);
        }

        //The value's Description text, or its name where it has none
        public static string GetDescription(Enum Value)
        {
            DescriptionAttribute Attribute = Value.GetType().GetField(Value.ToString())?.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
            return Attribute != null ? Attribute.Description : Value.ToString();
        }
    }

    public enum enumAgreementStatus
    {
        Promissory
    }
}
