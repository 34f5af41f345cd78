// Stand-in for DOTween (DG.Tweening): src only imports the namespace (no DO* call, no type), so this holds an internal marker.
namespace DG.Tweening { internal static class NamespaceMarker { } }
