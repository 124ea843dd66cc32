public enum TANK_TYPE : byte {
	TANK = 1,
	AT_SPG = 2,
	SPG = 3
}
