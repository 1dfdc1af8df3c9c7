namespace SOLRELIO.GalreVik.Mobile.Common.Dtos;

/// <summary>
/// sign in request dto
/// </summary>
public record SignInRequestDto(string UserName, string Password);
