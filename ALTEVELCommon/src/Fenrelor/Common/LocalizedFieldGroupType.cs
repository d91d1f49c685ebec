namespace Fenrelor.Common
{
    /// <summary>
    /// Declared in the Fenrelor.Common namespace rather than the ALTEVEL one. Stored as a short, with
    /// None at zero; the other values follow declaration order, so new groups go at the end.
    /// </summary>
    public enum LocalizedFieldGroupType : short
    {
        None,
        Region,
        Site,
        Department,
        Role,
        CostCenter,
        Category,
        Location,
        Supplier,
        AssetCondition,
        AssetStatus,
        Criticality,
        MeterType,
        MeasurementUnit,
        POStatus,
        WOStatus,
        WOType,
        Priority,
        Problem,
        Cause,
        TaskCategory,
        ProjectStatus,
        UserPayRate,
        SafetyProgram,
        SPCategory,
        InspectionStatus,
        InspectionCategory,
        IncidentType,
        IncidentCause,
        ChartCategory,
        Chart,
        ReportCategory,
        Report,
        UserStatus,
        IndicatorCategory,
        Indicator,
        Solution,
        LocationCondition,
        LocationStatus,
        SPStatus,
        WorkShift,
        WorkType,
        ProjectType,
        PurchaseType,
        TransactionType
    }
}
