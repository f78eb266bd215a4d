/// <summary>
/// Room types; 0 to 11 follow the interior sprites in GUILink, the rest are nest parts.
/// </summary>
public enum RoomType {
	cemetery,
	workerbarracks,
	soldierbarracks,
	dronebarracks,
	foodstorage,
	materialstorage,
	guardpost,
	queen,
	maintenance,
	licefarm,
	mushroomfarm,
	nursery,
	nest,
	spawningpool,
	roomBase,
	pathTop,
	pathBottom,
	pathLeft,
	pathRight,
	obstacle
};
