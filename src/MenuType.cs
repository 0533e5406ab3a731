/// <summary>
/// Menu screens the game can show, from start to credits.
/// </summary>
public enum MenuType
{
	Start, Setup, Settings, Paused, Credits
}
