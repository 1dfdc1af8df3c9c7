// Stands in for the Android build's generated resource designer (_Microsoft.Android.Resource.Designer).
// The app declares no Android resource ids, so the constant class is empty.
namespace _Microsoft.Android.Resource.Designer
{
    public class ResourceConstant
    {
    }
}
