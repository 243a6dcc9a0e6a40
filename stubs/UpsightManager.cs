// Stands in for the Upsight plug-in's reward events: raised only by a test's own call.
using System;

public static class UpsightManager
{
	public static Action<UpsightReward> unlockedRewardEvent;

	public static void RaiseUnlockedReward(UpsightReward _reward)
	{
		if (unlockedRewardEvent != null)
		{
			unlockedRewardEvent(_reward);
		}
	}
}

public class UpsightReward
{
	public string name;
	public int quantity;

	public override string ToString()
	{
		return "UpsightReward " + name + " x" + quantity;
	}
}
