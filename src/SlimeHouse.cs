/// <summary>
/// A monster house with no members beyond the door control.
/// </summary>
public class SlimeHouse : MonsterHouse {
}
