// holds the letters the thief brings home on a rope
public class ThiefHouse : MonsterHouse {

	public RopeGrapper ropeGrapper {
		get { return GetComponent<RopeGrapper>() ?? gameObject.AddComponent<RopeGrapper>(); }
	}
}
