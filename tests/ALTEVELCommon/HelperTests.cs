/*
 * Checks small helpers of the common library: string, collection, exception, byte and date
 * extensions, enum name lookup, the delegate-based comparers, the level SlowOperationLogger picks,
 * and the custom exceptions' messages. LevelLogger records the level written so the thresholds can
 * be asserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALTEVEL.Common.Comparers;
using ALTEVEL.Common.CustomException;
using ALTEVEL.Common.Enums;
using ALTEVEL.Common.Extensions;
using ALTEVEL.Common.Helpers;
using ALTEVEL.Common.Logging;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Enterprise.Tests.Common
{
    public class HelperTests
    {
        [Fact]
        public void Extensions_GiveTheirResults()
        {
            // Seven items in batches of three give sizes 3, 3 and 1; the empty entry in "1,,2" is
            // skipped, but a single unparsable entry empties the whole list.
            Assert.Equal(new[] { 3, 3, 1 }, Enumerable.Range(1, 7).Batch(3).Select(batch => batch.Count()));
            Assert.Equal(new List<int> { 1, 2 }, "1,,2".SplitToList<int>(','));
            Assert.Empty("1,x".SplitToList<int>(','));
            // 99999999999 is beyond Int32 range, so 0 comes back instead of an exception; "Y"
            // reads as true while "1" reads as false.
            Assert.Equal(0, "99999999999".ToInt32());
            Assert.True("Y".ToBool());
            Assert.False("1".ToBool());
            Assert.False(StringExtensions.IsValidClientId("client-1"));
            Assert.Null(DictionaryExtensions.GetValueOrDefault(new Dictionary<string, string>(), null));
            Assert.Equal("root", new Exception("outer", new Exception("middle", new Exception("root"))).GetDeepestInnerException().Message);
            // A short of -1 is 0xFFFF, whose high byte is 255. ToMaxTime moves a date to 23:59:59
            // of its day but leaves DateTime.MaxValue as it is; a null date gives
            // DateTime.MinValue.
            Assert.Equal(255, ((short)-1).HighByte());
            Assert.Equal(new DateTime(2024, 3, 10, 23, 59, 59), new DateTime(2024, 3, 10, 8, 0, 0).ToMaxTime());
            Assert.Equal(DateTime.MaxValue, DateTime.MaxValue.ToMaxTime());
            Assert.Equal(DateTime.MaxValue, ((DateTime?)DateTime.MaxValue).ToMaxTime());
            Assert.Equal(DateTime.MinValue, ((DateTime?)null).ToMinTime());
        }

        [Fact]
        public void EnumHelpers_NameValuesAndRejectNonEnums()
        {
            Assert.Equal("Contractor", UserType.Contractor.GetName());
            Assert.Equal("none", ((UserType)99).GetNameOrDefault("none"));
            // An undefined value such as 99 makes GetName throw, while GetNameOrDefault returns
            // the fallback; a non-enum type argument is rejected with ArgumentException.
            Assert.Throws<KeyNotFoundException>(() => ((UserType)99).GetName());
            Assert.Throws<ArgumentException>(() => EnumHelpers.GetNamedValues<int>());
            // Done shares the value 1 with Closed, so the named values hold each number once: 0
            // and 1.
            Assert.Equal(new[] { 0, 1 }, EnumHelpers.GetNamedValues<AliasedState>().Keys);
        }

        private enum AliasedState
        {
            Open,
            Closed,
            Done = Closed
        }

        [Fact]
        public void Comparers_UseTheirDelegatesAndNullRules()
        {
            var generic = new GenericComparer<string>((x, y) => string.Equals(x, y, StringComparison.OrdinalIgnoreCase));
            var enumerable = new EnumerableComparer<int>(items => items.OrderBy(item => item), (x, y) => x == y);

            // Two nulls are equal and one null is not; the enumerable comparer orders both sides
            // first, so 3,1,2 equals 1,2,3, while differing lengths or a null side are unequal.
            Assert.True(generic.Equals("A", "a"));
            Assert.True(generic.Equals(null, null));
            Assert.False(generic.Equals("a", null));
            Assert.True(enumerable.Equals(new[] { 3, 1, 2 }, new[] { 1, 2, 3 }));
            Assert.False(enumerable.Equals(new[] { 1, 2 }, new[] { 1, 2, 2 }));
            Assert.False(enumerable.Equals(null, new int[0]));
        }

        /// <summary>
        /// An empty using block takes close to no time, so a -1 threshold is passed and
        /// long.MaxValue is not: error at -1 gives Error, only warning at -1 gives Warning, both at
        /// long.MaxValue give Trace. The level is read after the block disposes the logger.
        /// </summary>
        [Theory]
        [InlineData(-1, -1, LogLevel.Error)]
        [InlineData(long.MaxValue, -1, LogLevel.Warning)]
        [InlineData(long.MaxValue, long.MaxValue, LogLevel.Trace)]
        public void SlowOperationLogger_PicksLevelByThresholds(long errorThreshold, long warningThreshold, LogLevel expected)
        {
            var logger = new LevelLogger();

            using (new SlowOperationLogger("load", logger, errorThreshold, warningThreshold))
            {
            }

            Assert.Equal(expected, logger.Level);
        }

        [Fact]
        public void Exceptions_CarryTheirMessagesAndEntityId()
        {
            Assert.Equal("Client setting for abc cannot be found or is disabled.", new InvalidClientSettingException("abc").Message);
            Assert.Equal("Client setting cannot be found or is disabled.", new InvalidClientSettingException().Message);
            // A second argument replaces the default message; NotFoundEntityException keeps
            // EntityId null unless one is given.
            Assert.Equal("custom", new InvalidClientSettingException("abc", "custom").Message);
            Assert.Equal("Client id cannot be found.", new InvalidClientIdException().Message);
            Assert.Equal("Specified user is not found.", new UserNotFoundException().Message);
            Assert.Equal("bad", new DataValidationException("bad").Message);
            Assert.Null(new NotFoundEntityException().EntityId);
            Assert.Equal(7, new NotFoundEntityException(7).EntityId);
        }

        /// <summary>
        /// Keeps the level of the last entry written.
        /// </summary>
        private class LevelLogger : ILogger
        {
            /// <summary>
            /// Null until the first entry; each Log call overwrites it, so only the last entry's
            /// level is kept.
            /// </summary>
            public LogLevel? Level { get; private set; }

            public IDisposable BeginScope<TState>(TState state) => null;

            public bool IsEnabled(LogLevel logLevel) => true;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) => Level = logLevel;
        }
    }
}
