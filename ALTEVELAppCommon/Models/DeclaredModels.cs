namespace ALTEVEL.App.Common.Models
{
    // Types named only by service interfaces that nothing implements or calls; declared so that
    // those interfaces compile.
    public class SelectableAsset { }
    public class Asset { }
    public class CostCenter { }
    public class AssetCondition { }
    public class ToolCribRate { }
    public class MeterTitle { }
    public class AssetFilters { }
    public class Breadcrumb { }
    public class SelectableAddress { }
    public class AddressItems { }
    public class InitializationItems { }
    public class MobileInitializationFilterOptions { }
    public class FieldTitle { }
    public class Culture { }
    public class WOType { }
    public class AuditLog { }
}
