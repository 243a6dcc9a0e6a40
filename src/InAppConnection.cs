using UnityEngine;

// map a button in the tutorial to an actual inapp product
public class InAppConnection : MonoBehaviour
{
	public InAppType inAppType;
}
