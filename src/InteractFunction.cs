/// <summary>
/// The click handler's signature; handlers set used to true when they take the touch.
/// </summary>
public delegate void InteractFunction(MouseTouchState mouseTouchState, ref bool used);
