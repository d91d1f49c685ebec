namespace ALTEVEL.Domain.QueryableFilter.Filters.WorkCategoryFilter
{
	public class WorkCategoryFilterOptions : FilterOptionsBase
	{
		/// <summary>
		/// Initializes a new instance of the WorkCategoryFilterOptions class.
		/// </summary>
		public WorkCategoryFilterOptions()
		{

		}

        public bool PopulateDepartments { get; set; }
        /// <summary>
        /// Custom fields are loaded by default, and departments are not.
        /// </summary>
        public bool PopulateCustomFields { get; set; } = true;
    }
}
