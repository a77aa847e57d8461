/*
 * Shows one hero's attack, HP, armor and two skill levels as labels and filled bars on the
 * level-up screen. It also draws a second "next" bar that previews the property selected in the
 * LevelUpManager. Every enable runs UpdateUI, which pulls the hero's levels from GameDataCenter
 * through FillData, zeroes all preview bars and fills the current bars. FillNextBar then draws at
 * most one preview group. Stat values are the base stat from FormManager.GetHero plus the level
 * bonus from FormManager.GetHeroProperty, divided by a per-stat maximum.
 */
using UnityEngine;

/// <summary>
/// 设置属性界面的管理
/// </summary>
public class GUILevelUpPanel : MonoBehaviour {

    //血量，攻击力
    public UILabel Label_Attack_Value;
    public UISlider Bar_Attack_Current;
    public UISlider Bar_Attack_Next;
    public UILabel Label_HP_Value;
    public UISlider Bar_HP_Current;
    public UISlider Bar_HP_Next;

    //防御力
    public UILabel Label_Armor_Value;
    public UISlider Bar_Armor_Current;
    public UISlider Bar_Armor_Next;

    //技能  1和3
    public UILabel Label_Skill1_Value;
    public UISlider Bar_Skill1_Current;
    public UISlider Bar_Skill1_Next;
    //技能  2，4，5
    public UILabel Label_Skill2_Value;
    public UISlider Bar_Skill2_Current;
    public UISlider Bar_Skill2_Next;

    //数据相关
    public LevelUpManager mManager;

    /// <summary>
    /// mHeroID is used as a 1-based index into MaxAttack and MaxHP, so it must lie between 1 and 4.
    /// </summary>
    public int mHeroID = 1;
    public int mHeroLevel = 1;
    public int mAttackLevel = 1;
    public int mHPLevel = 1;
    public int mSkill_1 = 1;
    public int mSkillLevel_1 = 1;
    public int mSkill_2 = 1;
    public int mSkillLevel_2 = 1;

    /// <summary>
    /// These are the bar denominators; FillData replaces the attack and HP maxima per hero, while
    /// armor and both skill maxima keep their inspector values.
    /// </summary>
    public float mMaxAttack = 100;
    public float mMaxHP = 100;
    public float mMaxArmor = 5;
    public float mMaxSkill_1 = 9;
    public float mMaxSkill_2 = 9;

