/*
 * Holds an image's raw bytes with its file name; Image starts null.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Models;

public class ArtImage
{
    public byte[] Image { get; set; }
    public string FileName { get; set; } = string.Empty;
}
