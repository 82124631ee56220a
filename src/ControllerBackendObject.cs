/// <summary>
/// Holds a serializable record of an identifier, a 2D position and a timestamp. Every constructor
/// chains into the full one, which rounds each coordinate to two decimals and converts the
/// timestamp to UTC. Overloads that omit values default the identifier to 0 and the timestamp to
/// DateTime.Now.
/// </summary>
[System.Serializable]
public class ControllerBackendObject {

	// unique identifier to the child data
	public int identifier;
	
	// world positions
	public float xPosition;
	public float yPosition;

	// time stamp in utc
	public System.DateTime purchaseTimeStamp;

	public ControllerBackendObject() {}

	public ControllerBackendObject( float xPosition, float yPosition ) : this( xPosition, yPosition, 0 )
	{}

	public ControllerBackendObject( float xPosition, float yPosition, int identifier ) : this( new UnityEngine.Vector2(xPosition, yPosition), identifier, System.DateTime.Now )
	{}

	public ControllerBackendObject( float xPosition, float yPosition, int identifier, System.DateTime purchaseTimeStamp ) : this( new UnityEngine.Vector2(xPosition, yPosition), identifier, purchaseTimeStamp )
	{}	

	// full constructor with default time-stamp
	public ControllerBackendObject( UnityEngine.Vector2 position ) : this( position, 0 )
	{}

	// constructor with default time-stamp
	public ControllerBackendObject( UnityEngine.Vector2 position, int identifier ) : this( position, identifier, System.DateTime.Now )
	{}

	// generic constructor for any controller object
	public ControllerBackendObject( ControllerBackendObject cbo ) : this( new UnityEngine.Vector2(cbo.xPosition, cbo.yPosition), cbo.identifier, cbo.purchaseTimeStamp )
	{}

	// full constructor
	public ControllerBackendObject( UnityEngine.Vector2 position, int identifier, System.DateTime purchaseTimeStamp )
	{
		// Rounds to two decimals within float precision, e.g. 3.14159 * 100 = 314.159, rounded to
		// 314, divided by 100 gives 3.14.
		this.xPosition = UnityEngine.Mathf.Round(position.x * 100.0f)/100.0f;

		this.yPosition = UnityEngine.Mathf.Round(position.y * 100.0f)/100.0f;

		this.identifier = identifier;
		// A timestamp of Unspecified kind is treated as local time; one already in Utc is left
		// unchanged.
		this.purchaseTimeStamp = purchaseTimeStamp.ToUniversalTime();
	}
}