    //curve Attack
    private float[] MaxAttack = new float[] { 100, 23, 36, 36 };
    /// <summary>
    /// Per-hero maxima indexed by mHeroID - 1; hero 3, for example, gets an attack maximum of 36
    /// and an HP maximum of 46.
    /// </summary>
    private float[] MaxHP = new float[] { 70, 80, 46, 56 };
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // Refreshing on every enable makes the panel show levels that changed while it was hidden.
        UpdateUI();
    }

    //清除几条看后面颜色的bar
    void ClearBarNext()
    {
        // Zeroing every preview bar before FillNextBar draws one group keeps an earlier
        // selection's preview from lingering.
        Bar_Attack_Next.sliderValue = 0;
        Bar_HP_Next.sliderValue = 0;
        Bar_Armor_Next.sliderValue = 0;
        Bar_Skill1_Next.sliderValue = 0;
        Bar_Skill2_Next.sliderValue = 0;
    }

    /// <summary>
    /// 填充数据
    /// </summary>
    void FillData()
    {
        mMaxAttack = MaxAttack[mHeroID-1];
        mMaxHP = MaxHP[mHeroID - 1];
        mHeroLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(mHeroID, (int)HeroProperty.HERO);
        mAttackLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(mHeroID, (int)HeroProperty.ATTACK);
        mHPLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(mHeroID, (int)HeroProperty.HP);
        mSkillLevel_1 = GameDataCenter.mInstance.GetPlayerTypeLevel(mHeroID, (int)HeroProperty.SKILL_1);
        mSkillLevel_2 = GameDataCenter.mInstance.GetPlayerTypeLevel(mHeroID, (int)HeroProperty.SKILL_2);
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    void UpdateUI()
    {
        // FillData must run before any stat is read here, because the levels and maxima it sets
        // feed every formula below.
        FillData();
        ClearBarNext();

        CHero hero = FormManager.GetHero(mHeroID, mHeroLevel);
        float attackBonus = FormManager.GetHeroProperty(mHeroID, (int)HeroProperty.ATTACK, mAttackLevel);
        float hpBonus = FormManager.GetHeroProperty(mHeroID, (int)HeroProperty.HP, mHPLevel);

        //atteack
        Label_Attack_Value.text = (hero.mAttack + attackBonus).ToString();
        // Example: base attack 20 plus bonus 5 against hero 1's maximum of 100 gives the label
        // "25" and a bar value of 0.25.
        Bar_Attack_Current.sliderValue = (hero.mAttack + attackBonus) / mMaxAttack;

		//hp
		Label_HP_Value.text = (hero.mHP + hpBonus).ToString ();
        Bar_HP_Current.sliderValue = (hero.mHP + hpBonus) / mMaxHP;

		//armor
		Label_Armor_Value.text = (hero.mDefense).ToString ();
        // Armor uses only the base defense with no level bonus; defense 3 against the maximum of 5
        // gives 0.6.
        Bar_Armor_Current.sliderValue = (hero.mDefense) / mMaxArmor;

        //skill
        Label_Skill1_Value.text = mSkillLevel_1.ToString();
        // An int level divided by a float maximum gives a fraction: level 4 of 9 yields about
        // 0.44.
        Bar_Skill1_Current.sliderValue = mSkillLevel_1 / mMaxSkill_1;


        //skill2
        Label_Skill2_Value.text = mSkillLevel_2.ToString();
        Bar_Skill2_Current.sliderValue = mSkillLevel_2 / mMaxSkill_2;
        FillNextBar();
    }

    /// <summary>
    /// 填充预期条
    /// </summary>
    void FillNextBar()
    {
        // Stored level of whichever property the manager has selected, used only by the skill
        // previews in cases 4 and 5.
        int playerUpLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(mManager.mSelectHeroID, mManager.mSelectHeroProperty);

        CHero hero = FormManager.GetHero(mHeroID, mHeroLevel);
        float attackBonus = FormManager.GetHeroProperty(mHeroID, (int)HeroProperty.ATTACK, mAttackLevel);
        float hpBonus = FormManager.GetHeroProperty(mHeroID, (int)HeroProperty.HP, mHPLevel);

        // When the selected property cannot be raised, every preview bar stays at the zero that
        // ClearBarNext left.
        if (mManager.CanUp(mManager.mSelectHeroID, mManager.mSelectHeroProperty))
        {
            // Cases follow the property codes named in the case comments: 1 hero, 2 attack, 3 HP,
            // 4 first skill, 5 second skill.
            switch (mManager.mSelectHeroProperty)
            {
                //hero
                case 1:
                    // Raising the hero level changes only the base stats; the attack and HP
                    // bonuses stay at their current levels, and without data for the next level
                    // nothing is previewed.
                    CHero nextHero = FormManager.GetHero(mHeroID, mHeroLevel + 1);
                    if (nextHero != null)
                    {
                        Bar_Attack_Next.sliderValue = (nextHero.mAttack + attackBonus) / mMaxAttack;
                        Bar_HP_Next.sliderValue = (nextHero.mHP + hpBonus) / mMaxHP;
                        Bar_Armor_Next.sliderValue = (nextHero.mDefense) / mMaxArmor;
                    }
                    break;
                //attack up
                case 2:
                    // Only the attack bonus moves up one level; with base 20, a bonus that rises
                    // from 5 to 7 and a maximum of 100, the preview reads 0.27.
                    float aBonus = FormManager.GetHeroProperty(mHeroID, (int)HeroProperty.ATTACK, mAttackLevel + 1);
                    Bar_Attack_Next.sliderValue = (hero.mAttack + aBonus) / mMaxAttack;
                    break;
                //hp up
                case 3:
                    float hBonus = FormManager.GetHeroProperty(mHeroID, (int)HeroProperty.HP, mHPLevel + 1);
                    Bar_HP_Next.sliderValue = (hero.mHP + hBonus) / mMaxHP;
                    break;
                    //skill_1 up
                case 4:
                    // Previews one level above the selected property's stored level: stored level
                    // 4 previews 5 / 9, about 0.56.
                    Bar_Skill1_Next.sliderValue = (playerUpLevel+1) / mMaxSkill_1;
                    break;
                    //skill_2 up
                case 5:
                    Bar_Skill2_Next.sliderValue = (playerUpLevel+1) / mMaxSkill_2;
                    break;
            }
        }
    }
}
