/// <summary>
/// A monster house that hands out its RopeGrapper, adding one on first use if it is missing.
/// </summary>
public class ThiefHouse : MonsterHouse {

	RopeGrapper _ropeGrapper;
	public RopeGrapper ropeGrapper {
		get {
			if (_ropeGrapper == null) {
				_ropeGrapper = GetComponent<RopeGrapper>();
				if (_ropeGrapper == null) {
					_ropeGrapper = gameObject.AddComponent<RopeGrapper>();
				}
			}
			return _ropeGrapper;
		}
	}
}
