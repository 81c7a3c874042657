/// <summary>
/// Three spiral direction choices: Clockwise, CounterClockwise, or Random.
/// </summary>
public enum SpiralDirection { Clockwise, CounterClockwise, Random }
