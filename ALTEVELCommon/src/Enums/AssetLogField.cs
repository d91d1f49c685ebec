/*
 * Names the asset field that a log entry concerns. It is stored as a short whose value is the
 * declaration position, so inserting or reordering members would change what stored values mean.
 */
namespace ALTEVEL.Common.Enums
{
    public enum AssetLogField : short
    {
        Name,
        AssetNo,
        SerialNo,
        Make,
        Model,
        BarCode,
        RFID,
        PurchasePrice,
        PurchaseDate,
        PurchaseInvoiceNo,
        LifeTime,
        ReplacementCost,
        SalvageValue,
        WarrantyExpirationDate,
        IsToolCrib,
        LastCheckedOutDate,
        Note,
        WarrantyTitle,
        ToolCribNote,
        PurchaseNote,
        WarrantyNote,
        EmergencyNote,
        SafetyNote,
        TrainingNote,
        ShutdownProcedure,
        LOTOProcedure,
        EstimatedReplacementDate,
        Crew
    }
}
