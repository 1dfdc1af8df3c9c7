namespace SOLRELIO.GalreVik.Mobile.Common.Models;

/// <summary>
/// Variant codes plus serial and lot numbers.
/// </summary>
public interface IVentilLot : IVentilation, ISerialLot
{
}
