namespace ALTEVEL.Domain.QueryableFilter
{
	public class SortOptions
	{
		/// <summary>
		/// Initializes a new instance of the SortOptions class.
		/// </summary>
		public SortOptions()
		{
			// Starts at -1 so that the first GetNextSortIndex call returns 0.
			FilterIndex = -1;
		}

		public int FilterIndex { get; set; }

		/// <summary>
		/// Advances the filter index and returns the new value
		/// </summary>
		public int GetNextSortIndex()
		{
			FilterIndex++;
			return FilterIndex;
		}
	}
}
