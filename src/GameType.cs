/// <summary>
/// Two game types, Shared and Single, as an enum.
/// </summary>
public enum GameType { Shared, Single }
