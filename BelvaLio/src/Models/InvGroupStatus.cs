/*
 * Defines three status values; Normal is the default, underlying value 0.
 */
namespace BelvaLio.Models;

public enum InvGroupStatus {
	Normal,
	Old,
	Expired
}
