using UnityEngine;

/// <summary>
/// Serialized save state for one slot. Field names and order of enum-backed arrays are read back
/// from old saves, so renaming a field drops its stored value.
/// </summary>
[System.Serializable]
public class SaveData : ISaveGame
{
	//Longer name displayed in savegame list
	public string name = "noname";
	
	//Internal
	// Do NOT change !! this variable has a fixed name because of a compatibility problem with the tweak tool
	public int m_xp;
	
	//Resources
	public int m_money;
	
	//deco
	public int[] purchasedDecoIds = new int[] {};
	
	//progress
	public Horse[] horses;
	public int activeHorseSlot;
	public RidingChallengeInfo[] riding = new RidingChallengeInfo[] {};
	public RidingChallengeInfo[] ponyRiding = new RidingChallengeInfo[] {};
	public bool[] unlockedChallenges;
	
	public bool[] hasSeenRiding = new bool[(int)ChallengeGroup.COUNT]; // one per ride type (ChallengeGroup)
	public bool hasSeenStable;
	public bool hasSeenEnergyFullMessage;
	public bool hasSeenWelcomeMessage;
	public bool hasSeenShopMessage;
	public bool hasPurchasedDecoItem;
	
	public bool hasSeenSaddleHouseUnlockMessage;
	public bool saddleHouseUnlocked;
	
	public AchievementData achievementData;
	public BaseAchievementData ponyAchievementData;
	
	public int highestKnownDecoId;
	
	public bool hasGotLevelMoney;
	
	public void SavegameMigration()
	{
		// Resizes to exactly one entry per ride type, keeping at most that many old flags.
		if(hasSeenRiding.Length != (int)ChallengeGroup.COUNT)
		{
			Debug.LogWarning("savegame migration: updating hasSeenRiding");
			
			bool[] update = new bool[(int)ChallengeGroup.COUNT];
			for(int i=0; i < hasSeenRiding.Length && i < update.Length; i++)
			{
				update[i] = hasSeenRiding[i];
			}
			hasSeenRiding = update;
		}	
		
		// Only saves with XP but no unlock array get unlocks derived from XP; a fresh save with
		// zero XP stays null and unlocks one by one.
		if(unlockedChallenges == null && m_xp > 0)
		{
			Debug.LogWarning("savegame migration: updating unlockedChallengeIds");
			
			UnlockChallengesByXP();
		}
		
		if(achievementData == null)
		{
			Debug.Log("savegame migration: achievementData");
			
			achievementData = new AchievementData();
		}
		if(achievementData.completedAchievements == null)
		{
			Debug.Log("savegame migration: completedAchievements");
			
			achievementData.completedAchievements = new int[]{};
		}
		// Old saves hold fewer minigame counters; the array is grown to MinigameType.COUNT and
		// existing counts are copied by index, which relies on minigames never being reordered.
		if((achievementData.strokeGameCounts == null || achievementData.strokeGameCounts.Length < (int)MinigameType.COUNT))
		{
			Debug.Log("savegame migration: strokeGameCount");
			
			int[] stgCounts = new int[(int)MinigameType.COUNT];
			for(int i=0; achievementData.strokeGameCounts != null && i < achievementData.strokeGameCounts.Length; i++)
			{
				stgCounts[i] = achievementData.strokeGameCounts[i];
			}
			
			achievementData.strokeGameCounts = stgCounts;
		}
		
		if(ponyAchievementData == null)
		{
			ponyAchievementData = new BaseAchievementData();
		}
		if((ponyAchievementData.strokeGameCounts == null || ponyAchievementData.strokeGameCounts.Length < (int)MinigameType.COUNT))
		{
			Debug.Log("savegame migration: strokeGameCount pony");
			
			int[] stgCounts = new int[(int)MinigameType.COUNT];
			for(int i=0; ponyAchievementData.strokeGameCounts != null && i < ponyAchievementData.strokeGameCounts.Length; i++)
			{
				stgCounts[i] = ponyAchievementData.strokeGameCounts[i];
			}
			
			ponyAchievementData.strokeGameCounts = stgCounts;
		}
		
		if(purchasedDecoIds == null)
		{
			Debug.Log("savegame migration: purchasedDecoIds");
			
			purchasedDecoIds = new int[]{};
		}
		
		// A horse with fewer than four equipped items gets the whole default set, replacing
		// whatever it had.
		int equipItemCount = 4;
		for(int i=0; horses != null && i < horses.Length; i++)
		{
			Horse horse = horses[i];
			
			if(horse.equippedItems == null || horse.equippedItems.Length < equipItemCount)
			{
				Debug.Log("savegame migration: equippedItems");
				
				horse.equippedItems = DecoManager.GetDefaultEquipment(horse);
			}
		}
		
		// One-time grant of one coin per level already reached, matching what AddXp now pays per
		// level-up. Example: level 5 adds 5 coins; the flag keeps it from repeating on every load.
		if(!hasGotLevelMoney)
		{
			int level = XP.GetLevelFromXp(m_xp);
			AddMoney(level);
			hasGotLevelMoney = true;
			Debug.Log("savegame migration: hosGotLvelMoney. Added money: " + level);
		}
		
		if(ponyRiding == null)
		{
			ponyRiding = new RidingChallengeInfo[] {};
		}
	}
	
