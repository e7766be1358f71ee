/// <summary>
/// How an enemy sees its target; the brains react when it changes.
/// </summary>
public enum TargetState {
    Inaccessable,
    Visible,
    Accessable,
    Near,
    FirstRadius,
    SecondRadius
}
