/// <summary>
/// Four values from 0 to 3. StoreSetting, 0, is the default.
/// </summary>
public enum StoreState
{
	StoreSetting,
	StoreMedical,
	StoreCoins,
	StoreWeapons
}
