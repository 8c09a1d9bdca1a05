/// <summary>
/// Nine values from 0 to 8, where NULL, the last, is 8.
/// </summary>
public enum GUNS
{
	DESERTEAGLE,
	AK47,
	SG552,
	M4A1,
	MP5,
	AUG,
	P90,
	Grenades,
	NULL
}
