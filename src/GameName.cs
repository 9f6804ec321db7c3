// The games that share these scripts; the last character is the part's number.
public enum GameName
{
	OffroadI
}
