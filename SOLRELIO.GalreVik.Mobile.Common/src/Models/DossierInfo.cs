/*
 * Settings of one dossier read by the app: names, decimal counts for documents, quantities and
 * unit prices, and which of stock and casier codes are in use. It also holds flags for parcels,
 * DPA and inventory warnings.
 */
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;

namespace SOLRELIO.GalreVik.Mobile.Common.Models;

public class DossierInfo
{
    public string NomAbrege { get; set; } = string.Empty;
    public string Denomination { get; set; } = string.Empty;
    public int NbrPos { get; set; }
    public short DecimalesDoc { get; set; }
    public short DecimalesQu { get; set; }
    public short DecimalesPU { get; set; }
    public bool UseCodeStock { get; set; }
    public bool UseCodeCasier { get; set; }
    public bool DocCliUseNombreColis { get; set; }
    public bool DocFouUseNombreColis { get; set; }
    public bool UseDpaDocInStock { get; set; }
    public bool UseDpaDocPA { get; set; }
    public int InventWarningQuGapMin { get; set; }
    public bool CheckIfTierWithMultipleOpenedPrp { get; set; }
}
