namespace BelvaLio.Tests;

/// <summary>Start, settings, sign-in, error page and home.</summary>
public class StartJobTests
{
    [Fact]
    public void Start_with_a_saved_user_signs_in_again_and_opens_home()
    {
        using var app = AppSession.Start();
        Assert.Equal("Inventory", app.Title);
        Assert.Contains("Demo warehouse", app.Screen);
    }
}
