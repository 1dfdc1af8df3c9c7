namespace SOLRELIO.GalreVik.Mobile.Common.Dtos
{
    //Value sent by the server while sending a JsonPatchOperation confirming stock and casier changes
    public class PatchStockCasierValue
    {
        /// <summary>
        /// Codes returned in a patch Value; they may need Normalize before being compared.
        /// </summary>
        public string CodeStock { get; set; } = string.Empty;

        public string CodeCasier { get; set; } = string.Empty;
    }
}
