/*
 * Adds an IdePos identifier to the shared inventory counters and progress logic.
 */
namespace BelvaLio.Models;

public class InventPosStats : InventStats
{
    public int IdePos { get; set; }
}
