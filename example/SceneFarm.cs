// The host's farm, main menu, saddle house and ride selection levels (see Scene.cs).
using UnityEngine;

public static partial class Scene
{
	static void Levels()
	{
		// The three riding levels share one builder and differ only in name and ChallengeGroup.
		Level("_lvl_mainmenu", () => LevelRoot<MainMenuLevel>("_lvl_mainmenu").gameObject);
		Level("_lvl_farm", Farm);
		Level("_lvl_saddlehouse", () => LevelRoot<HouseInside>("_lvl_saddlehouse").gameObject);
		Level("_lvl_rideselection", RideSelectionLevel);
		Level("_lvl_stable", StableLevel);
		Level("_lvl_ridinghall", () => RidingLevel("_lvl_ridinghall", ChallengeGroup.Ridinghall));
		Level("_lvl_outdoor", () => RidingLevel("_lvl_outdoor", ChallengeGroup.Outdoor));
		Level("_lvl_freeride", () => RidingLevel("_lvl_freeride", ChallengeGroup.Freeride));
	}

	static GameObject Farm()
	{
		HouseSelection farm = LevelRoot<HouseSelection>("_lvl_farm");
		GameObject root = farm.gameObject;
		// The camera area is a 60x10x60 box centred at (0,20,-20), and its collider starts
		// disabled.
		farm.cameraArea = Box(Go("cameraArea", root), new Vector3(60, 10, 60));
		farm.cameraArea.center = new Vector3(0, 20, -20);
		farm.cameraArea.enabled = false;
		AudioSource atmo = Go("atmo", root, typeof(AudioSource), typeof(AtmoSoundPlayer)).GetComponent<AudioSource>();
		atmo.clip = new AudioClip();
		atmo.loop = true;
		// The order of the houses matters, because the steps below address them by index 2, 3 and
		// 4.
		farm.houses = new[] {
			FarmHouse("house_stable", root, "_lvl_stable", new Vector3(-20, 0, 0)),
			FarmHouse("house_ridinghall", root, "_lvl_ridinghall", new Vector3(0, 0, 10)),
			FarmHouse("house_outdoor", root, "_lvl_outdoor", new Vector3(20, 0, 0)),
			FarmHouse("house_rideselection", root, "_lvl_rideselection", new Vector3(0, 0, 30)),
			FarmHouse("house_saddlehouse", root, "_lvl_saddlehouse", new Vector3(-20, 0, 25)),
		};
		// The outdoor house (index 2) and the ride-selection house (index 3) are tied to the
		// Outdoor and Freeride in-app types.
		farm.houses[2].gameObject.AddComponent<InAppConnection>().inAppType = InAppType.Outdoor;
		farm.houses[3].gameObject.AddComponent<InAppConnection>().inAppType = InAppType.Freeride;
		// The lock object hangs under the saddle house (index 4).
		farm.saddleHouseLockGfx = Go("lock", farm.houses[4].gameObject);
		return root;
	}

	static House FarmHouse(string _name, GameObject _parent, string _level, Vector3 _pos)
	{
		House house = Add<House>(_name, _parent);
		house.levelName = _level;
		house.transform.localPosition = _pos;
		GameObject obj = house.gameObject;
		obj.AddComponent<CameraTarget>();
		obj.AddComponent<ClickBehaviorZoomTo>();
		Box(obj, new Vector3(8, 8, 8));
		// The sign drops the six-character "house_" prefix, so "house_stable" shows "stable".
		obj.AddComponent<Highlight>().uitext = Text("sign", obj, _name.Substring(6));
		return house;
	}

	static GameObject RideSelectionLevel()
	{
		RideSelection level = LevelRoot<RideSelection>("_lvl_rideselection");
		RideIcon("FreerideIcon", level.gameObject, InAppType.Freeride);
		RideIcon("PonyRideIcon", level.gameObject, InAppType.Pony);
		return level.gameObject;
	}

	static void RideIcon(string _name, GameObject _parent, InAppType _type)
	{
		UIButton icon = Button(_name, _parent, "OnIconClicked");
		icon.gameObject.AddComponent<InAppConnection>().inAppType = _type;
		// Both ride icons point to "_lvl_freeride"; they differ only in their in-app type.
		icon.gameObject.AddComponent<House>().levelName = "_lvl_freeride";
	}
}