	public int GetXp()
    {
        return m_xp;
    }

    /// <summary>
    /// One coin is added per level gained, also when a single delta skips several levels. Saves on
    /// every call, including negative or zero deltas.
    /// </summary>
    public void AddXp(int _delta) {
		int oldLevel = XP.GetLevelFromXp(m_xp);
		
        m_xp += _delta;
		
		int newLevel = XP.GetLevelFromXp(m_xp);
		
		
		bool levelUp = newLevel > oldLevel;
		
		if(levelUp)
		{
			Debug.Log("user has reached new level... so give him a coin per level");
			AddMoney(newLevel - oldLevel);
		}
		
		Game.Save();
		
		// show particles upon xp increment
		if(_delta > 0)
        	Game.pendingXPParticle = true;
    }

    public int GetMoney() {
        return m_money;
    }

    /// <summary>
    /// No lower bound; a negative delta can push money below zero. Positive deltas count as
    /// collected coins for the achievements.
    /// </summary>
    public void AddMoney(int _delta) {
        m_money += _delta;
        if (_delta > 0)
            achievementData.numCollectedCoins += _delta;
    }

    //challenges
    public RidingChallengeInfo GetChallengeInfoForCurrentHorse(int _challengeId)
    {
		// Returns null when no horse is selected, so the Length access below throws in that case.
		RidingChallengeInfo[] curFully = GetChallengeInfoArrayForCurrentHorse();
		
		for(int i=0; i < curFully.Length; i++)
		{
			if(curFully[i].id == _challengeId)
				return curFully[i];
		}
		
		// Not found, let us create a new entry and resize the array
		// Doing this ensures that cups are collected for each horse seperately
	    RidingChallengeInfo[] newFully = new RidingChallengeInfo[curFully.Length + 1];
		
		for(int i=0; i < curFully.Length; i++)
		{
			newFully[i] = curFully[i];	
		}

        RidingChallengeInfo info = new RidingChallengeInfo();
        info.id = _challengeId;
		
        newFully[newFully.Length - 1] = info;
		
		Horse horse = HorseManager.GetHorse();
	   	// The grown array is written back to the pony or the normal list depending on the current
	   	// horse, so cups stay separate per horse kind.
	   	if(horse.horseType == HorseType.PremiumPony)
	   	{
			this.ponyRiding = newFully;
	   	}
	   	else
	   	{
			this.riding = newFully;
	   	}
        return info;
    }
	
	public RidingChallengeInfo[] GetChallengeInfoArrayForCurrentHorse()
    {
		Horse horse = HorseManager.GetHorse();
		
		if(horse == null)
			return null;
	   	if(horse.horseType == HorseType.PremiumPony)
	   	{
			return this.ponyRiding;
	   	}
		else
	   	{
			return this.riding;
	   	}
    }
	
	public RidingChallengeInfo[] GetChallengeInfoArray(bool _pony)
	{
		if(_pony)
	   	{
			return this.ponyRiding;
	   	}
		else
	   	{
			return this.riding;
	   	}
	}
	
	// this check does not depend on the selected horse on purpose. Otherwise new challenges would appear with some time on change of the horse.
	public bool IsChallengeUnlocked(GateChallenge _challenge) {
		
		// Challenges without needsUnlock count as unlocked regardless of the stored array.
		if(!_challenge.needsUnlock)
		{
			return true;
		}
		int id = _challenge.id;
		
		// Ids beyond the stored array read as locked, so the array only needs to grow when
		// something is unlocked.
		if(unlockedChallenges == null || unlockedChallenges.Length <= id)
		{
			return false;
		}
		if(!unlockedChallenges[id])
		{
			return false;
		}
		
		return true;
	}
	
	public void UnlockChallenge(int _id) {
		
		if(unlockedChallenges == null)
		{
			// Grows to at least _id+1 so the index is valid; earlier flags are preserved. Example:
			// length 3, id 5 gives length 6 with the old three copied.
			unlockedChallenges = new bool[_id+1];
		}
		else if(unlockedChallenges.Length <= _id)
		{
			bool[] update = new bool[_id+1];
			for(int i=0; i < unlockedChallenges.Length; i++)
			{
				update[i] = unlockedChallenges[i];
			}
			unlockedChallenges = update;
		}
		
		unlockedChallenges[_id] = true;
	}
	
	// convert from xp to unlocked common challenges array
	private void UnlockChallengesByXP()
	{
		// Assumes challenge index i matches XP.requiredXP index i; a challenge is unlocked once
		// m_xp reaches that threshold.
		int challengeCount = XP.requiredXP.Length;
		unlockedChallenges = new bool[challengeCount];
		
		for(int i=0; i < challengeCount; i++)
		{
			unlockedChallenges[i] = m_xp >= XP.requiredXP[i];
		}
	}
}
