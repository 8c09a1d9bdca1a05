/// <summary>
/// It has a single member, A, with the value 0.
/// </summary>
public enum CrossFireState
{
	A
}
