/*
 * Drives an on-screen console: it binds fixed-path scene objects once, then draws times, level,
 * two currencies and an hourglass count as rows of digit sprites, scales a level bar and a
 * recovery bar, and toggles button icons, overlays and colliders. Each numeric setter turns its
 * value into one integer and passes it to SetSpriteUI, which picks one sprite name per digit from
 * a 0–9 name table. Using an hourglass or renaming takes two steps: a ClickButton…Use method
 * starts a request or a guest save and sets Status, then the caller polls IsApiComplete or
 * IsRenameApiComplete until it returns NONE or ERROR. A completed hourglass use arms a fill
 * animation that UpdateRecoveryBar advances each time it is called. InitializeBase has to run
 * before any other member, because every reference and both request objects are created there.
 */
using UnityEngine;

public class UIConsoleBase : MonoBehaviour
{
	/// <summary>
	/// Set by the first InitializeBase call, so later calls return false without binding anything
	/// again.
	/// </summary>
	bool m_is_initialize;

// Paramter
	UISprite[]	m_time_now = null;
	UISprite[]	m_time_max = null;
	UISprite[]	m_level = null;
	UISprite[]	m_recovery = null;
	UISprite[]	m_game_money = null;
	UISprite[]	m_real_money = null;
	UISprite[]	m_sandglass_num = null;

	UISprite	m_level_bar = null;
	UISprite	m_recovery_bar = null;
	UISprite	m_news_frame = null;

	UILabel		m_user_name = null;

	/// <summary>
	/// Child names under the Time (nokori) object. SetSpriteUI writes the lowest digit to index 0
	/// and the highest to the last index, so 1234 shows 4, 3, 2, 1 in this list's order.
	/// </summary>
	private string[]	m_string_time_now = {
		"TimeNokori_Nums1", "TimeNokori_Nums2", "TimeNokoriNum_m1", "TimeNokoriNum_m2",
	};
	private string[]	m_string_time_max = {
		"TimeTotalNum_s1", "TimeTotalNum_s2", "TimeTotalNum_m1", "TimeTotalNum_m2",
	};
	private string[]	m_string_level = {
		"LevelNum_1", "LevelNum_2",
	};
	private string[]	m_string_recovery = {
		"RecoveryNum_s1", "RecoveryNum_s2", "RecoveryNum_m1", "RecoveryNum_m2",
	};
	private string[]	m_string_game_money = {
		"ManeyNumGM_1", "ManeyNumGM_2", "ManeyNumGM_3", "ManeyNumGM_4", "ManeyNumGM_5", "ManeyNumGM_6", "ManeyNumGM_7",
	};
	private string[]	m_string_real_money = {
		"ManeyNumRM_1", "ManeyNumRM_2",	"ManeyNumRM_3",	"ManeyNumRM_4",	"ManeyNumRM_5",	"ManeyNumRM_6",	"ManeyNumRM_7",
	};
	/// <summary>
	/// Three sprites give a range of 0–999. This row is drawn left-aligned, with leading zeros
	/// hidden.
	/// </summary>
	private string[]	m_string_sandglass = {
		"SandglassNum_3", "SandglassNum_2", "SandglassNum_1",
	};

	/// <summary>
	/// Digit tables: each entry's index equals the digit it shows, so SetSpriteUI can index them by
	/// the digit's value.
	/// </summary>
	private string[]	m_string_time_num = {
		"TimeNum_0", "TimeNum_1", "TimeNum_2", "TimeNum_3", "TimeNum_4", "TimeNum_5", "TimeNum_6", "TimeNum_7", "TimeNum_8", "TimeNum_9",
	};
	private string[]	m_string_level_num = {
		"LevelNum_0", "LevelNum_1", "LevelNum_2", "LevelNum_3", "LevelNum_4", "LevelNum_5", "LevelNum_6", "LevelNum_7", "LevelNum_8", "LevelNum_9",
	};
	private string[]	m_string_recovery_num = {
		"RecoveryNum_0", "RecoveryNum_1", "RecoveryNum_2", "RecoveryNum_3", "RecoveryNum_4", "RecoveryNum_5", "RecoveryNum_6", "RecoveryNum_7", "RecoveryNum_8", "RecoveryNum_9",
	};
	private string[]	m_string_money_num = {
		"ManeyNum_0", "ManeyNum_1", "ManeyNum_2", "ManeyNum_3", "ManeyNum_4", "ManeyNum_5", "ManeyNum_6", "ManeyNum_7", "ManeyNum_8", "ManeyNum_9",
	};
	private string[]	m_string_sandglass_num = {
		"Sandglass_Num0", "Sandglass_Num1", "Sandglass_Num2", "Sandglass_Num3", "Sandglass_Num4", "Sandglass_Num5", "Sandglass_Num6", "Sandglass_Num7", "Sandglass_Num8", "Sandglass_Num9",
	};

	////////////////////
	// private
	////////////////////

	public enum eStatus {
		/// <summary>
		/// NONE means idle or finished, and REQ_… is set by the ClickButton…Use methods. CONNECTING
		/// is only returned by the polls, which leave m_status unchanged while waiting. ERROR is
		/// stored and returned. NUM is the count.
		/// </summary>
		NONE = 0,
		REQ_SANDGLASS,
		REQ_RENAME,
		CONNECTING,
		ERROR,

