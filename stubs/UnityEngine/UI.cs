// Stand-in for Unity's UnityEngine.UI namespace, empty: the project imports it but uses NGUI (engine stand-in; see README).
namespace UnityEngine.UI
{
    internal static class Placeholder
    {
    }
}
