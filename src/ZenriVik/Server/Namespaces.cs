// Namespaces of the game's server messages and requests that files import but whose types the first
// commit does not have (SaveFileIOManagerGooglePlay.cs).
namespace ZenriVik.Server.Messages { }
namespace ZenriVik.Server.Requests { }
