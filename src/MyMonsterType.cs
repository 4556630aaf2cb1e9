/// <summary>
/// Lists four monster kinds; three share names with Scenes' prefabs.
/// </summary>
public enum MyMonsterType
{
	MainType,
	Biggy,
	Peon,
	Speeder
}