		NUM
	};

	public enum eStatusIcon {
		/// <summary>
		/// INVALID shows the greyed off sprite and ON shows the normal background. Only SetLetter
		/// has an OFF branch; the other icon setters leave their sprites unchanged for OFF.
		/// </summary>
		INVALID = 0,
		ON,
		OFF,

		NUM
	};

	// Button Structure
	struct sSandglassButton
	{
		/// <summary>
		/// obj carries the collider and the tap animation; back, off and ov are child sprites
		/// switched by SetSandglass, ClickSandglass and StopSandglass.
		/// </summary>
		public GameObject	obj;
		public UISprite		back;
		public UISprite		off;
		public UISprite		ov;
	}
	struct sSoundManagerButton
	{
		public GameObject	obj;
		public UISprite		back;
		public UISprite		off;
		public UISprite		ov;
	}
	struct sRenameButton
	{
		public GameObject	obj;
	}
	struct sPlusManagerButton
	{
		public GameObject	obj;
		public UISprite		off;
		public UISprite		ov;
	}

	/// <summary>
	/// Value-type handles filled in InitializeBase. The sound and plus ones keep null fields when
	/// their group is missing from the scene.
	/// </summary>
	sSandglassButton		m_button_sandglass;
	sSoundManagerButton		m_button_SoundManager;
	sRenameButton			m_button_Rename;
	sPlusManagerButton		m_button_PlusManagerGM;
	sPlusManagerButton		m_button_PlusManagerRM;
	GameObject				m_button_raidboss = null;
	GameObject				m_button_stageboss = null;
	GameObject				m_button_letter = null;
	GameObject				m_button_letter_ov = null;
	Animation				m_button_letter_ov_anim = null;
	UISprite				m_button_letter_off = null;

	// Boss Button
	struct sButton
	{
		/// <summary>
		/// visible mirrors the last SetRaidboss or SetStageboss value, and the collision setters do
		/// nothing while it is false.
		/// </summary>
		public UISprite		ov;
		public Animation	anim;
		public bool			visible;
	}
	sButton					m_raidboss;
	sButton					m_stageboss;

	////////////////////
	// protected
	////////////////////

	protected float			m_time_now_num = 0.0f;
	/// <summary>
	/// Last values passed to SetTimeNow and SetTimeMax. They drive the time colour and the
	/// recovery-bar ratio.
	/// </summary>
	protected float			m_time_max_num = 0.0f;
	protected TimeManager	m_time_manager = null;
	protected UserDataManager	m_user_data = null;
	protected ScoreManager	m_score_manager = null;

	/// <summary>
	/// Armed by UseSandglass. While m_use_sandglass is true, UpdateRecoveryBar ignores its argument
	/// and fills the bar from m_time_recovery instead.
	/// </summary>
	bool					m_use_sandglass = false;
	float					m_time_recovery = 0.0f;
	eStatus					m_status = eStatus.NONE;

	/// <summary>
	/// Parent whose sprites ChangeColor tints.
	/// </summary>
	GameObject				m_time_now_obj = null;

	// API関連
	private useTimeSand		m_api_use_sandglass;
	/// <summary>
	/// Both request objects stay null until the end of InitializeBase.
	/// </summary>
	private renameUser		m_api_rename;

