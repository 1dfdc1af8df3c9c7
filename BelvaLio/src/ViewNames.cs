/*
 * Holds compile-time string constants naming the application's views, most formed by interpolating
 * the member's own name with nameof and appending "Page".
 */
namespace BelvaLio {
    public static class ViewNames {
        public const string Start = "StartPage";

        /// <summary>
        /// nameof yields the member's own name, so this value is "ErrorPage"; renaming the member
        /// changes the string.
        /// </summary>
        public const string Error = $"{nameof( Error )}Page";
        public const string Login = $"{nameof( Login )}Page";
        public const string AppSettings = $"{nameof( AppSettings )}Page";

        public const string Home = $"{nameof( Home )}Page";

        public const string Casier = $"{nameof( Casier )}Page";

        /// <summary>
        /// Spelled out literally, so the value differs from the member name and a rename leaves it
        /// unchanged.
        /// </summary>
        public const string BrowseCasiers =
            "BrowseInvCasiersPage";

        public const string CasierContent = $"{nameof( CasierContent )}Page";

        public const string Article = $"{nameof( Article )}Page";
        /// <summary>
        /// Ends in "View" rather than "Page".
        /// </summary>
        public const string ArticleDetails = "ArticleDetailsView";
        public const string CloseArticle = "CloseArticlePage";

        public const string BrowseArticles =
            $"{nameof( BrowseArticles )}Page";

        public const string AssociateCodeBar =
            $"{nameof( AssociateCodeBar )}Page";

        public const string CreateArticle =
            "CreateArticlePage";

        /// <summary>
        /// Uses nameof(Home), so its value is "HomePage", the same string as Home.
        /// </summary>
        public const string AppHome = $"{nameof( Home )}Page";
    }
}
