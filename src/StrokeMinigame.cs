/*
 * Runs one stroking minigame on a horse in a stable box. MinigameVariation holds the settings for
 * each minigame type; SetGameType picks one and instantiates the horse's hitboxes and cameras,
 * effects, brush and optional finger model under this object. It then moves the camera, queues
 * horse animations and disables zoom behaviours. A drag requests focus, and once OnGetFocus
 * activates the game, drags over the hitbox parent add screen-normalized distance that fills the
 * progress bar and scrubs animations. Reaching maxStroke records the play, grants rewards and
 * calls back into Stable.StopStroking, which destroys this object; OnDestroy restores zoom, the
 * idle animation and focus.
 */
using UnityEngine;

[System.Serializable]
public class MinigameVariation
{
	public string name;
	public MinigameType minigameType;
	public ParticleSystem strokeEffect;
	public int requiredXP;
	public int rewardXP;
	public int rewardEnergy;
	/// <summary>
	/// Copied into the horse's MinigameInfo when the game finishes.
	/// </summary>
	public float cooldownSeconds;
	public UIElement brushImage;
	public Texture2D infoImage;
	public string cameraName;
	/// <summary>
	/// Child names searched for under the horse's strokeGameStuff instance; only these hitboxes are
	/// active during the game.
	/// </summary>
	public string[] hitboxNames;
	public GameObject fingerFollowingModel;
	/// <summary>
	/// Scale the finger's offset from screen centre when placing fingerFollowingModel in camera
	/// space.
	/// </summary>
	public float moveSensX = 1f;
	public float moveSensY = 1f;
	/// <summary>
	/// An empty string means no static model; otherwise the model is looked up under the box.
	/// </summary>
	public string staticModelName;
	public AnimationClip staticAni;
	/// <summary>
	/// Total normalized drag distance needed to finish; a drag across the full screen width adds 1,
	/// so the default 4 needs about four widths.
	/// </summary>
	public float maxStroke = 4f;
	public bool reverseAni = false;
	public string horseAnimSetName;
	/// <summary>
	/// When set, Stable.StopStroking starts followUpType one second after this game ends.
	/// </summary>
	public bool followUp = false;
	public MinigameType followUpType;
	public AudioClip sound;
	public bool stopSoundOnFingerHalt = false;
	public bool showInfoTextPopup = true;
	/// <summary>
	/// Plays the horse set's _up, _clean and _down variants, with _clean scrubbed by stroke
	/// progress instead of playing.
	/// </summary>
	public bool scratchFeetHack = false;
}

public class StrokeMinigame : MonoBehaviour, IFocusHandler
{

	public UIProgressBar progressBar;
	public UIButton infoButton;
	public MinigameVariation[] gameVariations;
	public MinigameVariation currentVariation;
	
	ParticleSystem strokeEffect;
	UIElement brushImage;
	GameObject fingerFollowingModel;
	Animation staticModelAni;
	AnimationQueue horseAnimQueue;
	Animation horseAni;
	GameObject hitboxesAndCameras;
	GameObject[] hitboxes;
	GameObject hitboxParent;
	bool hasFocus;
	bool gameActive;
	/// <summary>
	/// Ring buffer of the 20 latest per-move speeds; frames without movement write 0.
	/// </summary>
	float[] fingerDeltas = new float[20];
	int lastFingerIndex;
	public bool DEBUG;
	bool fingerMoved;
	float strokeDistance;
	static string STROKE_ANIM_NAME = "strokeAni";
	
	CameraTarget currentBox;
	/// <summary>
	/// Seconds without finger movement after which the sound counts as halted.
	/// </summary>
	public float soundDelay=.1f;
	float soundCounter;

