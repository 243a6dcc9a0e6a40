/*
 * Member names form localization ids, e.g. Pony gives STOREITEM_PONY_DESCR.
 */
using UnityEngine;

[System.Serializable]
public enum InAppType
{
	Freeride,
	Outdoor,
	Pony,
	ChallangePack
}
