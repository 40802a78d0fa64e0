// Namespaces of the engine layer that scripts import; see ZenriVik/Namespaces.cs.
namespace Engine.Activity { }
namespace Engine.Exceptions { }
namespace Engine.Storage { }
namespace Engine.Systems.Display.UserInterface { }
namespace Engine.Util { }
namespace Engine.Utilities { }
namespace Engine.Utility { }
