using System.Text.Json.Serialization;
using SOLRELIO.GalreVik.Mobile.Common.Dtos;
using SOLRELIO.GalreVik.Mobile.Common.Models;

namespace SOLRELIO.GalreVik.Mobile.Common.Web;

/// <summary>
/// Source-generated JSON serializer context for all types
/// used over HTTP between the server and its clients.
/// </summary>
[JsonSerializable(typeof(string))]
[JsonSerializable(typeof(bool))]
[JsonSerializable(typeof(Guid))]
[JsonSerializable(typeof(IList<Guid>))]
[JsonSerializable(typeof(IEnumerable<JsonPatchOperationDto>))]

// DTOs
[JsonSerializable(typeof(JsonPatchOperationDto))]
[JsonSerializable(typeof(PrintJobDto))]

// Models
[JsonSerializable(typeof(ArticleInfo))]
[JsonSerializable(typeof(SessionInfo))]
[JsonSerializable(typeof(DossierInfo))]
[JsonSerializable(typeof(CasierDto))]
[JsonSerializable(typeof(ArtIdRefVentilLot))]
[JsonSerializable(typeof(ArtLotStock))]
[JsonSerializable(typeof(ArticleCreateShort))]
[JsonSerializable(typeof(ArticleListItem))]
[JsonSerializable(typeof(GroupeVentil))]
[JsonSerializable(typeof(IList<CasierListItemDto>))]
[JsonSerializable(typeof(IList<ArticleListItemDto>))]
[JsonSerializable(typeof(IList<ElementVentil>))]
[JsonSerializable(typeof(IList<GroupeVentilListItem>))]
[JsonSerializable(typeof(IList<StockCasierQu>))]
[JsonSerializable(typeof(IList<SerialLotQu>))]

// Request DTOs
[JsonSerializable(typeof(SignInRequestDto))]
[JsonSerializable(typeof(ArtCleInfoDto))]
public partial class CommonJsonContext : JsonSerializerContext;
