using System;
using System.Data.SqlTypes;
using System.Globalization;

namespace ALTEVEL.Common
{
    /// <summary>
    /// Time-zone and SQL Server date helpers. A null or unknown time-zone id falls back to the
    /// server's local zone rather than failing.
    /// </summary>
    public class DateTimeConverter
    {
        public static DateTime UtcNowWithoutSecond()
        {
            return ConvertUtcTimeWithoutSecond(DateTime.UtcNow);
        }

        /// <summary>
        ///     Return the now for a specific time zone.
        ///     local now -> utc now -> to target time zone
        /// </summary>
        /// <param name="timeZone"></param>
        /// <returns></returns>
        public static DateTime Now(TimeZoneInfo timeZone)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZone);
        }

        public static DateTime Now(string timeZoneId)
        {
            return Now(ParseTimeZone(timeZoneId));
        }

        /// <summary>
        ///     Return the date/time with user-specific time zone.
        ///     utc now -> to target time zone
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="timeZone"></param>
        /// <returns></returns>
        public static DateTime FromUtc(DateTime dateTime, TimeZoneInfo timeZone)
        {
            // MinValue and MaxValue are passed through unchanged, since converting them could
            // overflow past the DateTime range.
            if ((dateTime == DateTime.MinValue) || (dateTime == DateTime.MaxValue))
            {
                return dateTime;
            }

            // If we converted to UTC it means that we already have a date time with universal sync.
            // In result we should return it with out change.
            if (Equals(timeZone, TimeZoneInfo.Utc))
            {
                // For UTC the value keeps its ticks and is only marked Unspecified, matching the
                // kind ConvertTimeFromUtc returns for other zones.
                return dateTime.Kind == DateTimeKind.Unspecified ? dateTime : DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
            }
            return TimeZoneInfo.ConvertTimeFromUtc(dateTime, timeZone);
        }

        /// <summary>
        ///     Returns date time in the UTC timezone.
        ///     local/user-specific now -> utc now
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="timeZone"></param>
        /// <returns></returns>
        public static DateTime ToUtc(DateTime dateTime, TimeZoneInfo timeZone)
        {
            return TimeZoneInfo.ConvertTimeToUtc(dateTime, timeZone);
        }

        public static DateTime FromUtc(DateTime dateTime, string timeZoneId)
        {
            var timeZone = ParseTimeZone(timeZoneId);
            return FromUtc(dateTime, timeZone);
        }

        /// <summary>
        /// A value already marked Utc is returned as is, whatever the zone.
        /// </summary>
        public static DateTime ToUtc(DateTime dateTime, string timeZoneId)
        {
            if (dateTime.Kind == DateTimeKind.Utc)
            {
                return dateTime;
            }

            var timeZone = ParseTimeZone(timeZoneId);
            // A local time skipped by a daylight-saving jump can't be converted, so the current
            // UTC time is used instead.
            if (!timeZone.IsInvalidTime(dateTime))
            {
                // ConvertTimeToUtc throws when a Local value is paired with a zone other than
                // TimeZoneInfo.Local, so the kind is cleared and the value is read as wall time in
                // the given zone.
                if (dateTime.Kind == DateTimeKind.Local)
                {
                    dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
                }

                dateTime = TimeZoneInfo.ConvertTimeToUtc(dateTime, timeZone);
            }
            else
            {
                dateTime = DateTime.UtcNow;
            }

            return dateTime;
        }

        public static DateTime? FromUtc(DateTime? dateTime, string timeZoneId)
        {
            return dateTime == null ? null : (DateTime?)FromUtc(dateTime.Value, timeZoneId);
        }

        public static DateTime? ToUtc(DateTime? dateTime, string timeZoneId)
        {
            return dateTime == null ? null : (DateTime?)ToUtc(dateTime.Value, timeZoneId);
        }

        /// <summary>
        /// A null or empty id gives TimeZoneInfo.Local, and so does an id the system doesn't know,
        /// because that error is swallowed.
        /// </summary>
        public static TimeZoneInfo ParseTimeZone(string timeZoneId)
        {
            var timeZone = TimeZoneInfo.Local;
            if (string.IsNullOrEmpty(timeZoneId))
            {
                return timeZone;
            }

            try
            {
                timeZone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
            }
            catch
            {
                // ignored
            }

            return timeZone;
        }

        /// <summary>
        /// get datetime with specified format
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static string DateTimeToFormatString(DateTime dateTime, string format)
        {
            try
            {
                // Sentinel dates format as an empty string, and so does an invalid format.
                return IsMinDateTime(dateTime) ? string.Empty : dateTime.ToString(format, CultureInfo.CurrentUICulture);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// convert string to datetime with specified format
        /// </summary>
        /// <param name="strDateTime"></param>
        /// <returns></returns>
        public static DateTime StringToFormatDateTime(string strDateTime)
        {
            try
            {
                // Parses using the current culture; empty or unparsable text gives
                // DateTime.MinValue.
                return string.IsNullOrEmpty(strDateTime) ? DateTime.MinValue : Convert.ToDateTime(strDateTime);
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// check whether date belongs to sql server min date time
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool IsMinDateTime(DateTime dt)
        {
            // The last check compares with SqlDateTime.MinValue after a round trip through text in
            // the current culture.
            return dt == SqlDateTime.MinValue.Value || dt == DateTime.MinValue || dt == Constants.MinDateTime ||
                   dt == DateTime.Parse(SqlDateTime.MinValue.Value.ToString());
        }

        /// <summary>
        /// convert DateTime to SqlDateTime,if the value is minvalue then set it to sqldatetime minvalue,
        /// if the value is maxvalue then set it to sqldatetime maxvalue
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static DateTime? ConvertFrameworkDateTimeToSqlDateTime(DateTime? dateTime)
        {
            if (dateTime == null)
            {
                return null;
            }

            // The value of the DateTime object is set to the maximum or minimum SQL Server date and time value.
            if (dateTime <= SqlDateTime.MinValue.Value)
            {
                return SqlDateTime.MinValue.Value;
            }

            if (dateTime >= SqlDateTime.MaxValue.Value)
            {
                return SqlDateTime.MaxValue.Value;
            }

            return dateTime;
        }

        /// <summary>
        /// convert sqldatetime to datetime
        /// </summary>
        /// <param name="sqlDateTime"></param>
        /// <returns></returns>
        public static DateTime? ConvertSqlDateTimeToFrameworkDateTime(DateTime? sqlDateTime)
        {
            if (sqlDateTime == null)
            {
                return null;
            }

            // Reverses the clamping, so the SQL boundary values map back to DateTime.MinValue or
            // MaxValue.
            if (sqlDateTime <= SqlDateTime.MinValue.Value)
            {
                return DateTime.MinValue;
            }

            if (sqlDateTime >= SqlDateTime.MaxValue.Value)
            {
                return DateTime.MaxValue;
            }

            return sqlDateTime.Value;
        }

        /// <summary>
        /// trim second value from the specified utc time
        /// </summary>
        /// <param name="utcTime"></param>
        /// <returns></returns>
        public static DateTime ConvertUtcTimeWithoutSecond(DateTime utcTime)
        {
            return new DateTime(utcTime.Year, utcTime.Month, utcTime.Day, utcTime.Hour, utcTime.Minute, 0, DateTimeKind.Utc);
        }

        public static DateTime ConvertUtcTimeWithoutMillisSecond(DateTime utcTime)
        {
            return new DateTime(utcTime.Year, utcTime.Month, utcTime.Day, utcTime.Hour, utcTime.Minute, utcTime.Second, 0, DateTimeKind.Utc);
        }

        public static string ConvertUtcTimeToISOLocalFormatValue(DateTime? utcTime, string timeZoneId)
        {
            if (utcTime == null) { return string.Empty; }
            DateTime oriUtcTime;
            // The text round trip drops sub-second ticks and the Kind.
            if (!DateTime.TryParse(utcTime.ToString(), out oriUtcTime)) { return string.Empty; }
            var convertedUtcTime = ConvertSqlDateTimeToFrameworkDateTime(oriUtcTime) ?? DateTime.MinValue;
            if (convertedUtcTime == DateTime.MinValue) { return string.Empty; }
            var timeZone = ParseTimeZone(timeZoneId);
            // Appends the offset in force at that instant. TimeSpan.ToString drops the sign, so the
            // sign is added separately.
            var offset = timeZone.GetUtcOffset(DateTime.SpecifyKind(convertedUtcTime, DateTimeKind.Utc));
            return FromUtc(convertedUtcTime, timeZone).ToString("s") + (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString(@"hh\:mm");
        }

        /// <summary>
        /// Compares to the second through a text round trip, so milliseconds are ignored. A null
        /// value sorts before any date.
        /// </summary>
        public static int Compare(DateTime? dateTime1, DateTime? dateTime2)
        {
            if (dateTime1.HasValue && dateTime2.HasValue)
            {
                return DateTime.Compare(DateTime.Parse(dateTime1.Value.ToString("s")), DateTime.Parse(dateTime2.Value.ToString("s")));
            }
            else if (dateTime1.HasValue)
            {
                return 1;
            }
            else if (dateTime2.HasValue)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }
}
