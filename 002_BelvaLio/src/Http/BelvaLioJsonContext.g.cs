namespace BelvaLio.Http
{
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::System.Collections.Generic.IEnumerable<global::SOLRELIO.GalreVik.Mobile.Common.Dtos.ArticleListItemDto>))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::System.Collections.Generic.IList<global::BelvaLio.Models.ArtLotStockListItem>))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::SOLRELIO.GalreVik.Mobile.Common.Dtos.ArticleListItemDto))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BelvaLio.Models.CreateInventDto))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BelvaLio.Models.InvGroup))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BelvaLio.Models.ArtLotStockListItem))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BelvaLio.Models.InventArtLotStock))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BelvaLio.Models.InventArtToCloseBundle))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BelvaLio.Models.InventPosStats))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BelvaLio.Models.InventStats))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BelvaLio.Models.InventStockCasierListItem))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::System.Collections.Generic.IList<global::BelvaLio.Models.InventStockCasierListItem>))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BelvaLio.Models.InventStockCasierStats))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BelvaLio.Models.InvGroupStatus))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BelvaLio.Models.LocalStore))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BelvaLio.Models.CloseCasierDto))]
    public partial class BelvaLioJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
