/*
 * Nine anchor positions; TopLeft is set to 0, so it shares its value with None.
 */
namespace WELREVEL
{
	enum Align
	{
		None,
		TopLeft = 0,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}
}
