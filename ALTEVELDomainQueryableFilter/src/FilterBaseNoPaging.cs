using Newtonsoft.Json;

namespace ALTEVEL.Domain.QueryableFilter
{
	/// <summary>
	/// Base class to handle all Filter classes
	/// </summary>
	public class FilterBaseNoPaging
	{
		/// <summary>
		/// Initializes a new instance of the FilterBaseNoPaging class.
		/// </summary>
		public FilterBaseNoPaging()
		{
			// Subclasses pass this instance to their field filters, so sort indexes are counted
			// across all of their columns.
			Sort = new SortOptions();
		}
		/// <summary>
		/// Converts the filter to a JSon string
		/// </summary>
		public override string ToString()
		{
			// Newtonsoft also writes public get-only properties, so SortedColumnCount appears in
			// the JSON output.
			return JsonConvert.SerializeObject(this);
		}

		public SortOptions Sort { get; set; }
		/// <summary>
		/// Number of columns that have been given a sort index, derived from the highest filter index assigned.
		/// </summary>
		public int SortedColumnCount { get => Sort.FilterIndex + 1; }
		public LogicalConditionTypes FilterLogicalConditionType { get; set; }


	}
}
