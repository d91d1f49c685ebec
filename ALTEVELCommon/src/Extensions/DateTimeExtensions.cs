using System;

namespace ALTEVEL.Common.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// To min value of specified date. 12:00 AM XX-XX-XXXX
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static DateTime ToMinTime(this DateTime d)
        {
            return d.Date;
        }

        public static DateTime ToMinTime(this DateTime? d)
        {
            return d != null ? d.GetValueOrDefault().ToMinTime() : DateTime.MinValue;
        }

        /// <summary>
        /// Max value of specified date. 11:59:59 PM XX-XX-XXXX
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static DateTime ToMaxTime(this DateTime d)
        {
            // MaxValue is returned unchanged, since adding a day to it would overflow.
            return d != DateTime.MaxValue ? d.Date.AddDays(1).AddSeconds(-1) : d;
        }

        public static DateTime ToMaxTime(this DateTime? d)
        {
            return d != null ? d.GetValueOrDefault().ToMaxTime() : DateTime.MaxValue;
        }

        public static DateTime? ToMin(this DateTime? d)
        {
            return d?.Date;
        }

        public static DateTime? ToMax(this DateTime? d)
        {
            // The end of the day is to the second. For example, 2024-03-10 gives 2024-03-10
            // 23:59:59, so later fractions of a second fall outside.
            return d?.Date.AddDays(1).AddSeconds(-1);
        }
    }
}