	/// <summary>
	/// Returns true after binding everything on the first call, and false on any later call. Every
	/// Find path must exist except the SoundManager and PlusManager groups; a missing object yields
	/// null, and the GetComponent chained on it throws.
	/// </summary>
	public bool InitializeBase()
	{
		if (m_is_initialize) {
			return false;
		}
		m_is_initialize = true;
		m_status = eStatus.NONE;

		// Arrays are sized from the name tables, but the setters' clamps are written as literals,
		// so a table whose length changes needs its clamp changed to match.
		m_time_now = new UISprite[m_string_time_now.Length];
		m_time_max = new UISprite[m_string_time_max.Length];
		m_level = new UISprite[m_string_level.Length];
		m_recovery = new UISprite[m_string_recovery.Length];
		m_game_money = new UISprite[m_string_game_money.Length];
		m_real_money = new UISprite[m_string_real_money.Length];
		m_sandglass_num = new UISprite[m_string_sandglass.Length];

		for (int i = 0; i < m_string_time_now.Length; i++) {
			m_time_now[i] = GameObject.Find("console_Anchor/Time (nokori)/" + m_string_time_now[i]).GetComponent<UISprite>();
		}
		for (int i = 0; i < m_string_time_max.Length; i++) {
			m_time_max[i] = GameObject.Find("console_Anchor/Time (total)/" + m_string_time_max[i]).GetComponent<UISprite>();
		}
		for (int i = 0; i < m_string_level.Length; i++) {
			m_level[i] = GameObject.Find("console_Anchor/Level/" + m_string_level[i]).GetComponent<UISprite>();
		}
		for (int i = 0; i < m_string_recovery.Length; i++) {
			m_recovery[i] = GameObject.Find("console_Anchor/Recovery/" + m_string_recovery[i]).GetComponent<UISprite>();
		}
		for (int i = 0; i < m_string_game_money.Length; i++) {
			m_game_money[i] = GameObject.Find("console_Anchor/Maney(GM)/" + m_string_game_money[i]).GetComponent<UISprite>();
		}
		for (int i = 0; i < m_string_real_money.Length; i++) {
			m_real_money[i] = GameObject.Find("console_Anchor/Maney(RM)/" + m_string_real_money[i]).GetComponent<UISprite>();
		}
		for (int i = 0; i < m_string_sandglass.Length; i++) {
			m_sandglass_num[i] = GameObject.Find("console_Anchor/Sandglass_Num/" + m_string_sandglass[i]).GetComponent<UISprite>();
		}

		m_level_bar = GameObject.Find("console_Anchor/console_base/level_bar/Sprite (level_bar)").GetComponent<UISprite>();
		m_recovery_bar = GameObject.Find("console_Anchor/console_base/recovery_bar/Sprite (recovery_bar)").GetComponent<UISprite>();
		m_news_frame = GameObject.Find("console_Anchor/News/news_frame").GetComponent<UISprite>();
		m_user_name = GameObject.Find("console_Anchor/Label_UserName").GetComponent<UILabel>();

		m_button_sandglass = new sSandglassButton();
		m_button_sandglass.obj = GameObject.Find("console_Anchor/Sandglass/Sandglass_Button");
		m_button_sandglass.back = GameObject.Find("console_Anchor/Sandglass/Sandglass_Button/Background").GetComponent<UISprite>();
		m_button_sandglass.off = GameObject.Find("console_Anchor/Sandglass/Sandglass_Button/off").GetComponent<UISprite>();
		m_button_sandglass.ov = GameObject.Find("console_Anchor/Sandglass/Sandglass_Button/ov").GetComponent<UISprite>();

		m_button_Rename = new sRenameButton();
		m_button_Rename.obj = GameObject.Find("console_Anchor/Rename/Rename_Button");

		// Optional group: its struct is filled only when the parent exists, and each later call on
		// it below checks the same local.
		GameObject sound_manager = GameObject.Find("console_Anchor/SoundManager");
		if (sound_manager != null) {
			m_button_SoundManager = new sSoundManagerButton();
			m_button_SoundManager.obj = GameObject.Find("console_Anchor/SoundManager/SoundManager_Button");
			m_button_SoundManager.back = GameObject.Find("console_Anchor/SoundManager/SoundManager_Button/Background").GetComponent<UISprite>();
			m_button_SoundManager.off = GameObject.Find("console_Anchor/SoundManager/SoundManager_Button/off").GetComponent<UISprite>();
			m_button_SoundManager.ov = GameObject.Find("console_Anchor/SoundManager/SoundManager_Button/ov").GetComponent<UISprite>();
		}

		GameObject plus_manager = GameObject.Find("console_Anchor/PlusManager");
		if (plus_manager != null) {
			m_button_PlusManagerGM = new sPlusManagerButton();
			m_button_PlusManagerGM.obj = GameObject.Find("console_Anchor/PlusManager/Button_Plus_GM");
			m_button_PlusManagerGM.off = GameObject.Find("console_Anchor/PlusManager/Button_Plus_GM/off").GetComponent<UISprite>();
			m_button_PlusManagerGM.ov = GameObject.Find("console_Anchor/PlusManager/Button_Plus_GM/ov").GetComponent<UISprite>();
			m_button_PlusManagerRM = new sPlusManagerButton();
			m_button_PlusManagerRM.obj = GameObject.Find("console_Anchor/PlusManager/Button_Plus_RM");
			m_button_PlusManagerRM.off = GameObject.Find("console_Anchor/PlusManager/Button_Plus_RM/off").GetComponent<UISprite>();
			m_button_PlusManagerRM.ov = GameObject.Find("console_Anchor/PlusManager/Button_Plus_RM/ov").GetComponent<UISprite>();
		}

		// The boss and letter objects are looked up here without any null check.
		m_button_raidboss = GameObject.Find("console_Anchor/BossIcon_Stage/RaidBoss_Button");
		m_button_stageboss = GameObject.Find("console_Anchor/BossIcon_Stage/StageBoss_Button");
		m_button_letter = GameObject.Find("console_Anchor/Letter/Letter_Btn");
		m_button_letter_ov = GameObject.Find("console_Anchor/Letter/Letter_ov");
		m_button_letter_ov_anim = GameObject.Find("console_Anchor/Letter/Letter_ov/Letter_ov_Btn").animation;
		m_button_letter_off = GameObject.Find("console_Anchor/Letter/letter_off").GetComponent<UISprite>();

		// Each button is passed to UICommon.SetButtonMessage with the System/Scene object and a
		// handler name. Raid boss, stage boss and both plus buttons share the name ClickButton.
		GameObject scene = GameObject.Find("System/Scene");
		UICommon.SetButtonMessage(m_button_raidboss, scene, "ClickButton");
		UICommon.SetButtonMessage(m_button_stageboss, scene, "ClickButton");
		UICommon.SetButtonMessage(m_button_sandglass.obj, scene, "ClickButtonSandglass");
		UICommon.SetButtonMessage(m_button_Rename.obj, scene, "ClickButtonRename");
		if (sound_manager != null) {
			UICommon.SetButtonMessage(m_button_SoundManager.obj, scene, "ClickButtonSoundManager");
		}
		if (plus_manager != null) {
			UICommon.SetButtonMessage(m_button_PlusManagerGM.obj, scene, "ClickButton");
			UICommon.SetButtonMessage(m_button_PlusManagerRM.obj, scene, "ClickButton");
		}
		UICommon.SetButtonMessage(m_button_letter, scene, "ClickButtonLetter");

		// visible starts true; otherwise the SetRaidbossCollision and SetStagebossCollision calls
		// below would return early and leave the colliders untouched.
		GameObject boss_ov = GameObject.Find("console_Anchor/BossIcon_Stage/RaidBoss_Button/ov");
		m_raidboss.ov = boss_ov.GetComponent<UISprite>();
		m_raidboss.anim = boss_ov.animation;
		m_raidboss.visible = true;
		boss_ov = GameObject.Find("console_Anchor/BossIcon_Stage/StageBoss_Button/ov");
		m_stageboss.ov = boss_ov.GetComponent<UISprite>();
		m_stageboss.anim = boss_ov.animation;
		m_stageboss.visible = true;

		m_time_now_obj = GameObject.Find("console_Anchor/Time (nokori)");

		// Each singleton is initialized before its values are read for the first draw.
		m_time_manager = TimeManager.GetInstance();
		m_time_manager.Initialize();
		m_user_data = UserDataManager.GetInstance();
		m_user_data.Initialize();
		m_score_manager = ScoreManager.GetInstance();
		m_score_manager.Initialize();

		// On the first call, SetTimeNow runs while m_time_max_num is still 0, so its colour test
		// compares against 0 until SetTimeNow is called again. The bar ratio is computed only
		// after SetTimeMax has stored the max.
		SetTimeNow(m_time_manager.GetTime());
		SetTimeMax(m_time_manager.GetMaxTime());
		SetRecovery(m_time_manager.GetRecoveryTime());
		UpdateRecoveryBar(m_time_now_num / m_time_max_num);
		SetLevel(m_user_data.Level);
		SetLevelBar(m_user_data.GetNextLevelRate());
		SetGameMoney(m_user_data.GameMoney);
		SetRealMoney(m_user_data.RealMoney);
		SetSandglassNum(m_user_data.Sandglass);
		SetUserName(m_user_data.UserName);

		// Starting state: letter, sandglass and optional icons are greyed; letter, sandglass and
		// boss colliders are off; sound and plus colliders are on.
		SetLetter(eStatusIcon.INVALID);
		if (sound_manager != null) {
			SetSoundManager(eStatusIcon.INVALID);
		}
		if (plus_manager != null) {
			SetPlusManager(eStatusIcon.INVALID);
		}
		SetSandglass(eStatusIcon.INVALID);
		SetValidLetter(false);
		SetValidSandglass(false);
		if (sound_manager != null) {
			SetValidSoundManager(true);
		}
		if (plus_manager != null) {
			SetValidPlusManager(true);
		}
		SetRaidbossCollision(false);
		SetStagebossCollision(false);

		m_api_use_sandglass = new useTimeSand();
		m_api_rename = new renameUser();
		return true;
	}

