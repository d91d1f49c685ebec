/*
 * Base state for field filters: a sort position and direction, and an OR flag. Sort positions are
 * drawn from a SortOptions object passed to the constructor, which collection filters also hand to
 * each child filter they create.
 */
using Newtonsoft.Json;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class BaseFieldTypeFilter
    {
        private int _sortByIndex;
        protected SortOptions _sortOptions;

        public BaseFieldTypeFilter(SortOptions sortOptions)
        {
            SortDescending = false;
            // An index of -1 means "not sorted"; SortBy tests for zero or more.
            _sortByIndex = -1;
            // A null SortOptions is replaced by a fresh one, so this filter's indices are then
            // shared with nothing else.
            _sortOptions = sortOptions ?? new SortOptions();
            this.IsOrConditional = false;
        }

        public bool SortDescending { get; set; }
        public bool IsOrConditional { get; set; }

        public int SortByIndex
        {
            get
            {
                return _sortByIndex;
            }
            set
            {
                // Keeps the shared FilterIndex at the highest index assigned so far. For example,
                // setting 3 while FilterIndex is 1 raises it to 3, while setting 0 leaves it at 1.
                if (value > _sortOptions.FilterIndex)
                {
                    _sortOptions.FilterIndex = value;
                }

                _sortByIndex = value;
            }
        }

        public void AddToSortBy(bool sortDescending = false)
        {
            // Each call takes the next index from the shared SortOptions, so the order of calls
            // across filters sharing that object decides which index each one gets.
            SortByIndex = _sortOptions.GetNextSortIndex();
            SortDescending = sortDescending;
        }

        [JsonIgnore]
        public bool SortBy => SortByIndex >= 0;

        [JsonIgnore]
        public virtual bool IsValueSet { get; protected set; } = false;
    }
}
