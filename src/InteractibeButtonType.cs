/// <summary>
/// Three conditions that game-over buttons use as their ButtonType.
/// </summary>
public enum InteractibeButtonType
{
	HasTries,
	HasContinues,
	NoContinues
}
