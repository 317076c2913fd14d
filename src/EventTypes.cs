/// <summary>
/// Event kinds paired by TerminalManager; None marks an unmapped dropdown index.
/// </summary>
public enum EventTypes
{
	Windmills,
	App,
	Kraken,
	Rotate,
	Quit,
	Tickle,
	None
}
