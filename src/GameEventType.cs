/// <summary>
/// Kinds of event passed to GameEventDetector.OnEventInvoke; only OnStageJump exists.
/// </summary>
public enum GameEventType
{
    OnStageJump
}
