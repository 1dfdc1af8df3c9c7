/*
 * Names a resource to print by id and type, both strings defaulting to empty.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Dtos
{
    public class PrintJobDto
    {
        public string ResourceId { get; set; } = string.Empty;

        public string ResourceType { get; set; } = string.Empty;
    }
}
