/*
 * Holds a server access status and optional message set by the constructor; IsValid holds only for
 * Valid.
 */
namespace SOLRELIO.GalreVik.Mobile.Common;

public class ServerAccessResult
{
  public ServerAccessStatus Status { get; private set; }
  public string? Message { get; private set; }

  public bool IsValid => Status == ServerAccessStatus.Valid;


  public ServerAccessResult(ServerAccessStatus status, string? message)
  {
    Status = status;
    Message = message;
  }
}
