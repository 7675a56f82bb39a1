/*
 * Drives the boss HUD. While the search bar is active, Update slides an icon along it in
 * proportion to the threat value and raises a warning once the maximum is reached. When bosses
 * exist, IsFindBoss swaps the bar for up to two health panels, and Update refreshes their fill
 * every frame. One instance is kept in the static Instance, and each panel is a BossBlood that
 * wraps its child images and runs the revive overlay fade.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pad_BossUI : PadBase {
    public GameObject m_findBossUI;
    public Image m_findBossIcon;
    public GameObject m_warningObj;
    public GameObject m_blood_one;
    public GameObject m_blood_two;
    private bool isPlayWarning;

    public static Pad_BossUI Instance = null;
    protected override void Awake () {
        // A second copy destroys itself and returns before touching m_bossBlood, so the first
        // instance's panels are left intact.
        if (Instance == null) {
            Instance = this;
        } else {
            DestroyImmediate(this.gameObject);
            return;
        }
        m_bossBlood[0] = new BossBlood();
        m_bossBlood[1] = new BossBlood();
        m_bossBlood[0].Awake(m_blood_one.transform);
        m_bossBlood[1].Awake(m_blood_two.transform);
    }
    protected override void Start () {
        isPlayWarning = false;
    }

    protected override void Update () {
        SetBossFindIcon();
        SetBossHp();
    }

    public void IsFindBoss() {
        if (m_findBossUI.activeSelf) {
            m_findBossUI.SetActive(false);
        }
        // The activeSelf check makes the init and icon lookup run once per appearance; after
        // ReturnFindBoss hides the panels, the next call sets them up again.
        if (BossManager.s_bossModel_A != null && !m_blood_one.activeSelf) {
            m_blood_one.SetActive(true);
            m_bossBlood[0].BossAppearInit();

            int bossIndex = BossManager.s_bossModel_A.GetComponent<BossBase>().m_boss_id;
            m_bossBlood[0].SetIcon(DataBase.Instance.GetBossDataByIndex(bossIndex).boss_icon);
        }
        if (BossManager.s_bossModel_B != null && !m_blood_two.activeSelf) {
            m_blood_two.SetActive(true);
            m_bossBlood[1].BossAppearInit();

            int bossIndex = BossManager.s_bossModel_B.GetComponent<BossBase>().m_boss_id;
            m_bossBlood[1].SetIcon(DataBase.Instance.GetBossDataByIndex(bossIndex).boss_icon);
        }
    }
    public void ReturnFindBoss() {
        m_findBossUI.SetActive(true);
        m_blood_one.SetActive(false);
        m_blood_two.SetActive(false);
    }
    private void SetBossHp() {
        // Boss B's bar is refreshed only when boss A's bar is active and boss A exists, because
        // both early returns come before it.
        if (!m_blood_one.activeSelf) {
            return;
        }
        if (BossManager.s_bossModel_A == null) {
            return;
        }
        // Without a BossBase component the bar is set to 0 over 1, which is empty, and the default
        // max of 1 keeps the division finite.
        float this_hp = 0.0f;
        if (BossManager.s_bossModel_A.GetComponent<BossBase>()) {
            this_hp = BossManager.s_bossModel_A.GetComponent<BossBase>().m_boss_hp;
        }

        float max_hp = 1.0f;
        if (BossManager.s_bossModel_A.GetComponent<BossBase>()) {
            max_hp = BossManager.s_bossModel_A.GetComponent<BossBase>().m_boss_max_hp;
        }
        m_bossBlood[0].SetHP(this_hp, max_hp);


        if (BossManager.s_bossModel_B == null) {
            return;
        }
        this_hp = 0.0f;
        if (BossManager.s_bossModel_B.GetComponent<BossBase>()) {
            this_hp = BossManager.s_bossModel_B.GetComponent<BossBase>().m_boss_hp;
        }

        max_hp = 1.0f;
        if (BossManager.s_bossModel_B.GetComponent<BossBase>()) {
            max_hp = BossManager.s_bossModel_B.GetComponent<BossBase>().m_boss_max_hp;
        }
        m_bossBlood[1].SetHP(this_hp, max_hp);
    }
    private void SetBossFindIcon() {
        if (!m_findBossUI.activeSelf) {
            return;
        }
        if (GlobalData.s_threat_value >= GlobalData.s_threat_max_value) {
            // Threat is clamped to the maximum so the icon stops at the end of the bar.
            GlobalData.s_threat_value = GlobalData.s_threat_max_value;
            // isPlayWarning allows the warning once, until ResultWarning or
            // BossDeadResultPlayWarningAndValue clears it.
            if (!isPlayWarning) {
                PlayIsWarning();
            }
        }
        // The float casts avoid integer division; for example, 30 of 120 gives 0.25 × 467 ≈ 116.75
        // along the track, at y -12.
        float pos = (float)GlobalData.s_threat_value / (float)GlobalData.s_threat_max_value * 467;
        m_findBossIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos, -12);
    }

    public void PlayIsWarning() {
        m_warningObj.SetActive(true);
        isPlayWarning = true;
        AudioManager.Instance.SoundPlay("sound_boss_warning");
        // HideWarning is invoked by name after 10 seconds and does nothing if m_warningObj is
        // unassigned or destroyed by then.
        this.Invoke("HideWarning", 10.0f);
    }
    public void ResultWarning() {
        isPlayWarning = false;
    }
    public void HideWarning() {
        if (m_warningObj) {
            m_warningObj.SetActive(false);
        }
    }
    public void BossDeadResultPlayWarningAndValue(){
        this.isPlayWarning = false;
        // Clears both the warning flag and the threat, so the next search starts from the left end
        // of the bar.
        GlobalData.s_threat_value = 0 ;
    }

    /// <summary>
    /// Index 0 pairs with m_blood_one and boss A, and index 1 with m_blood_two and boss B; Awake
    /// fills both.
    /// </summary>
    public BossBlood[] m_bossBlood = new BossBlood[2];
}

public class BossBlood {
    public Image HeadBG;
    public Image HeadIcon;
    public Image DeadBG;
    public Image hp;
    public Text reliveCD;

    public void Awake(Transform transform) {
        HeadBG = transform.GetComponent<Image>();
        HeadIcon = transform.Find("Head").GetComponent<Image>();
        DeadBG = transform.Find("DeadBg").GetComponent<Image>();
        hp = transform.Find("Hp").GetComponent<Image>();
        reliveCD = transform.Find("FuHuoCD").GetComponent<Text>();
    }
    public void BossAppearInit() {
        HeadBG.enabled = true;
        HeadIcon.enabled = true;
        DeadBG.enabled = false;

        DeadBG.color = Color.white;
        hp.fillAmount = 1.0f;
        reliveCD.enabled = false;
    }
    public void SetHP(float this_hp, float max_hp) {
        // Fill is the current-to-max ratio, so 300 of 1200 gives 0.25.
        hp.fillAmount = this_hp / max_hp;
    }
    public void SetReliveCD(int value) {
        reliveCD.text = value.ToString();
    }
    public void SetIcon(string icon_name) {
        PadBase.SetImageSprite(HeadIcon, icon_name);
    }
    public void Relive(float time) {
        DeadBG.enabled = true;
        DeadBG.color = Color.white;
        reliveCD.enabled = true;
        SetReliveCD((int)time);

        // DeadBG's alpha fades to zero over the revive time, and then the overlay and countdown
        // are hidden; the countdown text is written only at the start, as whole seconds with the
        // fraction truncated.
        DeadBG.DOFade(0.0f, time).OnComplete(delegate () {
            DeadBG.enabled = false;
            reliveCD.enabled = false;
        });
    }
}
