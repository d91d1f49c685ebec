/*
 * Json.NET reads and writes these values by name, such as "NotAnd", instead of the number 2.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ALTEVEL.Domain.QueryableFilter
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LogicalConditionTypes
    {
        And = 0,
        Or = 1,
        NotAnd = 2,
        NotOr = 3
    }
}
