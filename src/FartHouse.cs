/// <summary>
/// A kind of MonsterHouse with no behaviour of its own.
/// </summary>
public class FartHouse : MonsterHouse {
}
