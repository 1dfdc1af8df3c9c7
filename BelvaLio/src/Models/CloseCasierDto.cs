/*
 * Carries a stock and bin pair with a flag saying whether to close it.
 */
namespace BelvaLio.Models;

public class CloseCasierDto
{
    public string CodeStock { get; set; } = string.Empty;
    public string CodeCasier { get; set; } = string.Empty;
    public bool ToClose { get; set; }
}
