// ZenriVik.Input.Research.UserInput.Project.Scripts: imported by the key customisation scripts,
// MainOverlayFSM and Main; the first commit holds no type of it.
namespace ZenriVik.Input.Research.UserInput.Project.Scripts
{
}

// ZenriVik.LT and ZenriVik.MainMenu.Context: imported by MenuScreenNavigation (and PauseMenuController);
// ZenriVik.Debugging: imported by CustomisableKeyBindingButton and menu scripts. No type of them is in the first commit.
namespace ZenriVik.LT
{
}

namespace ZenriVik.MainMenu.Context
{
}

namespace ZenriVik.Debugging
{
}
