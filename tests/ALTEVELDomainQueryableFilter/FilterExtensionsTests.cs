/*
 * Runs every field-type filter over the four Row records, both as predicates built from
 * TruePredicate and as filters applied to an IQueryable, and compares the selected ids. Each case
 * is a named delegate in Cases or QueryCases, and a theory row supplies the name with the expected
 * ids in row order. The helpers build one-value filters on a single shared SortOptions; the last
 * two tests cover IsFiltered and the ordering FilteredOrderBy builds from sort indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ALTEVEL.Domain.QueryableFilter;
using ALTEVEL.Domain.QueryableFilter.Extensions;
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;
using Xunit;
using Match = ALTEVEL.Domain.QueryableFilter.FieldTypeFilters.StringFilter.FilterMatchType;
using NumberMatch = ALTEVEL.Domain.QueryableFilter.FieldTypeFilters.NumberFilterBase.FilterMatchType;
using IdMatch = ALTEVEL.Domain.QueryableFilter.FieldTypeFilters.IdFilter.FilterMatchType;
using ByteMatch = ALTEVEL.Domain.QueryableFilter.FieldTypeFilters.ByteFilter.FilterMatchType;

namespace Enterprise.Tests.QueryableFilter
{
    /// <summary>
    /// Record whose fields cover each filter type; the rows in All put a null into ParentId, Kind
    /// and SubId of row 2 and into Name of row 3, so null handling shows in the results.
    /// </summary>
    public class Row
    {
        public int Id { get; set; }
        public long? ParentId { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public byte? Kind { get; set; }
        public DateTime Created { get; set; }
        public double Cost { get; set; }
        public int Count { get; set; }
        public Guid? SubId { get; set; }

        public static readonly List<Row> All = new List<Row>
        {
            new Row { Id = 1, ParentId = 10, Name = "Alpha", Active = true, Kind = 1, Created = new DateTime(2024, 1, 1), Cost = 1.5, Count = 1, SubId = Guid(1) },
            new Row { Id = 2, ParentId = null, Name = "Beta", Active = false, Kind = null, Created = new DateTime(2024, 1, 2), Cost = 2.5, Count = 2 },
            new Row { Id = 3, ParentId = 30, Name = null, Active = true, Kind = 3, Created = new DateTime(2024, 1, 3), Cost = 3.5, Count = 3, SubId = Guid(3) },
            new Row { Id = 4, ParentId = 10, Name = "Alphabet", Active = false, Kind = 1, Created = new DateTime(2024, 1, 4), Cost = 4.5, Count = 4, SubId = Guid(4) }
        };

        /// <summary>
        /// Builds a Guid whose first field is number and the rest zero, so Guid(3) is the same
        /// value in the data and in a filter.
        /// </summary>
        public static Guid Guid(int number) => new Guid(number, 0, 0, new byte[8]);

        /// <summary>
        /// Joins the ids in query order, so the expected strings check order as well as membership.
        /// </summary>
        public static string Ids(IQueryable<Row> rows) => string.Join(",", rows.Select(r => r.Id));
    }

    public class FilterExtensionsTests
    {
        /// <summary>
        /// Every helper filter gets this one SortOptions; none of the helpers calls AddToSortBy.
        /// </summary>
        private static readonly SortOptions Sort = new SortOptions();

        /// <summary>
        /// Adds one value per tuple, each with its own match type and a flag that joins it with OR
        /// rather than AND.
        /// </summary>
        private static IdsFilter Ids(params (long? Value, IdMatch Match, bool IsOr)[] values)
        {
            var filter = new IdsFilter(Sort);
            foreach (var value in values)
                filter.AddValue(value.Value, value.Match, value.IsOr);
            return filter;
        }

        private static StringFilter Text(string value, Match match)
        {
            var filter = new StringFilter(Sort);
            filter.SetValue(value, match);
            return filter;
        }

        /// <summary>
        /// Adds the Guid of row number with false as the second argument; doesNotEqual picks the
        /// does-not-equal form.
        /// </summary>
        private static GuidsFilter Guids(int number, bool doesNotEqual)
        {
            var filter = new GuidsFilter(Sort);
            filter.AddValue(Row.Guid(number), false, doesNotEqual);
            return filter;
        }

        /// <summary>
        /// Marks the whole filter as OR-joined to what precedes it: in "or ids in and not null" the
        /// result is Count == 2 or (ParentId == 10 and ParentId not null), rows 1, 2 and 4.
        /// </summary>
        private static IdsFilter Or(IdsFilter filter)
        {
            filter.IsOrConditional = true;
            return filter;
        }

        private static IdFilter Id(long value, bool isOr = false)
        {
            var filter = new IdFilter(Sort);
            filter.SetValue(value, IdMatch.Equals, isOr);
            return filter;
        }

        private static BytesFilter Bytes(byte? value, ByteMatch match, bool isOr = false)
        {
            var filter = new BytesFilter(Sort);
            filter.AddValue(value, match, isOr);
            return filter;
        }

        private static DoublesFilter Doubles(double value, NumberMatch match)
        {
            var filter = new DoublesFilter(Sort);
            filter.AddValue(value, match);
            return filter;
        }

        private static IntFilter Int(int value, NumberMatch match = NumberMatch.Equals, bool isOr = false)
        {
            var filter = new IntFilter(Sort);
            filter.SetValue(value, match, isOr);
            return filter;
        }

        private static StringsFilter Strings(string value, Match match, bool isOr = false)
        {
            var filter = new StringsFilter(Sort);
            filter.AddValue(value, match, isOr);
            return filter;
        }

        /// <summary>
        /// Each case takes the starting predicate and chains Filter calls onto it. Several cases
        /// use .Filters[0] to pass the single inner filter of a multi-value filter alone; with its
        /// OR flag, "or byte" gives Count == 2 or Kind == 3, rows 2 and 3.
        /// </summary>
        private static readonly Dictionary<string, Func<Expression<Func<Row, bool>>, Expression<Func<Row, bool>>>> Cases = new()
        {
            ["unset"] = p => p.Filter(new IdsFilter(Sort), "Id").Filter(new StringFilter(Sort), "Name"),
            ["ids in"] = p => p.Filter(Ids((1, IdMatch.Equals, false), (3, IdMatch.Equals, false)), "Id"),
            ["ids not in"] = p => p.Filter(Ids((1, IdMatch.DoesNotEqual, false)), "Id"),
            ["nullable ids in"] = p => p.Filter(Ids((10, IdMatch.Equals, false)), "ParentId"),
            ["nullable ids not in"] = p => p.Filter(Ids((10, IdMatch.DoesNotEqual, false)), "ParentId"),
            ["ids null"] = p => p.Filter(Ids((null, IdMatch.IsNull, false)), "ParentId"),
            ["ids not null"] = p => p.Filter(Ids((null, IdMatch.IsNotNull, false)), "ParentId"),
            ["ids in or null"] = p => p.Filter(Ids((30, IdMatch.Equals, false), (null, IdMatch.IsNull, true)), "ParentId"),
            ["or ids in and not null"] = p => p.Filter(Int(2), "Count").Filter(
                Or(Ids((10, IdMatch.Equals, false), (null, IdMatch.IsNotNull, false))), "ParentId"),
            ["id"] = p => p.Filter(Id(3), "Id"),
            ["id or id"] = p => p.Filter(Id(1), "Id").Filter(Id(3, true), "Id"),
            ["bool"] = p => p.Filter(new BoolFilter(Sort) { Value = true }, "Active"),
            ["bytes equal"] = p => p.Filter(Bytes(1, ByteMatch.Equals), "Kind"),
            ["bytes not equal"] = p => p.Filter(Bytes(1, ByteMatch.DoesNotEqual), "Kind"),
            ["bytes null"] = p => p.Filter(Bytes(null, ByteMatch.IsNull), "Kind"),
            ["bytes not null"] = p => p.Filter(Bytes(null, ByteMatch.IsNotNull), "Kind"),
            ["or byte"] = p => p.Filter(Int(2), "Count").Filter(Bytes(3, ByteMatch.Equals, true).Filters[0], "Kind"),
            ["or byte not equal"] = p => p.Filter(Int(2), "Count").Filter(Bytes(1, ByteMatch.DoesNotEqual, true).Filters[0], "Kind"),
            ["date range or"] = p => p.Filter(Int(4), "Count").Filter(Range(2, 3, true), "Created"),
            ["doubles >"] = p => p.Filter(Doubles(2.5, NumberMatch.IsGreaterThan), "Cost"),
            ["doubles >="] = p => p.Filter(Doubles(2.5, NumberMatch.IsGreaterThanOrEqualTo), "Cost"),
            ["doubles <"] = p => p.Filter(Doubles(2.5, NumberMatch.IsLessThan), "Cost"),
            ["doubles <="] = p => p.Filter(Doubles(2.5, NumberMatch.IsLessThanOrEqualTo), "Cost"),
            ["doubles !="] = p => p.Filter(Doubles(2.5, NumberMatch.DoesNotEqual), "Cost"),
            ["double"] = p => p.Filter(Doubles(3.5, NumberMatch.Equals).Filters[0], "Cost"),
            ["int or int"] = p => p.Filter(Int(2, NumberMatch.IsLessThan), "Count").Filter(Int(3, NumberMatch.IsGreaterThan, true), "Count"),
            ["strings begins"] = p => p.Filter(Strings("Al", Match.BeginsWith), "Name"),
            ["strings contains"] = p => p.Filter(Strings("ph", Match.Contains), "Name"),
            ["strings ends"] = p => p.Filter(Strings("bet", Match.EndsWith), "Name"),
            ["strings not contains"] = p => p.Filter(Strings("ph", Match.DoesNotContain), "Name"),
            ["strings not equal"] = p => p.Filter(Strings("Beta", Match.DoesNotEqual), "Name"),
            ["strings null"] = p => p.Filter(Strings(null, Match.IsNull), "Name"),
            ["strings not null"] = p => p.Filter(Strings(null, Match.IsNotNull), "Name"),
            ["string equal or ends"] = p => p.Filter(new StringFilter(Sort) { Value = "Beta", MatchType = Match.Equals }, "Name")
                .Filter(Strings("bet", Match.EndsWith, true), "Name"),
            ["id by string"] = p => p.FilterIdByString(new StringFilter(Sort) { Value = "x", MatchType = Match.DoesNotContain },
                r => r.Id == 1, r => r.Id != 1),
        };

        /// <summary>
        /// Range from 2024-01-startDay to 2024-01-endDay; in "date range or" Count == 4 or Created
        /// within 2 to 3 January selects rows 2, 3 and 4, so both ends at midnight are included.
        /// </summary>
        private static DateRangeFilter Range(int startDay, int endDay, bool isOr)
        {
            var filter = new DateRangeFilter(Sort);
            filter.SetValue(new DateTime(2024, 1, startDay), new DateTime(2024, 1, endDay), isOr);
            return filter;
        }

        /// <summary>
        /// The rows fix the null rules: "nullable ids not in" 10 keeps row 2 with a null ParentId,
        /// and "strings not equal" and "strings not contains" keep row 3 with a null Name, while
        /// "bytes not equal" 1 gives only row 3, leaving out row 2 whose Kind is null.
        /// </summary>
        [Theory]
        [InlineData("unset", "1,2,3,4")]
        [InlineData("ids in", "1,3")]
        [InlineData("ids not in", "2,3,4")]
        [InlineData("nullable ids in", "1,4")]
        [InlineData("nullable ids not in", "2,3")]
        [InlineData("ids null", "2")]
        [InlineData("ids not null", "1,3,4")]
        [InlineData("ids in or null", "2,3")]
        [InlineData("or ids in and not null", "1,2,4")]
        [InlineData("id", "3")]
        [InlineData("id or id", "1,3")]
        [InlineData("bool", "1,3")]
        [InlineData("bytes equal", "1,4")]
        [InlineData("bytes not equal", "3")]
        [InlineData("bytes null", "2")]
        [InlineData("bytes not null", "1,3,4")]
        [InlineData("or byte", "2,3")]
        [InlineData("or byte not equal", "2,3")]
        [InlineData("date range or", "2,3,4")]
        [InlineData("doubles >", "3,4")]
        [InlineData("doubles >=", "2,3,4")]
        [InlineData("doubles <", "1")]
        [InlineData("doubles <=", "1,2")]
        [InlineData("doubles !=", "1,3,4")]
        [InlineData("double", "3")]
        [InlineData("int or int", "1,4")]
        [InlineData("strings begins", "1,4")]
        [InlineData("strings contains", "1,4")]
        [InlineData("strings ends", "4")]
        [InlineData("strings not contains", "2,3")]
        [InlineData("strings not equal", "1,3,4")]
        [InlineData("strings null", "3")]
        [InlineData("strings not null", "1,2,4")]
        [InlineData("string equal or ends", "2,4")]
        [InlineData("id by string", "2,3,4")]
        public void Filter_BuildsPredicateThatSelectsRows(string name, string expected)
        {
            // "int or int" is Count < 2 or Count > 3, rows 1 and 4; "string equal or ends" is Name
            // == "Beta" or ends with "bet", rows 2 and 4; "id by string" with a does-not-contain
            // filter is expected to apply its second expression, Id != 1.
            var predicate = Cases[name](PredicateFilterExtensions.TruePredicate<Row>());

            Assert.Equal(expected, Row.Ids(Row.All.AsQueryable().Where(predicate)));
            // Only the case whose filters hold no values leaves the predicate unset, and it keeps
            // all four rows.
            Assert.Equal(name != "unset", predicate.IsSet());
        }

        /// <summary>
        /// Each case applies filters straight to the query. Filters given only a Value are expected
        /// to use a default match: "bare int" 2 selects Count == 2 and "bare text" "ph" selects the
        /// names containing it.
        /// </summary>
        private static readonly Dictionary<string, Func<IQueryable<Row>, IQueryable<Row>>> QueryCases = new()
        {
            ["ids"] = q => q.Filter(Ids((1, IdMatch.Equals, false), (3, IdMatch.Equals, false)), "Id"),
            ["id"] = q => q.Filter(Id(3), "Id"),
            ["guids"] = q => q.Filter(Guids(3, false), "SubId"),
            ["guids not"] = q => q.Filter(Guids(3, true), "SubId"),
            ["double"] = q => q.Filter(new DoubleFilter(Sort) { MatchType = NumberMatch.IsLessThan, Value = 3.5 }, "Cost"),
            ["int"] = q => q.Filter(new IntFilter(Sort) { MatchType = NumberMatch.DoesNotEqual, Value = 2 }, "Count"),
            ["bare int"] = q => q.Filter(new IntFilter(Sort) { Value = 2 }, "Count"),
            ["bare text"] = q => q.Filter(new StringFilter(Sort) { Value = "ph" }, "Name"),
            ["begins"] = q => q.Filter(Text("Al", Match.BeginsWith), "Name"),
            ["contains"] = q => q.Filter(Text("ph", Match.Contains), "Name"),
            ["not contains"] = q => q.Filter(Text("ph", Match.DoesNotContain), "Name"),
            ["ends"] = q => q.Filter(Text("a", Match.EndsWith), "Name"),
            ["equals"] = q => q.Filter(Text("Beta", Match.Equals), "Name"),
            ["not equal"] = q => q.Filter(Text("Beta", Match.DoesNotEqual), "Name"),
            ["expressions"] = q => q.Filter(Text("x", Match.EndsWith), null, r => r.Id > 2, null, null, null, null),
            ["null byte expression"] = q => q.Filter(new ByteFilter(Sort) { Value = null }, r => r.Kind == 1, r => r.Kind == null),
            ["id expression"] = q => q.Filter(Id(1), r => r.ParentId == 10, r => r.ParentId == null),
            ["id by string"] = q => q.FilterIdByString(Text("x", Match.DoesNotEqual), new List<long> { 1, 2 }, "Id"),
        };

        /// <summary>
        /// "guids not" keeps row 2, whose SubId is null, and "ends" with "a" matches Alpha and Beta
        /// but not Alphabet.
        /// </summary>
        [Theory]
        [InlineData("ids", "1,3")]
        [InlineData("id", "3")]
        [InlineData("guids", "3")]
        [InlineData("guids not", "1,2,4")]
        [InlineData("double", "1,2")]
        [InlineData("int", "1,3,4")]
        [InlineData("bare int", "2")]
        [InlineData("bare text", "1,4")]
        [InlineData("begins", "1,4")]
        [InlineData("contains", "1,4")]
        [InlineData("not contains", "2,3")]
        [InlineData("ends", "1,2")]
        [InlineData("equals", "2")]
        [InlineData("not equal", "1,3,4")]
        [InlineData("expressions", "3,4")]
        [InlineData("null byte expression", "2")]
        [InlineData("id expression", "1,4")]
        [InlineData("id by string", "3,4")]
        public void Filter_FiltersQueryable(string name, string expected)
        {
            // For the expression overloads the test expects: the one expression given among six
            // optional ones, Id > 2, rows 3 and 4; the second expression, Kind == null, when the
            // byte filter has no value; the first, ParentId == 10, when the id filter has one; and
            // ids 1 and 2 removed by FilterIdByString with a does-not-equal filter.
            Assert.Equal(expected, Row.Ids(QueryCases[name](Row.All.AsQueryable())));
        }

        [Fact]
        public void IsFiltered_ReadsWhereFromQueryText()
        {
            // A null query and an unfiltered one both report not filtered; a query with a Filter
            // call reports filtered.
            Assert.False(((IQueryable<Row>)null).IsFiltered());
            Assert.False(Row.All.AsQueryable().IsFiltered());
            Assert.True(Row.All.AsQueryable().Filter(Text("a where b", Match.Equals), "Name").IsFiltered());
        }

        [Fact]
        public void FilteredOrderBy_OrdersBySortIndexThenNext_SkipsSwitchedOffSort()
        {
            var sort = new SortOptions();
            var active = new BoolFilter(sort);
            var cost = new DoubleFilter(sort);
            var name = new StringFilter(sort);
            // Active takes sort index 0 ascending and Cost index 1 descending; Name is never
            // added. The loop visits each index up to sort.FilterIndex, and at each one only the
            // filter holding that index adds to the ordering, the first applied sort starting it
            // and later ones refining it, tracked through firstSortApplied.
            active.AddToSortBy();
            cost.AddToSortBy(true);

            var ordered = (IOrderedQueryable<Row>)Row.All.AsQueryable();
            var firstSortApplied = false;
            for (var index = 0; index <= sort.FilterIndex; index++)
            {
                ordered = ordered.FilteredOrderBy(ref firstSortApplied, cost, index, r => r.Cost)
                    .FilteredOrderBy(ref firstSortApplied, name, index, r => r.Name)
                    .FilteredOrderBy(ref firstSortApplied, active, index, r => r.Active);
            }

            // Active ascending puts the false rows 2 and 4 before the true rows 1 and 3, and
            // descending Cost puts 4 (4.5) before 2 (2.5) and 3 (3.5) before 1 (1.5).
            Assert.Equal("4,2,3,1", Row.Ids(ordered));

            firstSortApplied = false;
            // Called with false where the test name speaks of a switched-off sort, the overload
            // leaves the rows in their original order.
            var switchedOff = QueryableFilterExtensions.FilteredOrderBy((IOrderedQueryable<Row>)Row.All.AsQueryable(),
                ref firstSortApplied, false, 0, true, 0, (Row r) => r.Cost);
            Assert.Equal("1,2,3,4", Row.Ids(switchedOff));
        }
    }
}
