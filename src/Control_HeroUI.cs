/*
 * Fills and refreshes a hero or boss panel in the battle UI. Init or InitBoss must run first: they
 * bind the unit and its battle data and set IsInit. LateUpdate waits for IsInit, then copies the
 * HP percent into the fill sprite or progress bar every frame. Raid battles look up their widgets
 * by child name and use a small icon. Other battles use inspector-assigned widgets and also show
 * class, level and force. Selection, hit effects and skill names are driven from outside through
 * the public methods, and a click is passed to the battle UI manager.
 */
using UnityEngine;

public class Control_HeroUI : MonoBehaviour
{
    public bool IsInit;
    public UIButton Button_Select;
    public UITexture Texture_HeroFace;
    public UISprite Spr_Disable;
    public UILabel Text_Name;
    public UILabel Text_Level;
    public UILabel Text_Force;
    public UISprite Spr_Grade;
    public UISprite Spr_Class;
    public UIProgressBar Progress_HP;
    public UISprite Spr_HP;

    public Unit Hero;
    public Unit_Boss Boss;
    public Battle_Data_Unit HeroData;
    public Data_Unit UnitData { get { return HeroData.Data; } }

    public Control_Effect Effect_UseSkill;
    public UILabel Text_SkillName;
    public TweenAlpha TW_Alpha_SkillName;

    public UILabel Text_HP;

    /// <summary>
    /// Defaults to true and is changed only by Set_Select, which ignores dead or missing heroes.
    /// </summary>
    public bool IsSelected = true;
    public bool Enable = true;

    void Awake()
    {

    }

    /// <summary>
    /// Boss panels bind only Boss and HeroData. Hero stays unset, so Set_Select has no effect on
    /// them.
    /// </summary>
    public void InitBoss(Unit_Boss boss)
    {
        IsInit = true;
        Boss = boss;
        HeroData = Boss.BattleData;

        Progress_HP = Util.Find_ChildObject(transform, "Progress Bar").GetComponent<UIProgressBar>();
    }

    public void Init(Unit hero)
    {

        // Raid layouts find the name label, HP bar and face texture by child name, replacing any
        // inspector values.
        if (Manager_Game.Instance.BattleType == Battle_Type.Boss_Raid || Manager_Game.Instance.BattleType == Battle_Type.Guild_Raid)
        {
            Text_Name = Util.Find_ChildObject(transform, "Text_HeroName").GetComponent<UILabel>();
            Progress_HP = Util.Find_ChildObject(transform, "Progress Bar").GetComponent<UIProgressBar>();

            Texture_HeroFace = Util.Find_ChildObject(transform, "Texture").GetComponent<UITexture>();
            Hero = hero;
            HeroData = Hero.BattleData;

            // Zero-padded to four digits, e.g. index 12 gives icon_hero_0012.png.
            string path = string.Format("icon_hero_{0:0000}.png", HeroData.Hero_Index);

            Manager_Icon.Instance.Set_Resource_Icon(Texture_HeroFace, path, 25, 25);
            if (Text_Name != null)
            {
                // The ## format prints level 7 as 7 but prints level 0 as nothing, so the label
                // then starts with the dot.
                Text_Name.text = string.Format("{0:##}.{1}", HeroData.Level, Document.Get_HashText_Name(UnitData));
            }
            Spr_Grade.Set_ChangeSprite(string.Format("mini_grade_{0:00}", hero.UnitData.Grade));

            IsInit = true;
        }
        else
        {
            // A missing hero disables and hides the slot. IsInit stays false, so LateUpdate skips
            // it.
            if (hero == null)
            {
                Enable = false;
                gameObject.SetActive(false);
            }
            else
            {
                Spr_Class.Set_ChangeSprite(string.Format("icon_class_{0:00}", (int)hero.BattleData.Base.UnitType));
                Spr_Grade.Set_ChangeSprite(string.Format("mini_grade_{0:00}", hero.UnitData.Grade));

                IsInit = true;
                Hero = hero;
                HeroData = Hero.BattleData;

                string path = string.Format("icon_hero_{0:0000}.png", HeroData.Hero_Index);

                Manager_Icon.Instance.Set_Resource_Icon(Texture_HeroFace, path, 106, 106);
                Text_Level.text = string.Format("{0}", HeroData.Level);

                Text_Force.text = string.Empty;
                // Force label rules, checked in order: a special force count wins (e.g. M2); then
                // a count reaching grade plus one shows M; then any positive count shows +n. For
                // example, grade 3 with count 4 shows M, and count 2 shows +2. Both M cases are
                // coloured cyan.
                if (hero.PlayData != null)
                {
                    Text_Force.text = string.Empty;
                    if (hero.PlayData.Special_Force_Count > 0 ||
                        hero.PlayData.Force_Count >= hero.PlayData.Data.Grade + 1)
                    {
                        Text_Force.color = new Color(0f, 0.83f, 1f);
                    }
                    else
                    {
                        Text_Force.color = Color.white;
                        Text_Force.effectColor = Color.black;
                    }

                    if (hero.PlayData.Special_Force_Count > 0)
                    {
                        Text_Force.text = string.Format("M{0}", hero.PlayData.Special_Force_Count);
                    }
                    else if (hero.PlayData.Force_Count >= hero.PlayData.Data.Grade + 1)
                    {
                        Text_Force.text = "M";
                    }
                    else if (hero.PlayData.Force_Count > 0)
                    {
                        Text_Force.text = string.Format("+{0}", hero.PlayData.Force_Count);
                    }
                }
                else
                {

                }

                // Hides the disabled overlay so the panel starts out selected, matching
                // IsSelected.
                Spr_Disable.gameObject.SetActive(false);
            }
        }
    }

