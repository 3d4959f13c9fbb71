/// <summary>
/// Chooses which countdown a TimerView shows: the bonus or the wheel.
/// </summary>
public enum ETimer
{
    bonus,
    wheel_of_fortune,
}
