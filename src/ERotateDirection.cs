/// <summary>
/// Direction a reel turns in; None is rejected by UIBaraban.Generate.
/// </summary>
public enum ERotateDirection {
	None,
	Down,
	Up,
	Left,
	Right
}
