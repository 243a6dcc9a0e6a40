using UnityEngine;

/// <summary>
/// Levels and ride ratings. Level n is reached at requiredXP[n]; challenge n unlocks there too.
/// </summary>
public static class XP
{
	public static int[] requiredXP = {0, 10, 30, 60, 100, 150, 210, 280, 360, 450};

	public static int GetLevelFromXp(int _xp)
	{
		int level = 0;
		while (level + 1 < requiredXP.Length && _xp >= requiredXP[level + 1])
		{
			level++;
		}
		return level;
	}

	/// <summary>
	/// 0 for an unridden result, else 3 less one per wrong gate.
	/// </summary>
	public static int CalculateStars(RidingResult _result)
	{
		if (_result.laptime > 100000)
			return 0;
		return Mathf.Max(0, 3 - _result.numWrongGates);
	}

	public static bool HasMedal(RidingResult _result, GateChallenge _challenge)
	{
		return CalculateStars(_result) == 3 && _result.laptime <= _challenge.targetTimeSeconds;
	}
}
