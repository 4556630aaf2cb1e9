/// <summary>
/// Lists three monster states: run, damaged and die.
/// </summary>
public enum MonsterState
{
	run,
	damaged,
	die
}
