/// <summary>
/// What a cell holds; BombCross, BomboXX and Bomb3H3V are bombs that go off when killed.
/// </summary>
public enum BunType
{
	Empty = 0,
	Unknown = 1,
	Watermelon = 4,
	Apple = 5,
	Pear = 6,
	Grape = 7,
	Pitaya = 8,
	Strawberry = 9,
	Lemon = 10,
	Orange = 11,
	Plum = 12,
	HamiMelon = 13,
	Pomegranate = 14,
	Cherry = 15,
	BombCross = 16,
	BomboXX = 17,
	Bomb3H3V = 18
}