	/// <summary>
	/// Written by the ClickButton…Use methods and the polls, and also settable from outside.
	/// </summary>
	public eStatus Status
	{
		get { return m_status; }
		set { m_status = value; }
	}

	/// <summary>
	/// Encodes minutes and seconds as MMSS. For example, 754.9 becomes 754, which is 12 min 34 s,
	/// giving 1234. From 100 minutes upward the value is clamped to 9999. The row turns green when
	/// now ≥ max and white otherwise.
	/// </summary>
	public void SetTimeNow(float i_time)
	{
		m_time_now_num = i_time;
		int minute = (int)i_time / 60;
		int second = (int)i_time % 60;
		int num = minute * 100 + second;
		if (9999 < num) {
			num = 9999;
		}
		SetSpriteUI(num, m_string_time_now.Length, m_time_now, m_string_time_num, false);

		Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		if (m_time_max_num <= m_time_now_num) {
			color.r = 0.0f;
			color.g = 1.0f;
			color.b = 0.0f;
			color.a = 1.0f;
		}
		ChangeColor(m_time_now_obj, color);
	}

	/// <summary>
	/// Converts to float and defers to the float overload.
	/// </summary>
	public void SetTimeNow(int i_time)
	{
		SetTimeNow((float)i_time);
	}

	/// <summary>
	/// Same MMSS encoding as SetTimeNow. The now-row colour is not refreshed here; it changes on
	/// the next SetTimeNow.
	/// </summary>
	public void SetTimeMax(float i_time)
	{
		m_time_max_num = i_time;
		int minute = (int)i_time / 60;
		int second = (int)i_time % 60;
		int num = minute * 100 + second;
		if (9999 < num) {
			num = 9999;
		}
		SetSpriteUI(num, m_string_time_max.Length, m_time_max, m_string_time_num, false);
	}

