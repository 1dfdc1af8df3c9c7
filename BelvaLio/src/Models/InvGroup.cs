/*
 * Describes an inventory group by id, start and end dates, a new flag and status.
 */
namespace BelvaLio.Models;

public class InvGroup
{
    public int Id { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public bool IsNew { get; set; }
    public InvGroupStatus Status { get; set; }
}
