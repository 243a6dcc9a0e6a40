/// <summary>
/// Deco items. The default item of each DecoTab has the id tab index * 100.
/// </summary>
public static class DecoManager
{
	public static int[] GetDefaultEquipment(Horse _horse)
	{
		int[] items = new int[(int)DecoTab.All];
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = i * 100;
		}
		return items;
	}
}