	public void SetTimeMax(int i_time)
	{
		SetTimeMax((float)i_time);
	}

	/// <summary>
	/// No clamp is applied; with two sprites, only values 0–99 map to valid digit names.
	/// </summary>
	public void SetLevel(int i_level)
	{
		SetSpriteUI(i_level, m_string_level.Length, m_level, m_string_level_num, false);
	}

	/// <summary>
	/// Same MMSS encoding and 9999 clamp as SetTimeNow, but nothing is stored.
	/// </summary>
	public void SetRecovery(float i_time)
	{
		int minute = (int)i_time / 60;
		int second = (int)i_time % 60;
		int num = minute * 100 + second;
		if (9999 < num) {
			num = 9999;
		}
		SetSpriteUI(num, m_string_recovery.Length, m_recovery, m_string_recovery_num, false);
	}

	/// <summary>
	/// Same arithmetic without the float cast, so an integer gives the same digits as the float
	/// overload.
	/// </summary>
	public void SetRecovery(int i_time)
	{
		int minute = i_time / 60;
		int second = i_time % 60;
		int num = minute * 100 + second;
		if (9999 < num) {
			num = 9999;
		}
		SetSpriteUI(num, m_string_recovery.Length, m_recovery, m_string_recovery_num, false);
	}

	/// <summary>
	/// Clamped to 9,999,999, the largest value seven sprites can show.
	/// </summary>
	public void SetGameMoney(int i_money)
	{
		int money = i_money;
		if (9999999 < money) {
			money = 9999999;
		}
		SetSpriteUI(money, m_string_game_money.Length, m_game_money, m_string_money_num, false);
	}

	public void SetRealMoney(int i_money)
	{
		int money = i_money;
		if (9999999 < money) {
			money = 9999999;
		}
		SetSpriteUI(money, m_string_real_money.Length, m_real_money, m_string_money_num, false);
	}

	/// <summary>
	/// Clamped to 999 and drawn left-aligned; for example, 42 shows as 4 and 2 in the last two
	/// sprites, with index 0 hidden.
	/// </summary>
	public void SetSandglassNum(int i_num)
	{
		int num = i_num;
		if (999 < num) {
			num = 999;
		}
		SetSpriteUI(num, m_string_sandglass.Length, m_sandglass_num, m_string_sandglass_num, true);
	}

	/// <summary>
	/// Splits i_num into i_digit_num decimal digits and assigns each sprite the name of its digit.
	/// With i_left set, leading zeros are dropped and the remaining digits shift toward the last
	/// index.
	/// </summary>
	private void SetSpriteUI(int i_num, int i_digit_num, UISprite[] i_sprite, string[] i_sp_name_list, bool i_left)
	{
		// divisor starts at 10^(digits−1); for example, 1000 for four digits.
		int divisor = 1;
		for (int i = 1; i < i_digit_num; i++) {
			divisor *= 10;
		}
		// From the highest digit down: 1234 / 1000 = 1 goes to index 3, the remainder 234 carries
		// on, and index 0 gets 4. A quotient above 9 would index past the 10-entry table, which is
		// why callers clamp first. Every sprite is re-enabled here, undoing any hiding from a
		// previous left-aligned call.
		for (int i = i_digit_num - 1; i >= 0; i--) {
			i_sprite[i].spriteName = i_sp_name_list[i_num / divisor];
			i_sprite[i].enabled = true;
			i_num %= divisor;
			divisor /= 10;
		}

		if (!i_left) {
			return;
		}

		// While the top sprite shows zero, every name moves up one index and the lowest
		// still-visible sprite is disabled. For 5 in three digits: 005, then 05 with index 0
		// hidden, then 5 with index 1 also hidden. At most digits − 1 sprites are hidden, so 0
		// still shows one digit.
		int hide_index = 0;
		for (int i = i_digit_num - 1; i > 0; i--) {
			if (i_sprite[i_digit_num - 1].spriteName != i_sp_name_list[0]) {
				break;
			}
			for (int j = i_digit_num - 1; j > 0; j--) {
				i_sprite[j].spriteName = i_sprite[j - 1].spriteName;
			}
			i_sprite[hide_index].enabled = false;
			hide_index++;
		}
	}

	/// <summary>
	/// Only the x scale changes, clamped to 0–1; y and z keep their current values.
	/// </summary>
	public void SetLevelBar(float i_scale)
	{
		Vector3 scale = m_level_bar.transform.localScale;
		scale.x = i_scale;
		if (scale.x < 0.0f) {
			scale.x = 0.0f;
		} else if (1.0f < scale.x) {
			scale.x = 1.0f;
		}
		m_level_bar.transform.localScale = scale;
	}

	/// <summary>
	/// Once armed, each call adds Time.deltaTime × 30, so when called every frame, a bar going from
	/// 60 to a max of 300 takes 8 seconds. The call that reaches max disarms the animation and
	/// still draws the clamped full bar; calls after that use i_scale again.
	/// </summary>
	public void UpdateRecoveryBar(float i_scale)
	{
		if (m_use_sandglass) {
			m_time_recovery += Time.deltaTime * 30.0f;
			if (m_time_max_num <= m_time_recovery) {
				m_use_sandglass = false;
			}
			i_scale = m_time_recovery / m_time_max_num;
		}

		Vector3 scale = m_recovery_bar.transform.localScale;
		scale.x = i_scale;
		if (scale.x < 0.0f) {
			scale.x = 0.0f;
		} else if (1.0f < scale.x) {
			scale.x = 1.0f;
		}
		m_recovery_bar.transform.localScale = scale;
	}

