/*
 * Paging settings with page 1 and size 20 as defaults, and the size capped at 1000.
 */
namespace ALTEVEL.Domain.QueryableFilter
{
	public class PageOptions
	{
		private const int MaxAllowedPageSize = 1000;
		private const int DefaultPageSize = 20;
		private const int DefaultPageNumber = 1;
		private int _pageNumber;
		private int _pageSize;

		public PageOptions()
		{
			_pageNumber = DefaultPageNumber;
			_pageSize = DefaultPageSize;
		}

		public int PageNumber
		{
			// Stores any value, but reads 0 or a negative number as page 1.
			get { return _pageNumber <= 0 ? DefaultPageNumber : _pageNumber; }
			set { _pageNumber = value; }
		}

		public int PageSize
		{
			get { return _pageSize; }
			set
			{
				// Clamps on write: 0 becomes 20, 5000 becomes 1000.
				if (value < 1) _pageSize = DefaultPageSize;
				else if (value > MaxAllowedPageSize)
					_pageSize = MaxAllowedPageSize;
				else _pageSize = value;
			}
		}
	}
}
