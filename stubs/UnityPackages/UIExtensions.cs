// Stand-in for the Unity UI Extensions package: src/ only imports its namespace and calls nothing in it.
namespace UnityEngine.UI.Extensions
{
    internal static class UIExtensionsNamespace
    {
    }
}
