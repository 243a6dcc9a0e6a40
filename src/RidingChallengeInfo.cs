/// <summary>
/// Saved progress of one challenge for one horse kind.
/// </summary>
[System.Serializable]
public class RidingChallengeInfo
{
	public int id;
	public int numPlayed;
	public RidingResult best = new RidingResult();
	public RidingResult last = new RidingResult();
}
