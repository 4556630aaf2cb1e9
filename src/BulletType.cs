/// <summary>
/// Names four bullet elements, numbered 0 to 3 in this order.
/// </summary>
public enum BulletType
{
	Air,
	Fire,
	Earth,
	Water
}
