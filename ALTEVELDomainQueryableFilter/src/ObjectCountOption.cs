/*
 * JSON carries these options by name; their implicit numbers run 0 to 3 in declaration order, so
 * reordering members changes them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ALTEVEL.Domain.QueryableFilter
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ObjectCountOption
    {
        TotalObjectCount,
        PagePlusOne,
        SetToTotalItems,
        NoCount
    }
}
