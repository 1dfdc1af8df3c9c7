namespace SOLRELIO.GalreVik.Mobile.Common.Dtos
{
    //Custom class instead of 'Microsoft.AspNetCore.JsonPatch.Operations' to avoid hard coupling.
    public class JsonPatchOperationDto
    {
        /// <summary>
        /// Defaults to "replace", so set Op explicitly for other operations.
        /// </summary>
        public string Op { get; set; } = "replace";

        public string Path { get; set; } = string.Empty;

        public object Value { get; set; }
    }
}
