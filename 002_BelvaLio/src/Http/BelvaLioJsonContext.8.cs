using SOLRELIO.GalreVik.Mobile.Common.Dtos;
using BelvaLio.Models;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace BelvaLio.Http
{
    [JsonSerializable(typeof(IEnumerable<ArticleListItemDto>))]
    [JsonSerializable(typeof(ArticleListItemDto))]
    [JsonSerializable(typeof(CreateInventDto))]
    [JsonSerializable(typeof(InvGroup))]
    [JsonSerializable(typeof(IList<ArtLotStockListItem>))]
    [JsonSerializable(typeof(ArtLotStockListItem))]
    [JsonSerializable(typeof(InventArtLotStock))]
    [JsonSerializable(typeof(InventArtToCloseBundle))]
    [JsonSerializable(typeof(InventPosStats))]
    [JsonSerializable(typeof(InventStats))]
    [JsonSerializable(typeof(InventStockCasierListItem))]
    [JsonSerializable(typeof(IList<InventStockCasierListItem>))]
    [JsonSerializable(typeof(InventStockCasierStats))]
    [JsonSerializable(typeof(InvGroupStatus))]
    [JsonSerializable(typeof(LocalStore))]
    [JsonSerializable(typeof(CloseCasierDto))]
    public partial class BelvaLioJsonContext : JsonSerializerContext
    {
    }
}
