using System.Collections.Generic;
using ALTEVEL.Domain.QueryableFilter;

namespace ALTEVEL.App.Common.Models
{
    /// <summary>
    /// A work order.
    /// </summary>
    public class WorkOrder
    {
        public long WorkOrderId { get; set; }
        public string WorkOrderNo { get; set; }
        public int SiteId { get; set; }
        public int WOTypeId { get; set; }
        public OriginUserInfo OriginUser { get; set; }
        public List<CustomField> CustomFields { get; set; }
    }

    /// <summary>
    /// A work order in the form of the second API version, which says how it is to be serialized.
    /// </summary>
    public class WorkOrderV2
    {
        public long WorkOrderId { get; set; }
        public string WorkOrderNo { get; set; }
        public SerializationOptions SerializationOptions { get; set; }
    }

    /// <summary>
    /// The work order as the edit form sends it.
    /// </summary>
    public class WorkOrderForEdit
    {
        public WorkOrder WorkOrder { get; set; }
    }

    /// <summary>
    /// The edited work order as an offline device sends it back.
    /// </summary>
    public class WorkOrderForSync
    {
        public WorkOrderForEdit WorkOrderForEdit { get; set; }
    }

    /// <summary>
    /// A work order made ready for offline use in one culture.
    /// </summary>
    public class WorkOrderForDownload
    {
        public WorkOrder WorkOrder { get; set; }
        public string CultureName { get; set; }
    }

    /// <summary>
    /// A custom field and its value; FieldIndex is its place on the form.
    /// </summary>
    public class CustomField
    {
        public int? FieldIndex { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// The custom fields of one record type, with the work order's values when one was given.
    /// </summary>
    public class WorkOrderCustomFields
    {
        public long? WorkOrderId { get; set; }
        public List<CustomField> CustomFields { get; set; }
    }

    /// <summary>
    /// The user a work order was raised for.
    /// </summary>
    public class OriginUserInfo
    {
        public int UserId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A status a work order can take.
    /// </summary>
    public class WorkOrderStatuses
    {
        public int WOStatusId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// What the edit form needs besides the work order itself.
    /// </summary>
    public class WorkOrderBasicDatas
    {
        public long WorkOrderId { get; set; }
        public List<WoTypeDomainModel> WoTypes { get; set; }
    }

    /// <summary>
    /// A work order type of a site.
    /// </summary>
    public class WoTypeDomainModel
    {
        public int WOTypeId { get; set; }
        public int SiteId { get; set; }
        public string Name { get; set; }
    }

    public class WOTask
    {
        public int TaskId { get; set; }
        public long WorkOrderId { get; set; }
        public string Name { get; set; }
    }

    public class WOPart
    {
        public long WOPartId { get; set; }
        public long WorkOrderId { get; set; }
        public int PartId { get; set; }
    }

    public class WOLabor
    {
        public int WOLaborId { get; set; }
        public long WorkOrderId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Equipment used on a work order.
    /// </summary>
    public class WOToolCrib
    {
        public long WOToolCribId { get; set; }
        public long WorkOrderId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A file attached to a record.
    /// </summary>
    public class Medium
    {
        public long MediumId { get; set; }
        public string Name { get; set; }
    }

    public class MeterReading
    {
        public int MeterReadingId { get; set; }
        public long WorkOrderId { get; set; }
        public double Reading { get; set; }
    }
}