    void LateUpdate()
    {
        if (!IsInit)
        {
            return;
        }

        // The fill sprite takes precedence; the progress bar is used only when no fill sprite is
        // assigned.
        if (Spr_HP != null)
        {
            Spr_HP.fillAmount = HeroData.HP_Percent;
        }
        else
        {
            if (Progress_HP == null)
            {
                Debug.LogError("here");
            }
            Progress_HP.value = HeroData.HP_Percent;
        }

        if (Text_HP != null)
        {
            // E.g. HP 1234567 at percent 0.5 shows 1,234,567 (50.00%).
            Text_HP.text = string.Format("{0:#,###,###,##0} ({1:F2}%)", HeroData.HP, HeroData.HP_Percent * 100);
        }
    }

    public void Set_Select(bool isSelect)
    {
        // Dead or unbound heroes keep their current look.
        if (Hero == null || Hero.IsDead)
        {
            return;
        }

        IsSelected = isSelect;
        Spr_Disable.gameObject.SetActive(!isSelect);
        if (isSelect)
        {
            Spr_HP.color = Color.white;
        }
        else
        {
            Spr_HP.color = Color.gray;
        }
    }

    public void UI_DamageEffect()
    {
        if (Spr_HP != null)
        {
            // Places the hit effect at the bar's current fill edge, 10 pixels in, scaled by 1/360.
            // E.g. width 200 at fill 0.5 gives (100 - 10) / 360 = 0.25 units right of the sprite's
            // position.
            Vector3 vec = Spr_HP.transform.position + new Vector3(Spr_HP.width * Spr_HP.fillAmount - 10f, 0f, 0f) * 0.0027777777777778f;
            Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_013_HP피격, Spr_HP.gameObject, vec);
        }
        else if (Progress_HP != null)
        {
            // Same placement, using the progress bar's foreground width and value.
            Vector3 vec = Progress_HP.foregroundWidget.transform.position + new Vector3(Progress_HP.foregroundWidget.width * Progress_HP.value - 10f, 0f, 0f) * 0.0027777777777778f;
            Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_013_HP피격, Progress_HP.gameObject, vec);
        }
    }

    public void Play_UseSkillAnimation(Data_Attack skill)
    {
        if (Effect_UseSkill != null)
        {
            Effect_UseSkill.Play_Effect();
        }

        if (Text_SkillName != null)
        {
            Text_SkillName.text = Document.Get_HashText_Name(skill);
            // Resetting before playing restarts the fade even if an earlier one is still running.
            TW_Alpha_SkillName.ResetToBeginning();
            TW_Alpha_SkillName.Play();
        }
    }

    public void OnClick_SelectHero()
    {
        Debug.LogWarning("OnClick_SelectHero()");
        Manager_BattleUI.Instance.Select_Hero(this);
    }
}
