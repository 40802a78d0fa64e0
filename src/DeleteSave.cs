/// <summary>
/// Console command that asks the Steam service to delete save.dat and reports success without
/// checking the result.
/// </summary>
public class DeleteSave : ConsoleCommand
{
  public DeleteSave()
   : base()
  {
  }

  protected override Output Process(CommandParameters parameters)
  {
    ZenriVik.Services.Steam.SteamService steam = GameServices.Get<ZenriVik.Services.Steam.SteamService>();
    steam.DeleteFile("save.dat", null);

    return Output.Succeed("Attempted to delete save file.");
  }
}
