/*
 * Restricts results to a list of site ids. ApplySiteIdsFilter switches the restriction on, and
 * IncludeNullSiteIds is a separate flag. Both flags start false and the list starts empty.
 */
using System.Collections.Generic;

namespace ALTEVEL.Domain.QueryableFilter.FieldTypeFilters
{
    public class SiteIdsFilter
    {
        private List<int> _siteIds;

        public SiteIdsFilter()
        {
            ApplySiteIdsFilter = false;
            IncludeNullSiteIds = false;
            CheckNulls();
        }

        public void CheckNulls()
        {
            _siteIds = _siteIds ?? new List<int>();
        }

        public List<int> SiteIds
        {
            get { return _siteIds; }
            set
            {
                _siteIds = value;
                // Assigning any list, even an empty one or null, turns ApplySiteIdsFilter on. If
                // null may have been assigned, call CheckNulls afterwards to restore an empty
                // list.
                ApplySiteIdsFilter = true;
            }
        }

        public bool ApplySiteIdsFilter { get; set; }

        public bool IncludeNullSiteIds { get; set; }
    }
}
