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

// Namespaces of the game that scripts import; the types the first commit uses from them are
// declared beside their users, and these declarations keep the imports valid where it uses none.
namespace ZenriVik.AI { }
namespace ZenriVik.API { }
namespace ZenriVik.Audio { }
namespace ZenriVik.Bot.Helper { }
namespace ZenriVik.Buffs { }
namespace ZenriVik.Business { }
namespace ZenriVik.Cameras { }
namespace ZenriVik.Data { }
namespace ZenriVik.Events { }
namespace ZenriVik.Localization { }
namespace ZenriVik.LTLevelPacks { }
namespace ZenriVik.MayDay { }
namespace ZenriVik.MayDay.Modes { }
namespace ZenriVik.MayDay.Signals { }
namespace ZenriVik.Menus { }
namespace ZenriVik.Progression { }
namespace ZenriVik.Project { }
namespace ZenriVik.Reporting { }
namespace ZenriVik.Serialization { }
namespace ZenriVik.Server.Analytics { }
namespace ZenriVik.Server.Messages { }
namespace ZenriVik.Server.Requests { }
namespace ZenriVik.Services.Localization { }
namespace ZenriVik.Services.Save.Data { }
namespace ZenriVik.Signals { }
namespace ZenriVik.Types { }