	public void SetGameType(MinigameType _gameType, HorsePrefab _horsePrefab, CameraTarget _currentBox) {
		
		currentBox = _currentBox;
		currentVariation = GetVariation(_gameType);
		Debug.Log("minigame is active: "+ currentVariation.minigameType);

		hitboxesAndCameras = InstantiatePrefab(_horsePrefab.strokeGameStuff);
		Transform camTrans = Utils.FindTransformInChildren(hitboxesAndCameras.transform, currentVariation.cameraName);
		CameraTarget camTarget = camTrans.GetComponent<CameraTarget>();

		hitboxes = new GameObject[currentVariation.hitboxNames.Length];
		for (int i = 0; i < currentVariation.hitboxNames.Length; i++) {

			string hitboxName = currentVariation.hitboxNames[i];
			hitboxes[i] = Utils.FindTransformInChildren(hitboxesAndCameras.transform, hitboxName).gameObject;
		}
		hitboxParent = Utils.FindTransformInChildren(hitboxesAndCameras.transform, "hitboxes").gameObject;
		// Deactivates every collider object, then reactivates only this variation's hitboxes, so
		// raycasts hit just those zones.
		BoxCollider[] boxColls = hitboxesAndCameras.GetComponentsInChildren<BoxCollider>(true);
		for (int i=0; i < boxColls.Length; i++)
		{
			boxColls[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < hitboxes.Length; i++)
		{
			hitboxes[i].SetActive(true);
		}
		
		if (currentVariation.strokeEffect != null)
		{
			GameObject strokeFx = InstantiatePrefab(currentVariation.strokeEffect.gameObject);
			strokeEffect = strokeFx.GetComponent<ParticleSystem>();
		}
		GameObject brushObj = InstantiatePrefab(currentVariation.brushImage.gameObject);
		brushImage = brushObj.GetComponent<UIElement>();
		if (currentVariation.fingerFollowingModel != null)
		{
			fingerFollowingModel = InstantiatePrefab(currentVariation.fingerFollowingModel);
			// Parked at y = -100 until the first drag move places it.
			fingerFollowingModel.transform.position = new Vector3(0,-100, 0);
		}
		
		if (currentVariation.staticModelName != string.Empty) {
			string modelName = currentVariation.staticModelName;
			GameObject staticModel = Utils.FindTransformInChildren(currentBox.transform, modelName).gameObject;
			staticModelAni = staticModel.GetComponent<Animation>();
			
			// The clip is added once per model and reused by later games; ResetAllAnimations
			// rewinds it.
			if(staticModelAni[STROKE_ANIM_NAME] == null) {
				staticModelAni.AddClip(currentVariation.staticAni, STROKE_ANIM_NAME);
				staticModelAni.Play(STROKE_ANIM_NAME, PlayMode.StopAll);
				// Speed 0 freezes playback so OnDragMove can set the time directly.
				staticModelAni[STROKE_ANIM_NAME].speed = 0;
				staticModelAni[STROKE_ANIM_NAME].time = currentVariation.reverseAni? 1f : 0;
			}
			
		}
		
		if (strokeEffect != null)
		{
			strokeEffect.gameObject.SetActive(true);
			strokeEffect.enableEmission=false;
		}
		brushImage.gameObject.SetActive(false);
		
		CameraControl cc = CameraControl.GetInstance();
		cc.SetTarget(camTarget.gameObject);

		int numPlayed = MinigameInfo.GetNumPlayedAll(_gameType);
		if (numPlayed == 0 && currentVariation.showInfoTextPopup)
		{
			InfoTextPopup.ShowMinigameMessage();
		}
		if (currentVariation.followUp && currentVariation.followUpType == currentVariation.minigameType)
		{
			Debug.LogError("follow up type is the same as the minigame type, which will result in an endless loop. skipping followup");
			currentVariation.followUp = false;
		}
		
		horseAnimQueue = _horsePrefab.GetComponentInChildren<AnimationQueue>();
		horseAni = _horsePrefab.GetComponentInChildren<Animation>();
		if (currentVariation.scratchFeetHack)
		{
			string setName = currentVariation.horseAnimSetName;
			horseAnimQueue.QueueAnimationSet(setName +"_up");
			horseAnimQueue.QueueAnimationSet(setName +"_clean");
			horseAnimQueue.QueueAnimationSet(setName +"_down");
			horseAnimQueue.SkipAnimation();
		}
		else
		{
			horseAnimQueue.QueueAnimationSet(currentVariation.horseAnimSetName);
			horseAnimQueue.SkipAnimation();
		}

		if (currentVariation.staticModelName != string.Empty) {
			// Rewinds static-model clips for this variation and every follow-up in its chain.
			ResetAllAnimations(currentVariation);
		}
		
		// These static flags stay off for as long as a stroke game exists; OnDestroy turns them
		// back on.
		ClickBehaviorZoomTo.isEnabled = false;
		SwipeBehaviorZoomTo.isEnabled = false;
	}
	
	GameObject InstantiatePrefab(GameObject _prefab)
	{
		GameObject instance = (GameObject) Instantiate(_prefab);
		// Parents to this object with unit scale and zero local position, so destroying the
		// minigame also destroys the instance.
		instance.transform.parent = transform;
		instance.transform.localScale = Vector3.one;
		instance.transform.localPosition = Vector3.zero;
		return instance;
	}
	
	/// <summary>
	/// Returns the first variation of the type, or logs an error and returns null.
	/// </summary>
	public MinigameVariation GetVariation(MinigameType _minigameType)
	{
		for (int i = 0; i < gameVariations.Length; i++) {
			if (gameVariations[i].minigameType == _minigameType)
				return gameVariations[i];
		}
		Debug.LogError("minigame type not found: "+ _minigameType);
		return null;
	}

	void ResetAllAnimations(MinigameVariation _variation)
	{
		string modelName = _variation.staticModelName;
		// A follow-up without a static model has nothing to reset, but the chain goes on past it.
		if (modelName != string.Empty)
		{
			GameObject staticModel = Utils.FindTransformInChildren(currentBox.transform, modelName).gameObject;
			Animation animation = staticModel.GetComponent<Animation>();
			if (animation != null && animation[STROKE_ANIM_NAME] != null)
			{
				animation[STROKE_ANIM_NAME].time = _variation.reverseAni? 1f : 0;
			}
		}
		if (_variation.followUp)
		{
			ResetAllAnimations(GetVariation(_variation.followUpType));
		}
	}


	public void OnInfoClicked(EventInfo _info)
	{
		MenuController mc = Game.GetMenuController();
		mc.ShowPopup(PopupType.InfoImage, PopupBehavior.ReopenIfAlreadyPresent);
	}
	


	public void Update()
	{
		UpdateFingerSpeedTracking();
	}

	public void OnEnable()
	{
		// Subscribed only while enabled; CheckAchievements disables this component, which
		// unsubscribes and hides the bar and info button.
		FingerGestures.OnFingerDragBegin += OnDragBegin;
		FingerGestures.OnFingerDragMove += OnDragMove;
		FingerGestures.OnFingerDragEnd += OnDragEnd;


		Utils.SetActiveRecursively(progressBar.gameObject, true);
		Utils.SetActiveRecursively(infoButton.gameObject, true);
	}
	
	public void OnDisable()
	{
		FingerGestures.OnFingerDragBegin -= OnDragBegin;
		FingerGestures.OnFingerDragMove -= OnDragMove;
		FingerGestures.OnFingerDragEnd -= OnDragEnd;
		
		if (progressBar != null && progressBar.gameObject != null)
		{
			Utils.SetActiveRecursively(progressBar.gameObject, false);
		}

		if (infoButton != null && infoButton.gameObject != null)
		{
			Utils.SetActiveRecursively(infoButton.gameObject, false);
		}
	}

	public void OnDragBegin(int _fingerIndex, Vector2 _fingerPos, Vector2 _startPos)
	{
		Debug.Log("requesting stroke focus");
		// Input is only processed once OnGetFocus sets gameActive.
		FocusManager.RequestFocus(this, FocusPriority.Default);
	}

	public void OnGetFocus()
	{
		Debug.Log("got stroke focus");
		gameActive = true;
		hasFocus = true;
		brushImage.gameObject.SetActive(true);
		audio.clip = currentVariation.sound;
		// Only assigns the looping clip; UpdateFingerSpeedTracking starts and stops playback.
		audio.loop = true;
	}
	
	public void OnDragMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
	{
		if (gameActive)
		{
			UpdateBrushImagePosition(_fingerPos);
			UpdateFingerModel(_fingerPos);
		}
		// Off the hitbox parent, emission stops and no progress is added.
		if (!IsFingerOverAnimal(_fingerPos))
		{
			if (DEBUG)
				print("stroke outside of dog");
			if (strokeEffect != null)
			{
				strokeEffect.enableEmission = false;
			}
			return;
		}
		if (gameActive)
		{
			if (strokeEffect != null)
			{
				RaycastHit hit = ClickRayCast.GetHitInfo();
				strokeEffect.transform.position = hit.point;
				strokeEffect.enableEmission=true;
			}

			// Normalizes by screen size: a 200 px horizontal move on a 1000 px wide screen adds
			// 0.2.
			_delta.x /= Screen.width;
			_delta.y /= Screen.height;
			float speed = _delta.magnitude;
			AddFingerDelta(speed);
			strokeDistance += speed;
			fingerMoved = true;
		}
		
		// With maxStroke 4 and strokeDistance 1 this gives 0.25, or 0.75 when reverseAni is set.
		float actStroke = strokeDistance / currentVariation.maxStroke;
		actStroke = Mathf.Min(1, actStroke);
		progressBar.fill = actStroke;

		float stockAni = currentVariation.reverseAni ? 1-actStroke : actStroke;
		
		if (staticModelAni != null)
		{
			// The fraction is used as the time in seconds, so only the first second of the static
			// clip is scrubbed.
			staticModelAni[STROKE_ANIM_NAME].time = stockAni;
			
		}
		
		if(currentVariation.scratchFeetHack) {
			AnimationInstance curAnimInstance = horseAnimQueue.GetCurrentAnim();
			if(curAnimInstance !=null && curAnimInstance.animName.LastIndexOf("clean") != -1) {
				string name = currentVariation.horseAnimSetName +"_clean";
				// Unlike the static clip, the _clean animation is scaled by its length, so
				// progress spans the whole clip.
				horseAni[name].time = stockAni * horseAni[name].length;
				if(horseAni[name].speed !=0) {
					Debug.LogError("anim set speed MUST be set to 0 for clean anis when using scratchFeetHack");
				}
			}
		}
		if (strokeDistance >= currentVariation.maxStroke)
		{
			OnGameFinished();
		}
	}

	public void OnDragEnd(int _fingerIndex, Vector2 _fingerPos)
	{
		if (strokeEffect != null)
		{
			strokeEffect.enableEmission = false;
		}
		brushImage.gameObject.SetActive(false);
		if (hasFocus)
		{
			FocusManager.ReleaseFocus(this);
			hasFocus = false;
		}
	}

	void UpdateBrushImagePosition(Vector2 _fingerPos)
	{
		GUITexture tex = brushImage.guiTexture;
		// Converts the finger position with ReverseApplyScaleInfo, then shifts by half the texture
		// size to centre the brush on the finger; with no texture the shift is 0.
		Rect uiPos = new Rect(_fingerPos.x, _fingerPos.y,0,0);
		uiPos = UIScaleManager.ReverseApplyScaleInfo(uiPos);
		if (DEBUG)
			print("uiPos: "+ uiPos);
		int texW = 0, texH = 0;
		if (tex.texture != null)
		{
			texW = tex.texture.width;
			texH = tex.texture.height;
		}
		Vector2 screenPos = new Vector2();
		screenPos.x = uiPos.x - (texW/2);
		screenPos.y = uiPos.y - (texH/2);
		if (DEBUG)
			print("screenPos: "+ screenPos);
		brushImage.position = screenPos;
	}

	void UpdateFingerModel(Vector2 _fingerPos)
	{

		if (fingerFollowingModel != null)
		{
			Vector2 normalPos = new Vector2(
				_fingerPos.x/Screen.width - 0.5f, 
				_fingerPos.y/Screen.height - 0.5f);

			Transform _t = fingerFollowingModel.transform;
			// Parenting to the main camera first places the model in camera space; a centred
			// finger puts it 1 unit straight ahead, and a finger at the right edge adds 0.5 *
			// moveSensX on x.
			_t.parent = Camera.main.transform;
			_t.localPosition = Vector3.zero;
			_t.localRotation = Quaternion.identity;
			
			Vector3 modelPos = _t.localPosition;
			modelPos.x += normalPos.x * currentVariation.moveSensX;
			modelPos.y += normalPos.y * currentVariation.moveSensY;
			modelPos.z++;
			_t.localPosition = modelPos;
			fingerFollowingModel.transform.parent = transform;

		}
	}

	bool IsFingerOverAnimal(Vector2 _fingerPos)
	{
		GameObject obj = ClickRayCast.GetObjectUnderPoint(_fingerPos.x, _fingerPos.y);
		// True only when the raycast hits the hitboxes parent object itself.
		return (obj == hitboxParent);
	}

	float GetFingerSpeed()
	{
		float total=0;
		for (int i=0; i < fingerDeltas.Length; i++)
		{
			total += fingerDeltas[i];
		}
		// Mean over all 20 slots, including zeros from frames without movement.
		return total / fingerDeltas.Length;
	}

	void AddFingerDelta(float _delta)
	{
		fingerDeltas[lastFingerIndex] = _delta;
		lastFingerIndex ++;
		if (lastFingerIndex >= fingerDeltas.Length)
		{
			lastFingerIndex = 0;
		}
	}

	public void UpdateFingerSpeedTracking()
	{
		// fingerMoved is set by OnDragMove and cleared at the end of this method, so it covers
		// moves since the previous frame.
		if (!fingerMoved)
		{
			AddFingerDelta(0);
		}
		if (fingerMoved)
		{
			soundCounter = 0;
		} 
		else
		{
			soundCounter += Time.deltaTime;
		}

		if (currentVariation.stopSoundOnFingerHalt && 
		    soundCounter >= soundDelay && 
		    audio.isPlaying)
		{
			audio.Stop();
		}
		else if (currentVariation.sound != null && 
		         soundCounter < soundDelay && !audio.isPlaying)
		{
			audio.Play();
		}
		fingerMoved = false;
	}

	void OnGameFinished()
	{
		Debug.Log("stroke game finished");
		SaveData saveData = Game.GetSaveData();
		Horse horse = HorseManager.GetHorse();
		MinigameInfo minigameInfo = MinigameInfo.GetMinigameInfo(currentVariation.minigameType, horse);
		minigameInfo.cooldownSeconds = currentVariation.cooldownSeconds;
		// Counts this play for the horse's MinigameInfo; SetGameType shows the info popup only
		// while the all-horses count is 0.
		minigameInfo.numPlayed++;


		int minigameIndex = (int)currentVariation.minigameType;
		// A failure on the achievement counter is logged, and the rewards below are still granted.
		try
		{
			BaseAchievementData achievementData = HorseManager.GetCurrentHorseAchievementData();
			achievementData.strokeGameCounts[minigameIndex]++;
		}
		catch (System.Exception e)
		{
			Debug.LogError("error accessing strokeGameCounts in saveData.achievementData at index: "+ minigameIndex 
			               +" exception:"+ e.StackTrace);
		}

		horse.energy += currentVariation.rewardEnergy;
		saveData.AddXp(currentVariation.rewardXP);
		// Exact equality works because Horse clamps energy at MAX_ENERGY.
		if (horse.energy == Horse.MAX_ENERGY && !saveData.hasSeenEnergyFullMessage)
		{
			saveData.hasSeenEnergyFullMessage = true;
			var popup = InfoTextPopup.ShowPopup();
			popup.Setup(Portrait.Stable, "NPC_Start_RidingHall");
			EndGame();
			return;
		}
		
		StartCoroutine(CheckAchievements());
		
	}

	System.Collections.IEnumerator CheckAchievements()
	{
		// Disabling first stops drag input, so no further moves call OnGameFinished while
		// achievements update.
		enabled = false;
		if (brushImage != null)
		{
			Utils.SetActiveRecursively(brushImage.gameObject, false);
		}
		if (fingerFollowingModel != null)
		{
			Utils.SetActiveRecursively(fingerFollowingModel.gameObject, false);
		}
		if (strokeEffect != null)
		{
			strokeEffect.enableEmission = false;
		}
		AchievementSystem system = AchievementSystem.GetInstance();
		// EndGame waits until the achievement update finishes.
		yield return StartCoroutine(system.UpdateAchievements(true));
		EndGame();
		InfoTextPopup.ShowAchievementsIfRequired();

	}

	void EndGame()
	{
		// Stable destroys this object and may start the follow-up game.
		Stable room = Game.level.GetComponent<Stable>();
		room.StopStroking();
	}

	public void OnDestroy()
	{
		if (audio != null && audio.isPlaying)
		{
			audio.Stop();
		}
		gameActive=false;
		ClickBehaviorZoomTo.isEnabled = true;
		SwipeBehaviorZoomTo.isEnabled = true;
		if (horseAnimQueue != null)
		{
			// Returns the horse to its idle set when the game object is destroyed.
			horseAnimQueue.QueueAnimationSet("idle");
			horseAnimQueue.SkipAnimation();
		}
		if (strokeEffect != null)
		{
			strokeEffect.enableEmission = false;
			Destroy(strokeEffect);
			strokeEffect = null;
		}
		if (hasFocus)
		{
			FocusManager.ReleaseFocus(this);
			hasFocus = false;
		}

	}

}
