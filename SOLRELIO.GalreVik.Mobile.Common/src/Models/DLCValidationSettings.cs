/*
 * Two flags about DLC validation, one for PRP and one for CO.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Models;

public class DLCValidationSettings
{
    public bool ValidateInPRP { get; set; }
    public bool ValidateInCO { get; set; }
}
