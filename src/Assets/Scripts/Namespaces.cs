// Namespaces of the game's scripts that files import but whose types the first commit does not
// use (Assets.Scripts.Core.Constants is named only by an alias in InitialGameState.cs).
namespace Assets.Scripts.Core { }
namespace Assets.Scripts.Core.Constants { }
namespace Assets.Scripts.Utils { }
namespace Assets.Scripts.Tweening { }
namespace Assets.Scripts.Cinematic { }
namespace Assets.Scripts.Constants { }
namespace Assets.Scripts.GameComponents { }
