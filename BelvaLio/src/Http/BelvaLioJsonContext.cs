#pragma warning disable SYSLIB1222

using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using SOLRELIO.GalreVik.Mobile.Common.Dtos;
using BelvaLio.Models;


namespace BelvaLio.Http;

[JsonSerializable(typeof(ArticleListItemDto))]
[JsonSerializable(typeof(IEnumerable<ArticleListItemDto>))]
[JsonSerializable(typeof(CreateInventDto))]
[JsonSerializable(typeof(InvGroup))]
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
[JsonSerializable(typeof(IList<ArtLotStockListItem>))]
[JsonSerializable(typeof(JsonPatchOperationDto[]))]
[JsonSerializable(typeof(PatchStockCasierValue))]
public partial class BelvaLioJsonContext : JsonSerializerContext
{
}
