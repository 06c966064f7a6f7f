// Stand-in for the Stores namespace (a store plugin): the scripts only import it, written for this project.
namespace Stores
{
    internal static class StoresNamespace
    {
    }
}
