namespace BelvaLio.Http
{
    // Source-generated serializer context: only the types listed here get compile-time metadata,
    // so a new request or response shape must be added as its own attribute or serializing it
    // through this context fails at run time. Collections are separate entries from their element
    // types, and the declared interface (IEnumerable versus IList) must match the type requested
    // at the call site. The class stays partial because the generator supplies its body.
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.IEnumerable<global::SOLRELIO.GalreVik.Mobile.Common.Dtos.ArticleListItemDto>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.IList<global::BelvaLio.Models.ArtLotStockListItem>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::SOLRELIO.GalreVik.Mobile.Common.Dtos.ArticleListItemDto))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::BelvaLio.Models.CreateInventDto))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::BelvaLio.Models.InvGroup))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::BelvaLio.Models.ArtLotStockListItem))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::BelvaLio.Models.InventArtLotStock))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::BelvaLio.Models.InventArtToCloseBundle))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::BelvaLio.Models.InventPosStats))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::BelvaLio.Models.InventStats))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::BelvaLio.Models.InventStockCasierListItem))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.IList<global::BelvaLio.Models.InventStockCasierListItem>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::BelvaLio.Models.InventStockCasierStats))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::BelvaLio.Models.InvGroupStatus))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::BelvaLio.Models.LocalStore))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::BelvaLio.Models.CloseCasierDto))]
    public partial class BelvaLioJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
