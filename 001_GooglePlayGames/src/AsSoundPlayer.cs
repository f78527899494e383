/// <summary>
/// Sound effect playing modes, passed to AsSoundManager.playSe as the exclusive frame count. ALL_STOP
/// keeps the usual two frames in which the same effect is not started again.
/// </summary>
public static class AsSoundPlayer
{
	public const int SE_THREAD_TYPE_ALL_STOP = 2;
}