	public void SetVisibleNews(bool i_visible)
	{
		m_news_frame.enabled = i_visible;
	}

	public void SetUserName(string i_name)
	{
		m_user_name.text = i_name;
	}

	/// <summary>
	/// Shows or hides every enabled UISprite under the button, including the ov overlay. The
	/// collider is left as it was, so a collider enabled before hiding stays enabled, because
	/// SetRaidbossCollision is ignored while the button is hidden.
	/// </summary>
	public void SetRaidboss(bool i_valid)
	{
		SetValidButtonVisible(m_button_raidboss, i_valid);
		m_raidboss.visible = i_valid;
	}

	public void SetRaidbossCollision(bool i_valid)
	{
		if (!m_raidboss.visible) {
			return;
		}
		SetValidButtonCollision(m_button_raidboss, i_valid);
	}

	public void SetStageboss(bool i_valid)
	{
		SetValidButtonVisible(m_button_stageboss, i_valid);
		m_stageboss.visible = i_valid;
	}

	public void SetStagebossCollision(bool i_valid)
	{
		if (!m_stageboss.visible) {
			return;
		}
		SetValidButtonCollision(m_button_stageboss, i_valid);
	}

	/// <summary>
	/// INVALID shows only the off sprite, ON shows only the button, and OFF hides all three parts.
	/// </summary>
	public void SetLetter(eStatusIcon i_status)
	{
		if (i_status == eStatusIcon.INVALID) {
			SetValidButtonVisible(m_button_letter, false);
			SetValidButtonVisible(m_button_letter_ov, false);
			m_button_letter_off.enabled = true;
		} else if (i_status == eStatusIcon.ON) {
			SetValidButtonVisible(m_button_letter, true);
			SetValidButtonVisible(m_button_letter_ov, false);
			m_button_letter_off.enabled = false;
		} else if (i_status == eStatusIcon.OFF) {
			SetValidButtonVisible(m_button_letter, false);
			SetValidButtonVisible(m_button_letter_ov, false);
			m_button_letter_off.enabled = false;
		}
	}

	/// <summary>
	/// INVALID shows the off sprite, and ON shows the background; ov is hidden in both cases.
	/// </summary>
	public void SetSandglass(eStatusIcon i_status)
	{
		if (i_status == eStatusIcon.INVALID) {
			m_button_sandglass.back.enabled = false;
			m_button_sandglass.off.enabled = true;
			m_button_sandglass.ov.enabled = false;
		} else if (i_status == eStatusIcon.ON) {
			m_button_sandglass.back.enabled = true;
			m_button_sandglass.off.enabled = false;
			m_button_sandglass.ov.enabled = false;
		}
	}

	public void SetSoundManager(eStatusIcon i_status)
	{
		if (i_status == eStatusIcon.INVALID) {
			m_button_SoundManager.back.enabled = false;
			m_button_SoundManager.off.enabled = true;
			m_button_SoundManager.ov.enabled = false;
		} else if (i_status == eStatusIcon.ON) {
			m_button_SoundManager.back.enabled = true;
			m_button_SoundManager.off.enabled = false;
			m_button_SoundManager.ov.enabled = false;
		}
	}

	/// <summary>
	/// Toggles the GM and RM plus icons together. This must only be called when the PlusManager
	/// group exists, since the struct fields are null otherwise.
	/// </summary>
	public void SetPlusManager(eStatusIcon i_status)
	{
		if (i_status == eStatusIcon.INVALID) {
			m_button_PlusManagerGM.off.enabled = true;
			m_button_PlusManagerGM.ov.enabled = false;
			m_button_PlusManagerRM.off.enabled = true;
			m_button_PlusManagerRM.ov.enabled = false;
		} else if (i_status == eStatusIcon.ON) {
			m_button_PlusManagerGM.off.enabled = false;
			m_button_PlusManagerGM.ov.enabled = true;
			m_button_PlusManagerRM.off.enabled = false;
			m_button_PlusManagerRM.ov.enabled = true;
		}
	}

