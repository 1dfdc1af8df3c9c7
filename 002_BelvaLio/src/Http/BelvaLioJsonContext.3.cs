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
    [JsonSerializable(typeof(ArtLotStockListItem))]
    [JsonSerializable(typeof(InventArtLotStock))]
    [JsonSerializable(typeof(InventArtToCloseBundle))]
    [JsonSerializable(typeof(InventPosStats))]    
    [JsonSerializable(typeof(InventStats))]    
    [JsonSerializable(typeof(InventStockCasierListItem))]    
    [JsonSerializable(typeof(InventStockCasierStats))]    
    [JsonSerializable(typeof(InvGroupStatus))]
    [JsonSerializable(typeof(LocalStore))]
    [JsonSerializable(typeof(CloseCasierDto))]
    [JsonSerializable(typeof(IList<InventStockCasierListItem>))]
    [JsonSerializable(typeof(IList<ArtLotStockListItem>))]
    public partial class BelvaLioJsonContext : JsonSerializerContext
    {
    }
}
