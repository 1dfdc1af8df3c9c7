/*
 * Exposes the Android resource designer constants under the BelvaLio namespace.
 */
namespace BelvaLio
{
    public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
    {

    }
}