	/// <summary>
	/// Poll after ClickButtonSandglassUse. Members wait for the request: an error stores and
	/// returns ERROR, while a nonzero result is only logged and still counts as success. For a
	/// guest, any call made while no save is running counts as complete, so polling should stop
	/// once NONE is returned, because each completion applies the effects again.
	/// </summary>
	public eStatus IsApiComplete()
	{
		bool complete = false;
		if (GameDataManager.GetInstance().MembershipFlag) {
			if (m_api_use_sandglass.isComplete()) {
				if (m_api_use_sandglass.isError()) {
					CustomDebug.Log("UIConsoleBase [E] useTimeSand : " + m_api_use_sandglass.GetErrorCode);
					m_status = eStatus.ERROR;
					return eStatus.ERROR;
				}
				int result = m_api_use_sandglass.getResult();
				if (result != 0) {
					CustomDebug.Log("UIConsoleBase [W] useTimeSand : " + result);
				}
				complete = true;
			}
		} else if (!GuestUserDataManager.GetInstance().IsDataSaving) {
			// The guest save was started in ClickButtonSandglassUse; finishing it counts as the
			// completed use.
			complete = true;
		}

		if (complete) {
			// Only the stored count drops; the digit row is not redrawn here, so SetSandglassNum
			// has to be called for the new count to show.
			m_user_data.Sandglass--;
			UseSandglass();
			m_time_manager.RecoverTime();
			m_status = eStatus.NONE;
			CustomDebug.Log("UIConsoleBase [SUCCESS] useTimeSand");
			return eStatus.NONE;
		}
		return eStatus.CONNECTING;
	}

	/// <summary>
	/// Same polling flow as IsApiComplete. On completion, the name is taken from the rename
	/// response. Guests complete as soon as no guest save is running, although ClickButtonRenameUse
	/// sends no request for them.
	/// </summary>
	public eStatus IsRenameApiComplete()
	{
		bool complete = false;
		if (GameDataManager.GetInstance().MembershipFlag) {
			if (m_api_rename.isComplete()) {
				if (m_api_rename.isError()) {
					CustomDebug.Log("UIConsoleBase [E] useTimeSand : " + m_api_rename.GetErrorCode);
					m_status = eStatus.ERROR;
					return eStatus.ERROR;
				}
				int result = m_api_rename.getResult();
				if (result != 0) {
					CustomDebug.Log("UIConsoleBase [W] useTimeSand : " + result);
				}
				complete = true;
			}
		} else if (!GuestUserDataManager.GetInstance().IsDataSaving) {
			complete = true;
		}

		if (complete) {
			RenameUserName();
			m_status = eStatus.NONE;
			CustomDebug.Log("UIConsoleBase [SUCCESS] useTimeSand");
			return eStatus.NONE;
		}
		return eStatus.CONNECTING;
	}

	/// <summary>
	/// A response hasUserName of 0 applies the name saved under UserUpdateName and redraws the
	/// label. Any other value leaves both the stored name and the label as they were.
	/// </summary>
	private void RenameUserName()
	{
		if (m_api_rename.getResponse().hasUserName == 0u) {
			m_user_data.UserName = PlayerPrefs.GetString("UserUpdateName");
			SetUserName(m_user_data.UserName);
		} else {
			m_user_data.UserName = m_user_data.UserName;
		}
	}

	/// <summary>
	/// The fill starts from the current time, so the bar grows from where it stood up to full.
	/// </summary>
	private void UseSandglass()
	{
		m_use_sandglass = true;
		m_time_recovery = m_time_now_num;
	}

	/// <summary>
	/// The user id falls back to UserDataManager when the stored id is null or empty. Guests spend the
	/// hourglass and save locally. The status then waits for IsApiComplete.
	/// </summary>
	public void ClickButtonSandglassUse()
	{
		string user_id = m_user_data.UserID;
		if (string.IsNullOrEmpty(user_id)) {
			user_id = UserDataManager.GetInstance().UserID;
		}
		if (GameDataManager.GetInstance().MembershipFlag) {
			m_api_use_sandglass.request(user_id, 0u);
		} else {
			GuestUserDataManager.GetInstance().UseTimeSand();
			GuestUserDataManager.GetInstance().Save(false);
		}
		m_status = eStatus.REQ_SANDGLASS;
	}

	/// <summary>
	/// Uses the name saved under UserUpdateName when that key exists, and otherwise the current
	/// name. The user id falls back to the UserDataManager instance when the stored one is null or
	/// empty.
	/// </summary>
	public void ClickButtonRenameUse()
	{
		string user_name = null;
		string user_id = m_user_data.UserID;
		if (PlayerPrefs.HasKey("UserUpdateName")) {
			user_name = PlayerPrefs.GetString("UserUpdateName");
		} else {
			user_name = m_user_data.UserName;
		}
		if (string.IsNullOrEmpty(user_id)) {
			user_id = UserDataManager.GetInstance().UserID;
		}
		// Only members send a request; guests go straight to REQ_RENAME and complete on the next
		// poll.
		if (GameDataManager.GetInstance().MembershipFlag) {
			renameUser.renameUserEntity entity = new renameUser.renameUserEntity();
			entity.userId = user_id;
			entity.userName = user_name;
			m_api_rename.request(entity);
		}
		m_status = eStatus.REQ_RENAME;
	}

	/// <summary>
	/// Shows the overlay and plays its animation, while the button plays Tap_Btn_ani.
	/// BossIcon_on_ani is queued so it starts after that tap clip.
	/// </summary>
	public void ClickRaidboss()
	{
		m_raidboss.ov.enabled = true;
		m_button_raidboss.animation.Play("Tap_Btn_ani");
		m_raidboss.anim.Play();
		m_button_raidboss.animation.PlayQueued("BossIcon_on_ani");
	}

	public void ClickStageboss()
	{
		m_stageboss.ov.enabled = true;
		m_button_stageboss.animation.Play("Tap_Btn_ani");
		m_stageboss.anim.Play();
		m_button_stageboss.animation.PlayQueued("BossIcon_on_ani");
	}

