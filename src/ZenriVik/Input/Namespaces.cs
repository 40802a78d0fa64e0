// ZenriVik.Input.Research.UserInput.Project.Scripts: imported by the key customisation scripts,
// MainOverlayFSM and Main; the first commit holds no type of it.
namespace ZenriVik.Input.Research.UserInput.Project.Scripts
{
}
