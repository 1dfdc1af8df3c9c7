namespace SOLRELIO.GalreVik.Mobile.Common.Sys;
/// <summary>
///     Service that returns information about the device, OS and application
/// </summary>
public interface IEnvironmentService
{
    /// <summary>
    /// Return the device name
    /// </summary>
    public string MachineName { get; }
}
