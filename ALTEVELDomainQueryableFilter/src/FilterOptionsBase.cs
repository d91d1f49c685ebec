/*
 * Result options shared by filters: a total item count, a count mode defaulting to NoCount,
 * IgnoreUserPermissions off and HtmlTag defaulting to Remove.
 */
using ALTEVEL.Common.Enums;

namespace ALTEVEL.Domain.QueryableFilter
{
	public class FilterOptionsBase
	{
		public int TotalItems { get; set; }

		public ObjectCountOption TotalObjectCountOption { get; set; } = ObjectCountOption.NoCount;

		public bool IgnoreUserPermissions { get; set; } = false;

		public bool RemoveHtmlTag { get; set; }
		public HtmlTagAction HtmlTag { get; set; } = HtmlTagAction.Remove;
	}
}
