/// <summary>
/// The 29 letter types, char0 to char28, numbered 0 to 28; other code converts characters and
/// letter values into them by number.
/// </summary>
public enum CharType {
	char0 = 0, char1, char2, char3, char4, char5, char6, char7, char8, char9,
	char10, char11, char12, char13, char14, char15, char16, char17, char18, char19,
	char20, char21, char22, char23, char24, char25,
	char26, char27, char28
}
