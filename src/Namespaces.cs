// Namespaces of the game that scripts import at the top level; see ZenriVik/Namespaces.cs.
namespace LTBreadGame { }
namespace UI { }
