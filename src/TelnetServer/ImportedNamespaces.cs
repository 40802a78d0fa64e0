// Server.cs imports these namespaces; nothing in them is used, so they are declared empty.
namespace Common
{
}

namespace PN
{
}
