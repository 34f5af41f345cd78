// Stand-in for TextMesh Pro (TMPro): src only imports the namespace and takes no type from it, so this holds an internal marker.
namespace TMPro { internal static class NamespaceMarker { } }
