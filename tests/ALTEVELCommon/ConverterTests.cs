/*
 * Pins down DateTimeConverter's zone conversions, its clamping between the .NET and SQL Server
 * datetime ranges and its formatting and parsing fallbacks, plus TypeConverter's string
 * conversions to nullable, enum, bool, Guid and decimal targets.
 */
using System;
using System.Data.SqlTypes;
using ALTEVEL.Common;
using ALTEVEL.Common.Enums;
using Xunit;

namespace Enterprise.Tests.Common
{
    public class ConverterTests
    {
        [Fact]
        public void DateTimeConverter_ConvertsBetweenZones()
        {
            var utc = new DateTime(2024, 1, 15, 12, 0, 0, DateTimeKind.Utc);

            // In January New York is on UTC-5, so 12:00 UTC becomes 07:00; in July Berlin is on
            // UTC+2, so 12:00 UTC becomes 14:00 with a +02:00 offset.
            Assert.Equal(new DateTime(2024, 1, 15, 7, 0, 0), DateTimeConverter.FromUtc(utc, "America/New_York"));
            Assert.Equal(utc, DateTimeConverter.ToUtc(new DateTime(2024, 1, 15, 7, 0, 0, DateTimeKind.Local), "America/New_York"));
            // A value already of UTC kind is expected back unchanged whatever zone is named, and
            // an unknown zone id falls back to the machine's local zone.
            Assert.Equal(utc, DateTimeConverter.ToUtc(utc, "Asia/Tokyo"));
            Assert.Equal(TimeZoneInfo.Local, DateTimeConverter.ParseTimeZone("No/Such_Zone"));
            Assert.Equal("2024-01-15T07:00:00-05:00", DateTimeConverter.ConvertUtcTimeToISOLocalFormatValue(utc, "America/New_York"));
            Assert.Equal("2024-07-01T14:00:00+02:00", DateTimeConverter.ConvertUtcTimeToISOLocalFormatValue(new DateTime(2024, 7, 1, 12, 0, 0, DateTimeKind.Utc), "Europe/Berlin"));
        }

        [Theory]
        [InlineData("0001-01-01", "1753-01-01", "0001-01-01")]
        [InlineData("9999-12-31T23:59:59.9999999", "9999-12-31T23:59:59.997", "9999-12-31T23:59:59.9999999")]
        [InlineData("2024-05-06", "2024-05-06", "2024-05-06")]
        public void DateTimeConverter_ClampsToSqlRangeAndBack(string framework, string sql, string back)
        {
            // Each row gives an input, its clamped SQL value and the value mapped back: 0001-01-01
            // is raised to 1753-01-01 and the .9999999 maximum is lowered to .997, both limits map
            // back to the .NET extremes, and an in-range date passes through unchanged.
            var clamped = DateTimeConverter.ConvertFrameworkDateTimeToSqlDateTime(DateTime.Parse(framework));

            Assert.Equal(DateTime.Parse(sql), clamped);
            Assert.Equal(DateTime.Parse(back), DateTimeConverter.ConvertSqlDateTimeToFrameworkDateTime(clamped));
        }

        [Fact]
        public void DateTimeConverter_FormatsAndParses()
        {
            var date = new DateTime(2024, 5, 6, 7, 8, 9, 500);

            Assert.Equal("2024-05-06 07:08", DateTimeConverter.DateTimeToFormatString(date, "yyyy-MM-dd HH:mm"));
            // SqlDateTime.MinValue, 1753-01-01, counts as no date and formats to an empty string.
            Assert.Equal(string.Empty, DateTimeConverter.DateTimeToFormatString(SqlDateTime.MinValue.Value, "yyyy"));
            Assert.Equal(DateTime.MinValue, DateTimeConverter.StringToFormatDateTime("not a date"));
            // 07:08:09.500 loses its seconds and milliseconds and comes back as 07:08:00 of UTC
            // kind; dates 100 ms apart compare equal, and null compares as less than a date.
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 0, DateTimeKind.Utc), DateTimeConverter.ConvertUtcTimeWithoutSecond(date));
            Assert.Equal(0, DateTimeConverter.Compare(date, date.AddMilliseconds(100)));
            Assert.Equal(-1, DateTimeConverter.Compare(null, date));
        }

        [Fact]
        public void TypeConverter_ConvertsEachKind()
        {
            var guid = Guid.NewGuid();

            Assert.Null(TypeConverter.ConvertFromString<int?>(null));
            Assert.Equal(42, TypeConverter.ConvertFromString<int?>("42"));
            Assert.Equal(UserType.Requester, TypeConverter.ConvertFromString<UserType>("requester"));
            Assert.True(TypeConverter.ConvertFromString<bool>("yes"));
            Assert.Equal(guid, TypeConverter.ConvertFromString<Guid>(guid.ToString()));
            Assert.Equal(2.5m, TypeConverter.ConvertFromString<decimal>("2.5"));
            // 99 is no named UserType, so the try form fails; a failed conversion leaves the out
            // value at its default, 0.
            Assert.False(TypeConverter.TryConvertFromString<UserType>("99", out _));
            Assert.False(TypeConverter.TryConvertFromString<int>("x", out var value));
            Assert.Equal(0, value);
        }
    }
}
