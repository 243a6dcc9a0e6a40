/// <summary>
/// One ride's outcome. A laptime above 100000 means not ridden yet.
/// </summary>
[System.Serializable]
public class RidingResult
{
	public float laptime = 999999;
	public int numCorrectGates;
	public int numWrongGates;
}
