/// <summary>
/// Sound ids passed to SoundPlayer.Play, such as a gate's pass and fail sounds.
/// </summary>
public enum ESound
{
	None,
	OpenWheelchair,
	NailCollect02,
	GatePassed,
	GateFailed
}
