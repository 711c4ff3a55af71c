/*
 * The stage being played and its game mode.
 */
using EvvafenStd;

public class StageManager : Singleton<StageManager>
{
	public class PlayData
	{
		public bool isStartGame;
		public bool isClear;
	}

	public int m_gameMode;
	PlayData playData = new PlayData();

	public PlayData GetPlayData()
	{
		return playData;
	}

	// Ends the started stage with its result.
	public void SetStageResult( bool isClear )
	{
		playData.isClear = isClear;
		playData.isStartGame = false;
	}
}
