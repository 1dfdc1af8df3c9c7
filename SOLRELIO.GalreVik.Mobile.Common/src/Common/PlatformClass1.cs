namespace Common;

/// <summary>
/// Holds no state and does nothing beyond construction.
/// </summary>
public class PlatformClass1
{
    public PlatformClass1()
    {
    }
}
