using UnityEngine;

//index equals in the deco saddle house 3D model (so caution, when changing these values)
public enum DecoTab
{
	SaddleCloth,
	Saddle,
	Bridle,
	Fun,
	All
}
