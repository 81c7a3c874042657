/// <summary>
/// Random lets the transitioner pick one of the other values.
/// </summary>
public enum TransitionDirection { Horizontal, Vertical, Random }
public enum TransitionStartCorner { TopLeft, TopRight, BottomLeft, BottomRight, Random }
public enum TransitionStartSide { Top, Left, Bottom, Right, Random }
public enum TransitionType { In, Out }
