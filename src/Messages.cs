/// <summary>
/// Message numbers posted through MessageKit. PlayerDie reports a win, LoserAcknowledged a loss.
/// </summary>
public static class Messages
{
    public const int AudienceCheer = 20;
    public const int StartHinting = 21;
    public const int RoundOver = 22;
    public const int PlayerDie = 30;
    public const int LoserAcknowledged = 31;
    public const int AddPoint = 32;
}

public static class MessageKitMessages
{
    public const int TimeRunningOut = 21;
    public const int TimeUp = 23;
}

public static class MessageType
{
    public const int Score = 32;
    public const int StartCameraFollow = 40;
    public const int EndCameraFollow = 41;
}