	/// <summary>
	/// Stops the queued clip and hides the overlay; the overlay's own animation is not stopped
	/// here.
	/// </summary>
	public void StopRaidboss()
	{
		m_button_raidboss.animation.Stop("BossIcon_on_ani");
		m_raidboss.ov.enabled = false;
	}

	public void StopStageboss()
	{
		m_button_stageboss.animation.Stop("BossIcon_on_ani");
		m_stageboss.ov.enabled = false;
	}

	private void SetValidButton(GameObject i_button, bool i_valid)
	{
		SetValidButtonCollision(i_button, i_valid);
		SetValidButtonVisible(i_button, i_valid);
	}

	/// <summary>
	/// Only a BoxCollider on the object itself is toggled; an object without one is left unchanged.
	/// </summary>
	private void SetValidButtonCollision(GameObject i_button, bool i_valid)
	{
		BoxCollider collider = i_button.GetComponent<BoxCollider>();
		if (collider != null) {
			collider.enabled = i_valid;
		}
	}

	/// <summary>
	/// GetComponentsInChildren includes the object itself and, by default, only active children, so
	/// sprites under inactive children keep their state.
	/// </summary>
	private void SetValidButtonVisible(GameObject i_button, bool i_valid)
	{
		UISprite[] sprites = i_button.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in sprites) {
			sprite.enabled = i_valid;
		}
	}

	/// <summary>
	/// Seeks the state of the animation's default clip to i_time without playing it. A null
	/// animation is ignored.
	/// </summary>
	protected void SetAnimFrm(Animation i_anim, float i_time)
	{
		if (i_anim == null) {
			return;
		}
		string clip_name = i_anim.clip.name;
		AnimationState state = i_anim[clip_name];
		state.time = i_time;
	}

	public void SetValidLetter(bool i_valid)
	{
		SetValidButtonCollision(m_button_letter, i_valid);
	}

	public void SetValidSandglass(bool i_valid)
	{
		SetValidButtonCollision(m_button_sandglass.obj, i_valid);
	}

	public void SetValidSoundManager(bool i_valid)
	{
		SetValidButtonCollision(m_button_SoundManager.obj, i_valid);
	}

	public void SetValidRename(bool i_valid)
	{
		SetValidButtonCollision(m_button_Rename.obj, i_valid);
	}

	/// <summary>
	/// Toggles both plus-button colliders; like SetValidPlusManager, it requires the PlusManager
	/// group to exist.
	/// </summary>
	public void SetValidPlusButtonTwo(bool i_valid)
	{
		SetValidButtonCollision(m_button_PlusManagerGM.obj, i_valid);
		SetValidButtonCollision(m_button_PlusManagerRM.obj, i_valid);
	}

	public void SetValidPlusManager(bool i_valid)
	{
		SetValidButtonCollision(m_button_PlusManagerGM.obj, i_valid);
		SetValidButtonCollision(m_button_PlusManagerRM.obj, i_valid);
	}

	/// <summary>
	/// Shows the overlay sprites and plays the overlay's default clip. StopLetter later hides them
	/// without stopping that clip.
	/// </summary>
	public void ClickLetter()
	{
		SetValidButtonVisible(m_button_letter_ov, true);
		m_button_letter_ov_anim.Play();
	}

	/// <summary>
	/// Shows the ov sprite and plays the button's default animation. StopSandglass only hides ov
	/// again.
	/// </summary>
	public void ClickSandglass()
	{
		m_button_sandglass.ov.enabled = true;
		m_button_sandglass.obj.animation.Play();
	}

	public void ClickSoundManager()
	{
		m_button_SoundManager.ov.enabled = true;
		m_button_SoundManager.obj.animation.Play();
	}

	public void ClickRename()
	{
		m_button_Rename.obj.animation.Play();
	}

	/// <summary>
	/// Both plus buttons are highlighted and animated together; this requires the PlusManager
	/// group.
	/// </summary>
	public void ClickPlusManager()
	{
		m_button_PlusManagerGM.ov.enabled = true;
		m_button_PlusManagerGM.obj.animation.Play();
		m_button_PlusManagerRM.ov.enabled = true;
		m_button_PlusManagerRM.obj.animation.Play();
	}

	public void StopLetter()
	{
		SetValidButtonVisible(m_button_letter_ov, false);
	}

	public void StopSandglass()
	{
		m_button_sandglass.ov.enabled = false;
	}

	public void StopSoundManager()
	{
		m_button_SoundManager.ov.enabled = false;
	}

	public void StopRename()
	{
	}

	public void StopPlusManager()
	{
		m_button_PlusManagerGM.ov.enabled = false;
		m_button_PlusManagerRM.ov.enabled = false;
	}

	/// <summary>
	/// Applies one colour to every enabled UISprite under the object; a null object is ignored.
	/// </summary>
	private void ChangeColor(GameObject i_obj, Color i_color)
	{
		if (i_obj == null) {
			return;
		}
		UISprite[] sprites = i_obj.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in sprites) {
			sprite.color = i_color;
		}
	}
}
