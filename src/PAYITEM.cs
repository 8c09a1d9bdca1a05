/// <summary>
/// Eleven values from 0 to 10, numbered in declaration order.
/// </summary>
public enum PAYITEM
{
	scene1,
	scene2,
	coins12w,
	coins18w,
	coins4w,
	coins8w,
	glodawp,
	defence,
	coins1wgift,
	biggift,
	activate
}
