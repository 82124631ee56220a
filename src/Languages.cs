/// <summary>
/// Six language choices, English first with value zero, Turkish last.
/// </summary>
public enum Languages {
	English,
	Danish,
	Swedish,
	Norwegian,
	German,
	Turkish
}
