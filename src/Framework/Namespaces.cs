// Namespaces of the game's own code that some files import and that hold nothing these files use.
namespace Assets.Scripts.Game.Components { }
namespace Assets.Scripts.Game.Extensions { }
namespace Assets.Scripts.Game.Util { }
namespace Assets.Scripts.Shop { }
namespace Assets.Scripts.UI.Brarimex { }
namespace Assets.Scripts.UI.Main { }
namespace BRARIMEX.Core.Deprecated.Extensions { }
namespace BRARIMEX.Core.Model.D { }
namespace BRARIMEX.Exceptions { }
namespace BRARIMEX.Lockit { }
namespace BrarimexCommon.UI { }
