/// <summary>
/// A screen of the menus that sets itself up each time it is shown.
/// </summary>
public interface IUIScreen
{
	void InitScreen();
}
