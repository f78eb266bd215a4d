/// <summary>
/// Side of a neighbouring chamber; the values 0 to 3 index the route arrays (top, right, down, left).
/// isUp is another name for isTop.
/// </summary>
public enum Direction {
	isTop,
	isRight,
	isDown,
	isLeft,
	notANeighbor,
	isUp = isTop
};
