/// <summary>
/// Shared static pair holding the current game State and a preState value.
/// </summary>
public class GameState
{
	public enum State
	{
		Null,

		Prepare,
		Play,
		Crash,
		Recover,
		Over,

		Pause,
		UI,
		SaveMe,
		Tutorial,
		Shop,
		IN_ENTER_GAME
	}

	public static State preState;
	public static State state;
}
