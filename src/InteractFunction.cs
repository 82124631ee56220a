// called when an Interactable is touched; set used to true if the touch was taken
public delegate void InteractFunction(MouseTouchState mouseTouchState, ref bool used);
