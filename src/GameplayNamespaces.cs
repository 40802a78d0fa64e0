// Namespaces that the checkpoint, collectable and HUD scripts import and use no types of; see Namespaces.cs.
namespace Quaneto.WallBreaks { }
namespace Gameplay { }
namespace Gameboard { }
namespace LunkerTools { }
