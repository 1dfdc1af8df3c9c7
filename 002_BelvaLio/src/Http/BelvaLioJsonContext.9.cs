using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using SOLRELIO.GalreVik.Mobile.Common.Dtos;
using BelvaLio.Models;
using Microsoft.Maui.Graphics;

namespace BelvaLio.Http
{
    [JsonSerializable(typeof(IEnumerable<ArticleListItemDto>))]
    [JsonSerializable(typeof(IList<ArtLotStockListItem>))]
    [JsonSerializable(typeof(ArticleListItemDto))]
    [JsonSerializable(typeof(CreateInventDto))]
    [JsonSerializable(typeof(Models.InvGroup))]
    [JsonSerializable(typeof(ArtLotStockListItem))]
    [JsonSerializable(typeof(Models.InventArtLotStock))]
    [JsonSerializable(typeof(InventArtToCloseBundle))]
    [JsonSerializable(typeof(InventPosStats))]
    [JsonSerializable(typeof(InventStats))]
    [JsonSerializable(typeof(InventStockCasierListItem))]
    [JsonSerializable(typeof(IList<InventStockCasierListItem>))]
    [JsonSerializable(typeof(InventStockCasierStats))]
    [JsonSerializable(typeof(Models.InvGroupStatus))]
    [JsonSerializable(typeof(Models.LocalStore))]
    [JsonSerializable(typeof(CloseCasierDto))]
    public partial class BelvaLioJsonContext : JsonSerializerContext
    {
    }
}
