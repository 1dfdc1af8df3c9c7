/*
 * One ventilation element with id, code and label; ToString shows code and label through
 * FormatHelper.ElementVentilText.
 */
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;

namespace SOLRELIO.GalreVik.Mobile.Common.Models;

public class ElementVentil
{
    public Guid Id { get; set; }
    public string Code { get; set; } = string.Empty;
    public string Libelle { get; set; } = string.Empty;

    public override string ToString()
    {
        return FormatHelper.ElementVentilText(Code, Libelle);
    }
}
