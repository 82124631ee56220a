// the languages the localization files are built for
public enum Languages {
	English,
	Danish,
	Swedish,
	Norwegian,
	German,
	Turkish
}
