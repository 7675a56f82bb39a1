/*
 * Holds the current run's numbers (distance, coin, life, level, pause flags) and the hero rosters,
 * and exposes itself through the static gameAttribute. That static is assigned in Start, not
 * Awake, so scripts that read it in their own Awake see null or a previous instance. Start loads
 * hero data, adds SDKManager to this object and requests the province before zeroing the run.
 * Reset repeats the zeroing between runs and also resets Trap and PlayerManager.
 */
using UnityEngine;

public class GameAttribute : MonoBehaviour
{
	public GetAddress getAddress;
	[HideInInspector] public float distance;
	[HideInInspector] public float coin;

	[HideInInspector] public int level = 0;

	[HideInInspector] public bool isPlaying = false;
	[HideInInspector] public bool pause = false;
	[HideInInspector] public bool deleyDetect = false;
	[HideInInspector] public float multiplyValue;

	/// <summary>
	/// 记录角色ID，和等级
	/// </summary>
	public static GameAttribute gameAttribute;
	[HideInInspector] public bool isFirstInGame = true;
	public float starterLife = 1;
	[HideInInspector] public float timerInterval = 0.01f;
	/// <summary>
	/// Default speed, replaced by the speed of the hero in currentUseCharacters slot 0 whenever
	/// that slot is filled at Start or Reset.
	/// </summary>
	public float currentSpeed = 15;
	[HideInInspector] public float life = 3;

	#region 新添内容
	/// <summary>
	/// 账号
	/// </summary>
	private string _userID;

	/// <summary>
	/// 密码
	/// </summary>
	private string _passWord;

	/// <summary>
	/// 玩家级别（默认为1级）
	/// </summary>
	private int _playerLevel;

	/// <summary>
	/// AssetBundle路径
	/// </summary>
	private string _assetBundleDir;
	#endregion

	/// <summary>
	/// 包存储的位置 0-4 ， 默认的 包裹位置
	/// </summary>
	[HideInInspector]
	public int packageIndex = 3;

	/// <summary>
	/// 包存储的位置 0-4 ， 运行时 不弹出关卡起始界面 包裹位置
	/// </summary>
	public int noPopPackageIndex = 3;

	/// <summary>
	/// 所有的角色信息
	/// </summary>
	public CharacterInfos[] allCharacters = new CharacterInfos[5];

	/// <summary>
	/// 目前使用着的 三个角色的信息
	/// </summary>
	public CharacterInfos[] currentUseCharacters = new CharacterInfos[3];

	/// <summary>
	/// 保存的试炼数据
	/// </summary>
	public CharacterInfos[] trainingCharacters = new CharacterInfos[3];


	#region 新添内容

	#region Get

	public string UserID
	{
		get { return _userID; }
		set { _userID = value; }
	}

	public string PassWord
	{
		get { return _passWord; }
		set { _passWord = value; }
	}

	public int PlayerLevel
	{
		get {return _playerLevel;}
		set {_playerLevel = value;}
	}

	public string AssetBundleDir
	{
		// Always returns this fixed path, whatever the platform.
		get { return "/assetbundles_android/"; }
	}
	#endregion
	#endregion

	/// <summary>
	/// 获取 当前使用的角色的 数据
	/// </summary>
	/// <param name="heroID"></param>
	/// <returns></returns>
	public CharacterInfos GetCharacterByHeroID(int heroID)
	{
		 // Searches allCharacters, not the current lineup, and reads hero_id from each slot. Every
		 // slot must therefore hold an instance, or a NullReferenceException is thrown. Returns
		 // null when no hero matches.
		 for (int i = 0; i < allCharacters.Length; i++)
        {
            if (allCharacters[i].hero_id == heroID)
                return allCharacters[i];
        }
        return null;
	}

	void Start ()
	{
        gameAttribute = this;

        InitAllData.LoadHeroData();

        gameObject.AddComponent<SDKManager>();
        TalkingDataManager.Instance.Init();

        getAddress.GetProvince();

        if (currentUseCharacters[0] != null)
            currentSpeed = currentUseCharacters[0].GetSpeed();

        distance = 0;
		coin = 0;
		// life restarts at starterLife, not at the field's initial 3.
		life = starterLife;
		level = 0;

		pause = false;
		deleyDetect = false;
		isPlaying = true;
	}

	public void CountDistance (float amountCount)
	{
		// amountCount is a per-second rate, so 15 over a 0.02 s frame adds 0.3.
		distance += amountCount * Time.smoothDeltaTime;
	}

	public void Pause(bool isPause) 
	{
		pause = isPause;
	}

	public void Resume () 
	{
		pause = false;
	}
	
	public void Reset () 
	{
        if (currentUseCharacters[0] != null)
            currentSpeed = currentUseCharacters[0].GetSpeed();

        distance = 0;
		coin = 0;
        life = starterLife;
        level = 0;
		pause = false;
		deleyDetect = false;
		isPlaying = true;
        Trap.instance.Reset();
        PlayerManager.instance.Reset();
    }

    /// <summary>
    /// 判断这个角色是否出战状态
    /// </summary>
    /// <param name="roleID"></param>
    /// <returns></returns>
	public bool IsRoleBattle(int roleID)
    {
        for (int i = 0; i < currentUseCharacters.Length; i++)
        {
            if(currentUseCharacters[i] != null && roleID == currentUseCharacters[i].hero_id)
                return true;
        }
        return false;
    }

    public int GetCurrentHatchCount()
    {
        int count = 0;
        for (int i = 0; i < currentUseCharacters.Length; i++)
        {
            // Counts lineup slots holding a hero of level above 0; empty slots are skipped.
            if(currentUseCharacters[i] != null && currentUseCharacters[i].level > 0)
                count++;
        }
        return count;
    }
}
