// Engine.Input.Controls: imported by LTUser; the first commit holds no type of it.
namespace Engine.Input.Controls
{
}
