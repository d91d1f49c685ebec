/*
 * Checks the domain filters' JSON round trip with custom fields and sorts, the work order filter's
 * refilling of null parts, the Guid filter's clearing on bad text, and the bounds PageOptions
 * keeps on page size and number.
 */
using System;
using ALTEVEL.Domain.QueryableFilter;
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;
using ALTEVEL.Domain.QueryableFilter.Filters.DepartmentFilter;
using ALTEVEL.Domain.QueryableFilter.Filters.LocationFilter;
using ALTEVEL.Domain.QueryableFilter.Filters.PartFilter;
using ALTEVEL.Domain.QueryableFilter.Filters.WorkCategoryFilter;
using ALTEVEL.Domain.QueryableFilter.Filters.WorkOrderFilter;
using Newtonsoft.Json;
using Xunit;

namespace Enterprise.Tests.QueryableFilter
{
    public class DomainFilterTests
    {
        [Theory]
        [InlineData(typeof(PartFilter))]
        [InlineData(typeof(LocationFilter))]
        [InlineData(typeof(DepartmentFilter))]
        [InlineData(typeof(WorkCategoryFilter))]
        [InlineData(typeof(WorkOrderFilter))]
        public void DomainFilter_KeepsCustomFieldsAndSortsThroughJson(Type filterType)
        {
            var filter = (FilterBaseWithCustomFields)Activator.CreateInstance(filterType);
            filter.AddCustomFieldFilter("c7", "abc", StringFilter.FilterMatchType.Contains, true);
            // "c8" has only a blank value and no sort; after the round trip only fields 7 and 9
            // remain, so it is dropped.
            filter.AddCustomFieldFilter("c8", " ", StringFilter.FilterMatchType.Contains, false);
            filter.AddCustomFieldSort("C9", false);
            // C9 is sorted first and gets index 0, c7 second, descending, and gets index 1, as the
            // asserts on the copy expect; the upper-case C in "C9" still names field 9.
            filter.AddCustomFieldSort("c7", true);

            var json = filter.ToString();
            var copy = (FilterBaseWithCustomFields)JsonConvert.DeserializeObject(json, filterType);

            Assert.Contains("\"MatchType\":\"Contains\"", json);
            Assert.Contains("\"FilterLogicalConditionType\":\"And\"", json);
            // Enums are written by name, and IsValueSet stays out of the JSON.
            Assert.DoesNotContain("IsValueSet", json);
            Assert.Equal(2, copy.SortedColumnCount);
            Assert.Equal(new[] { 7, 9 }, copy.CustomFields.ConvertAll(f => f.FieldId));
            var field = copy.CustomFields[0].FieldValue;
            Assert.Equal(("abc", true, 1, true), (field.Value, field.IsOrConditional, field.SortByIndex, field.SortDescending));
            Assert.Equal((0, false), (copy.CustomFields[1].FieldValue.SortByIndex, copy.CustomFields[1].FieldValue.SortDescending));
        }

        [Fact]
        public void WorkOrderFilter_CheckNullsRefillsPartsOnSharedSort()
        {
            var filter = new WorkOrderFilter { WOStatus = null, Source = null };
            filter.WOType.WOTypeName = null;

            // CheckNulls recreates the parts set to null; the three AddToSortBy calls then get 0,
            // 1 and 2, so the parts share one sort counter, and WOType still reports filters after
            // a JSON round trip while the untouched WOUser reports none.
            filter.CheckNulls();
            filter.WOStatus.StatusName.AddToSortBy();
            filter.Source.AssetName.AddToSortBy();
            filter.WOType.WOTypeName.AddToSortBy();

            Assert.Equal(new[] { 0, 1, 2 }, new[] { filter.WOStatus.StatusName.SortByIndex, filter.Source.AssetName.SortByIndex,
                filter.WOType.WOTypeName.SortByIndex });
            Assert.True(JsonConvert.DeserializeObject<WorkOrderFilter>(filter.ToString()).WOType.AnyFilters);
            Assert.False(filter.WOUser.AnyFilters);
        }

        [Fact]
        public void GuidFilter_ClearsOnUnparsableText()
        {
            var filter = new GuidFilter(new SortOptions());
            filter.SetValue(Guid.NewGuid());
            // Text that does not parse as a Guid clears the value set before it.
            filter.SetValue("abc");

            Assert.False(filter.IsValueSet);
        }

        [Theory]
        [InlineData(0, 20, -3, 1)]
        [InlineData(5000, 1000, 7, 7)]
        [InlineData(50, 50, 0, 1)]
        public void PageOptions_KeepsSizeAndNumberInBounds(int size, int expectedSize, int number, int expectedNumber)
        {
            // A size of 0 becomes 20 and 5000 is cut to 1000 while 50 is kept; page numbers below
            // 1 become 1.
            var page = new PageOptions { PageSize = size, PageNumber = number };

            Assert.Equal((expectedSize, expectedNumber), (page.PageSize, page.PageNumber));
        }
    }
}
