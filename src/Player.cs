/*
 * Drives one Spine-animated character that waits, walks or swims at random inside a bounded 2D
 * area, and also reacts to taps and to food. Update is the main loop. It first lets food override
 * the current mode. It then either counts down actionTimer for the wait modes or moves toward
 * goalPos for the moving modes. When the timer runs out or the goal is reached, ChangeModeRandom
 * picks the next mode and InitCurrentModeAction sets the goal, direction, speed, flip and
 * animations that Update relies on, so the two are always called as a pair. The player type and
 * name persist in PlayerPrefs; while the type is empty the character is hidden and Update does
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class Player : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;
    public GameObject spineObj;
    public GameObject mousePosObj;

	public Text nameText;

    public GameObject tapEffectPrefab;

    private AppManager appManager;
    private FoodManager foodManager;
    /// <summary>
    /// World-unit bounds of the play area: ground band y from -4.4 to -3.0, floating band y from
    /// -3.0 to 5.0, x from -2.7 to 2.7. groundMaxY is also the line GetCurrentPos uses to classify
    /// the position.
    /// </summary>
    private const float groundMinY = -4.4f;
    private const float groundMaxY = -3.0f;
    private const float floatMaxY  = 5.0f;
    private const float minX = -2.7f;
    private const float maxX = 2.7f;
    /// <summary>
    /// Speeds in units per second, since Update multiplies them by Time.deltaTime. foodMoveSpeed is
    /// used for both tap and food moves.
    /// </summary>
    private const float walkSpeed = 0.1f;
    private const float swimSpeed = 0.2f;
    private const float foodMoveSpeed = 0.5f;

    /// <summary>
    /// True when the goal lies to the right; SetFlipState and StartMoveToFood then keep
    /// localScale.x negative.
    /// </summary>
    [HideInInspector]
    public bool isFlip;
    /// <summary>
    /// Target of the current movement; Update moves toward it and treats it as reached within 0.1
    /// units.
    /// </summary>
    private Vector3 goalPos;
    private Vector3 tapPos;
    private Vector3 tapGoalPos;

	public Spine.AnimationState spineAnimationState;
	public Skeleton skeleton;

    enum DIR { FRONT, SIDE };
    enum MODE { WAIT, MOVE_RANDOM, MOVE_TO_TAP, MOVE_TO_FOOD, MOVE_TO_GROUND, FALL, FOOD_EAT_WAIT};
    enum POS { GROUND, FLOAT };
    DIR currentDir = DIR.SIDE;
    POS currentPos;
    MODE currentMode;
    float currentSpeed = foodMoveSpeed;
    GameObject currentFoodTargetObj;
    /// <summary>
    /// Seconds left in WAIT or FOOD_EAT_WAIT before the next mode is picked.
    /// </summary>
    float actionTimer = 0.0f;

    /// <summary>
    /// Last applied body and face animation names, kept so the same animation is not restarted.
    /// </summary>
    private string currentAnimName;
    private string currentFaceAnimName;
	string playerTypeSaveKey = "playerType";
	string playerNameSaveKey = "playerName";

	void Awake()
	{
		// Looked up once; Update dereferences both every frame, so both must exist in the scene.
		foodManager = GameObject.FindObjectOfType<FoodManager>();
		appManager = GameObject.FindObjectOfType<AppManager>();

        spineAnimationState = skeletonAnimation.AnimationState;
        skeleton = skeletonAnimation.Skeleton;
	}

	void Start()
	{
		// With no type chosen, the name label still gets a value, the character is hidden, and
		// animation setup is skipped. Update also stays idle until a type is saved.
		if (GetPlayerType() == string.Empty)
		{
			//エラー回避のため、デフォルトの名前を適当に設定しておく
			string defaultName = StringMasterManager.Instance.Get("DEFAULT_NAME");
			SetPlayerName(defaultName);
			spineObj.SetActive(false);
			return;
		}

		SetPlayerGraphic();

		UpdatePlayerNameText();

		InitPlayerAnimation();
	}

	void InitPlayerAnimation(bool isCenter = false)
	{
		currentMode = MODE.WAIT;
		// Direction and band are each a 50/50 pick. isCenter then overrides the position to the
		// origin and marks it floating. Because the mode is WAIT, ChangeModeRandom keeps waiting
		// with a 70% chance.
		currentDir  = (Random.Range(0, 2) == 0) ? DIR.FRONT : DIR.SIDE;
        currentPos = Random.Range(0, 2) == 0 ? POS.FLOAT : POS.GROUND;
		transform.position = GetRandomPos(currentPos);
		if (isCenter)
		{
			transform.position = new Vector2(0.0f, 0.0f);
			currentPos = POS.FLOAT;
		}
		ChangeModeRandom();
		InitCurrentModeAction();
    }

    void Update()
    {
		// Nothing runs while the selection screen is up or before a type exists.
		if (appManager.state == AppManager.STATE.PLAYER_SELECT || GetPlayerType() == string.Empty)
		{
			return;
		}

        // Food takes over every mode except eating, and StartMoveToFood runs each frame so the
        // target can change. If food vanishes mid-chase, the character waits where it is, using
        // the band it is currently in.
        if (foodManager.IsFoodExist() && currentMode != MODE.FOOD_EAT_WAIT)
        {
            StartMoveToFood();
        }
        else if (currentMode == MODE.MOVE_TO_FOOD)
		{
			currentPos = GetCurrentPos();
			currentMode = MODE.WAIT;
			InitCurrentModeAction();
		}

		switch (currentMode)
        {
		case MODE.WAIT:
		case MODE.FOOD_EAT_WAIT:
            actionTimer -= Time.deltaTime;
            if (actionTimer <= 0)
            {
                ChangeModeRandom();
                InitCurrentModeAction();
            }
			break;
		case MODE.MOVE_RANDOM:
		case MODE.MOVE_TO_TAP:
		case MODE.MOVE_TO_FOOD:
		case MODE.MOVE_TO_GROUND:
		case MODE.FALL:
                // Assigning a Vector2 to the position sets z to 0. Arrival within 0.1 units ends
                // the move and picks the next mode.
                transform.position = Vector2.MoveTowards(transform.position, goalPos, currentSpeed * Time.deltaTime);
                if (Vector2.Distance(transform.position, goalPos) <= 0.1f)
                {
                    ChangeModeRandom();
                    InitCurrentModeAction();
                }
			break;
		}
    }

	/// <summary>
	/// Transition table. From WAIT, Random.Range(0,100) gives 0..99, so values of 30 and up keep
	/// waiting (70%). When floating, a 20% roll picks FALL; otherwise a second independent 20% roll
	/// gives MOVE_TO_GROUND (0.8 × 0.2 = 16%); the remaining 64% give MOVE_RANDOM. On the ground, a
	/// 10% roll switches the band to FLOAT so GetRandomPos picks a floating goal. MOVE_TO_FOOD has
	/// no case and is left as is.
	/// </summary>
	void ChangeModeRandom()
	{
		switch (currentMode)
        {
		case MODE.WAIT:
			if (Random.Range(0, 100) >= 30)
			{
                currentMode = MODE.WAIT;
			}
			else
			{
                // The band is re-read from the actual y, because moves can end in either band.
                currentPos = GetCurrentPos();
                if (currentPos == POS.FLOAT)
				{
					if (Random.Range(0, 100) >= 80)
					{
						currentMode = MODE.FALL;
					}
					else if (Random.Range(0, 100) >= 80)
					{
						currentMode = MODE.MOVE_TO_GROUND;
					}
					else
					{
						currentMode = MODE.MOVE_RANDOM;
					}
				}
                else
                {
                    if (Random.Range(0, 100) >= 90)
                    {
                        currentPos = POS.FLOAT;
                    }
                    currentMode = MODE.MOVE_RANDOM;
                }
			}

			break;
		case MODE.MOVE_RANDOM:
            currentMode = MODE.WAIT;
			break;
        case MODE.MOVE_TO_TAP:
            currentPos = GetCurrentPos();
            currentMode = MODE.WAIT;
            currentDir = DIR.FRONT;
			break;
        case MODE.FOOD_EAT_WAIT:
            currentPos = GetCurrentPos();
            currentMode = MODE.WAIT;
            currentDir = DIR.FRONT;
            break;
        case MODE.MOVE_TO_GROUND:
            currentPos = GetCurrentPos();
            currentMode = MODE.WAIT;
            break;
        case MODE.FALL:
            currentPos = GetCurrentPos();
            currentMode = MODE.WAIT;
            break;
		}
	}

	/// <summary>
	/// The face track is cleared first, and only front-facing moves set a face again. The chosen
	/// body animation is applied at the end; if anim is still empty, SetPlayerAnimation looks up
	/// the empty name.
	/// </summary>
	void InitCurrentModeAction()
    {
        this.ClearPlayerFaceAnimation();
        
        string anim = string.Empty;
        switch (currentMode)
        {
        case MODE.WAIT:
            switch (currentPos)
            {
            case POS.FLOAT:
				switch (currentDir)
				{
                case DIR.FRONT:
						anim = GetRandomAnimationFromList(
							new string[] { "front_wait_float1", "front_wait_float2" }
						);
                    break;
                case DIR.SIDE:
						anim = GetRandomAnimationFromList(
                        new string[] { "side_wait_float1", "side_wait_float2" }
						);
                    break;
				}

                break;
            case POS.GROUND:
                switch (currentDir)
				{
                case DIR.FRONT:
                        anim = GetRandomAnimationFromList(
                        new string[] { "front_wait_ground1", "front_wait_ground2", "front_wait_ground3", "front_wait_ground4", "front_wait_ground5" }
						);
                    break;
                case DIR.SIDE:
                        anim = GetRandomAnimationFromList(
						new string[] { "side_wait_ground1", "side_wait_ground2", "side_wait_ground3", "side_wait_ground4" }
                        );
                    break;
				}
                break;
            }

            // These two float waits get fixed durations (4.0 s and 6.4 s). Every other wait lasts
            // a random 2 to 5 s.
            if (anim == "front_wait_float2")
            {
                actionTimer = 4.0f;
            }
            else if (anim == "side_wait_float1")
            {
                actionTimer = 6.4f;
            }
            else
            {
                actionTimer = Random.Range(2.0f, 5.0f);
            }

			break;
        case MODE.MOVE_RANDOM:
            // The goal stays in the current band. Ground moves always walk sideways, while
            // floating moves pick front or side from GetSwimDir.
            goalPos = GetRandomPos(currentPos);
				if (currentPos == POS.GROUND)
				{
					currentDir = DIR.SIDE;
					anim = "side_walk_ground";
                currentSpeed = walkSpeed;
				}
				else
				{
					currentDir = GetSwimDir(goalPos);
					if (currentDir == DIR.FRONT)
			        {
						anim = "front_swim";
			        }
			        else
			        {
						anim = "side_swim1";
			        }
					currentSpeed = swimSpeed;
					if (currentDir == DIR.FRONT)
					{
						SetPlayerFaceAnimation(GetPlayerFaceAnimationFromGoalPos(goalPos));
					}
                }
			SetFlipState();
			break;
        case MODE.MOVE_TO_TAP:
		case MODE.MOVE_TO_FOOD:
			// The caller sets goalPos before this runs (OnUserTap or StartMoveToFood). Both moves
			// count as floating and use speed 0.5. Food chases always face front, and only tap
			// moves set a face.
			currentPos = POS.FLOAT;
			currentDir = GetSwimDir(goalPos);
			if (currentMode == MODE.MOVE_TO_FOOD)
			{
				currentDir = DIR.FRONT;
			}
			if (currentDir == DIR.FRONT)
			{
				anim = "front_swim";
			}
			else
			{
				anim = "side_swim2";
			}
			if (currentMode == MODE.MOVE_TO_TAP && currentDir == DIR.FRONT)
			{
				SetPlayerFaceAnimation(GetPlayerFaceAnimationFromGoalPos(goalPos));
			}
			currentSpeed = foodMoveSpeed;
			SetFlipState();
			break;
        case MODE.MOVE_TO_GROUND:
            // currentPos is FLOAT here, so GetRandomPos skips its ground-to-ground retry.
            goalPos = GetRandomPos(POS.GROUND);
            currentDir = GetSwimDir(goalPos);
			if (currentDir == DIR.FRONT)
			{
                anim = "front_swim";
				SetPlayerFaceAnimation(GetPlayerFaceAnimationFromGoalPos(goalPos));
			}
			else
			{
                    anim = GetRandomAnimationFromList(
                    new string[] { "side_swim1", "side_swim2" }
                    );
			}
			currentSpeed = swimSpeed;
            SetFlipState();
			break;
        case MODE.FALL:
            // FALL keeps x and drops to a random ground y while playing a float-wait animation.
            // SetFlipState is not called, so the facing is kept.
            goalPos = new Vector2(transform.position.x, GetRandomPos(POS.GROUND).y);
            if (currentDir == DIR.FRONT)
            {
				anim = GetRandomAnimationFromList(
					new string[] { "front_wait_float1", "front_wait_float2" }
				);
            }
            else
            {
				anim = GetRandomAnimationFromList(
					new string[] { "side_wait_float1", "side_wait_float2" }
				);
            }
            currentSpeed = swimSpeed;
			if (currentDir == DIR.FRONT)
			{
				SetPlayerFaceAnimation(GetPlayerFaceAnimationFromGoalPos(goalPos));
			}
			break;
		}
		SetPlayerAnimation(anim);
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so every index is valid; all callers pass
	/// non-empty arrays.
	/// </summary>
	string GetRandomAnimationFromList(string[] list)
	{
        int index = Random.Range(0, list.Length);

		return list[index];
	}

	POS GetCurrentPos()
	{
        // Example: y = -3.0 counts as FLOAT, y = -3.1 as GROUND.
        if (transform.position.y >= groundMaxY)
        {
            return POS.FLOAT;
        }
        return POS.GROUND;
	}

	Vector2 GetRandomPos(POS pos)
	{
		float x = Random.Range(minX, maxX);
		float y = (pos == POS.FLOAT) ? Random.Range(groundMaxY, floatMaxY) : Random.Range(groundMinY, groundMaxY);
        // Example: at (0, -4.0) with currentPos GROUND, the candidate (0.5, -3.2) has dy 0.8 > dx
        // 0.5, so it is rejected and a new one is drawn. The recursion repeats until a candidate
        // passes.
        if (currentPos == POS.GROUND && pos == POS.GROUND)
        {
            //地面から地面への移動の場合は、縦方向の移動が横方向の移動より大きくならないようにする
            if (Mathf.Abs(transform.position.y - y) > Mathf.Abs(transform.position.x - x))
            {
                return GetRandomPos(pos);
            }
        }
        return new Vector2(x, y);
	}

	DIR GetSwimDir(Vector2 _goalPos)
    {
		float diff_x = Mathf.Abs(transform.position.x - _goalPos.x);
        float diff_y = Mathf.Abs(transform.position.y - _goalPos.y);
		// Ties count as FRONT. Example: from (0,0) to (1,1) gives FRONT; to (2,1) gives SIDE.
		return diff_x > diff_y ? DIR.SIDE : DIR.FRONT;
	}

    void SetFlipState()
    {
		if (currentDir == DIR.FRONT)
		{
			isFlip = false;
		}
		else
		{
			isFlip = goalPos.x > transform.position.x;
		}

		// The sign is flipped only on mismatch, so the scale magnitude is kept.
		if (isFlip && transform.localScale.x > 0)
		{
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
		}
		else if (!isFlip && transform.localScale.x < 0)
        {
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        }
    }

    public void OnUserTap()
    {
        // The position is read only while the button is held or released this frame; otherwise the
        // last tapPos is reused. The effect spawns on every call.
        if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            tapPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        Vector3 eff_prefPos = new Vector3(tapPos.x, tapPos.y, 0);
        Instantiate(tapEffectPrefab, eff_prefPos, Quaternion.identity);

        // Taps are ignored while food exists or is being chased. Example of the clamp: a tap at
        // (4.0, -6.0) gives the goal (2.7, -4.4).
        if (currentMode != MODE.MOVE_TO_FOOD && !foodManager.IsFoodExist())
        {
            Collider2D col = Physics2D.OverlapPoint(tapPos);
            if (col && col.gameObject == gameObject)
            {
            }
            currentMode = MODE.MOVE_TO_TAP;
            goalPos = new Vector2(Mathf.Clamp(tapPos.x, minX, maxX), Mathf.Clamp(tapPos.y, groundMinY, floatMaxY));
            InitCurrentModeAction();
        }
    }

    void PlayTapAction()
    {
        currentMode = MODE.WAIT;
        currentDir = DIR.FRONT;
        InitCurrentModeAction();
	}

    //ごはん移動系
    void StartMoveToFood()
    {
        if (currentMode != MODE.MOVE_TO_FOOD)
        {
            currentFoodTargetObj = null;
        }
        currentMode = MODE.MOVE_TO_FOOD;

		List<GameObject> foodObjList = foodManager.GetFoodObjList();
		float distance = 0.0f;
		float shortest_distance = 0.0f;
		GameObject target = foodObjList[0];

		foreach (GameObject foodObj in foodObjList)
		{
			// The nearest food is measured from mousePosObj, not from the character's own
			// position.
			distance = Vector2.Distance(foodObj.transform.position, mousePosObj.transform.position);
			if (shortest_distance == 0.0f || shortest_distance > distance)
			{
				shortest_distance = distance;
				target = foodObj;
			}
		}

		goalPos = target.transform.position;

        //flip
        isFlip = goalPos.x > transform.position.x;
        if (isFlip && transform.localScale.x > 0)
        {
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        }
		else if (!isFlip && transform.localScale.x < 0)
		{
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
		}

		//位置調整
		float pos_x = 0.0f;
		if (isFlip)
		{
			pos_x = transform.position.x - mousePosObj.transform.position.x;
		}
		else
		{
			pos_x = transform.position.x - mousePosObj.transform.position.x;
		}
		// The goal is shifted by the player-to-mousePosObj offset, so that mousePosObj, not the
		// pivot, lands on the food. Example: player at (1,0) and mousePosObj at (0.7,-0.2) give
		// the offset (0.3,0.2); food at (0,-1) gives the goal (0.3,-0.8).
		float pos_y = transform.position.y - mousePosObj.transform.position.y;
        goalPos = new Vector3(goalPos.x + pos_x, goalPos.y + pos_y, goalPos.z);
        // Animation setup reruns only when the target changes, so the swim is not restarted every
        // frame. The face is still updated each frame while facing front.
        if (target != currentFoodTargetObj)
        {
            InitCurrentModeAction();
        }
        if (currentDir == DIR.FRONT)
        {
            SetPlayerFaceAnimation(GetPlayerFaceAnimationFromGoalPos(goalPos));
            SetFlipState();
        }
        currentFoodTargetObj = target;
    }
    /// <summary>
    /// FOOD_EAT_WAIT lasts 0.8 s, and Update does not chase other food meanwhile. ChangeModeRandom
    /// then returns the character to WAIT facing front. The sound plays 0.1 s later, only when
    /// BgmManager reports it available.
    /// </summary>
    public void ExecFoodEat()
    {
        this.ClearPlayerFaceAnimation();
        SetPlayerAnimation("eat");

        currentFoodTargetObj = null;
        currentMode = MODE.FOOD_EAT_WAIT;
        currentDir = DIR.FRONT;
        actionTimer = 0.8f;

        if (GameObject.FindObjectOfType<BgmManager>().IsBgmAbailable())
        {
            StartCoroutine(this.DelayPlaySe(0.1f, "eat", 1.0f));
        }
    }

    IEnumerator DelayPlaySe(float delay, string se, float pitch = 1.0f)
    {
        yield return new WaitForSeconds(delay);

        AudioManager.Instance.PlaySe(se, pitch, 1.0f);
    }

    public string GetPlayerType()
    {
		return PlayerPrefs.GetString(playerTypeSaveKey, string.Empty);
    }

	public void SetPlayerType(string type)
	{
        PlayerPrefs.SetString(playerTypeSaveKey, type);
        PlayerPrefs.Save();
	}

	/// <summary>
	/// Saving an empty type makes the next Start hide the character and keeps Update idle.
	/// </summary>
	public void ResetPlayerType()
	{
		SetPlayerType(string.Empty);
	}

	public void SetPlayerGraphic()
	{
		//Spine
		skeleton.SetSkin(GetPlayerType());
        spineObj.SetActive(true);
        spineAnimationState = skeletonAnimation.AnimationState;
	}

	public string GetPlayerName()
    {
		return PlayerPrefs.GetString(playerNameSaveKey, string.Empty);
    }

    public void SetPlayerName(string name)
    {
        PlayerPrefs.SetString(playerNameSaveKey, name);
        PlayerPrefs.Save();

		UpdatePlayerNameText();
	}

	void UpdatePlayerNameText()
	{
		nameText.text = GetPlayerName();
	}

	/// <summary>
	/// The MotionMaster record gives the track, clip and loop flag. An empty motion plays nothing
	/// but still follows next_trigger. Each chained record is queued behind the previous one with
	/// no delay. currentAnimName ends as the last chained name that has a motion, so asking for the
	/// first name again replays the chain.
	/// </summary>
	void SetPlayerAnimation(string animName)
	{
		if (currentAnimName == animName)
		{
            //同じアニメーションが重なっていたらスキップ
            return;
		}

		MotionMaster motionMaster = MotionMasterManager.Instance.Get(animName);
        if (motionMaster.motion != string.Empty)
		{
			spineAnimationState.SetAnimation(motionMaster.layer, motionMaster.motion, motionMaster.is_loop);
		}

		currentAnimName = animName;

        while (motionMaster.next_trigger != string.Empty)
		{
			motionMaster = MotionMasterManager.Instance.Get(motionMaster.next_trigger);
            if (motionMaster.motion != string.Empty)
            {
                spineAnimationState.AddAnimation(motionMaster.layer, motionMaster.motion, motionMaster.is_loop, 0.0f);
                currentAnimName = motionMaster.name;
            }
		}
	}

	/// <summary>
	/// Faces play on track 1, so they layer over the body animation on the record's track without
	/// replacing it.
	/// </summary>
	void SetPlayerFaceAnimation(string animName)
	{
		if (currentFaceAnimName == animName)
		{
			//同じ顔のアニメーションはかけ直さない
			return;
		}
		currentFaceAnimName = animName;
		MotionMaster motionMaster = MotionMasterManager.Instance.Get(animName);
        if (motionMaster.motion != string.Empty)
        {
			spineAnimationState.SetAnimation(1, motionMaster.motion, motionMaster.is_loop);
        }
	}

	void ClearPlayerFaceAnimation()
	{
		currentFaceAnimName = null;
        // Track 1 is emptied at once (mix duration 0), and the cache is reset so the next face is
        // always applied.
        spineAnimationState.SetEmptyAnimation(1, 0);
	}

	string GetPlayerFaceAnimationFromGoalPos(Vector2 _goalPos)
	{
		//座標から顔の向きだけを決める
		float goal_diff_x = this.transform.position.x - _goalPos.x;
		float goal_diff_y = this.transform.position.y - _goalPos.y;

		string look_side = string.Empty;
		string look_vertical = string.Empty;

        float player_side = Mathf.Abs(transform.localScale.x);
        float player_vertical = Mathf.Abs(transform.localScale.y);

		// The dead zone is the absolute local scale on each axis. Example: with scale 1, player at
		// (0,0) and goal (2,0.5), diff_x = -2 gives "right" and diff_y = -0.5 gives "center", so
		// the result is "face_right_center".
		if (goal_diff_x < player_side * -1)
		{
			look_side = "right";
		}
		else if (goal_diff_x > player_side)
		{
			look_side = "left";
		}
		else
		{
			look_side = "center";
		}

		if (goal_diff_y < player_vertical * -1)
		{
			look_vertical = "top";
		}
		else if (goal_diff_y > player_vertical)
		{
			look_vertical = "bottom";
		}
		else
		{
			look_vertical = "center";
		}

		return "face_" + look_side + "_" + look_vertical;
	}

	string GetRandomPlayerFaceAnimation()
	{
		string look_side = GetRandomAnimationFromList(new string[] { "left", "center", "right" });
        string look_vertical = GetRandomAnimationFromList(new string[] { "top", "center", "bottom" });

		return "face_" + look_side + "_" + look_vertical;
	}
    
    public GameObject GetMousePosObj()
    {
        return this.mousePosObj;
    }
}
