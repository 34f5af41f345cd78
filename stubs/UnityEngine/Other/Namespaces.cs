// Stand-in for the UnityEngine namespaces that src only imports (SceneManagement, SocialPlatforms.GameCenter, Serialization, Assertions): one internal marker type each so that `using X;` compiles.
namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
namespace UnityEngine.SocialPlatforms.GameCenter { internal static class NamespaceMarker { } }
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }
namespace UnityEngine.Assertions { internal static class NamespaceMarker { } }
