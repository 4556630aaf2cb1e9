/// <summary>
/// Lists ten level states, from Init to Continue.
/// </summary>
public enum LevelState
{
	Init,
	Play,
	PauseDialog,
	RoundCompletedDialog,
	TutoriaDialog,
	FBShare,
	GameOverLabel,
	GameOverMenu,
	Restart,
	Continue
}
