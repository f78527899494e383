/*
 * Combines a list of parade rule effects, each a name, numeric type and value, into one
 * IParadeRule that battle and item code can query. generateFromNetData reads the effect triples
 * from a network hashtable, and the constructor wraps each triple in a ParadeRuleEffect. Every
 * query on the container asks all effects and merges their answers: permissions by AND, success by
 * OR, numeric results by summing each effect's change from the same base, and display strings by
 * comma concatenation. Each effect looks its type up in a category table, reacts only to queries
 * of its own category, and invokes its event handler whenever it applies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParadeRuleParam : IParadeRule
{
    /// <summary>
    /// Pairs the three lists by index up to typeList.Count, so nameList and valueList must hold at
    /// least that many entries or the indexer throws ArgumentOutOfRangeException; extra entries are
    /// ignored.
    /// </summary>
    public ParadeRuleParam(List<string> nameList, List<int> typeList, List<int> valueList)
    {
        m_effects = new List<IParadeRule>();
        for (int i = 0; i < typeList.Count; i++)
        {
            m_effects.Add(new ParadeRuleEffect(nameList[i], typeList[i], valueList[i]));
        }
    }
    public static IParadeRule generateFromNetData(Hashtable netData)
    {
        List<string> nameList = new List<string>();
        List<int> typeList = new List<int>();
        List<int> valueList = new List<int>();

        // A missing or null aParadeRule entry yields a container with no effects. Such a container
        // allows every skill and herb, never reports success, leaves damage and healing unchanged
        // and gives empty display strings.
        if (netData.ContainsKey("aParadeRule") && netData["aParadeRule"] != null)
        {
            // Each element must be a Hashtable whose type and val are boxed ints, because the
            // unboxing casts throw InvalidCastException for any other numeric type. If aParadeRule
            // is not an ArrayList, the as-cast gives null and the foreach throws.
            foreach (Hashtable effect in (netData["aParadeRule"] as ArrayList))
            {
                nameList.Add((string)effect["name"]);
                typeList.Add((int)effect["type"]);
                valueList.Add((int)effect["val"]);
            }
        }
        return new ParadeRuleParam(nameList, typeList, valueList);
    }
    public bool canUseSkill(AbilityParam ap)
    {
        bool bUseSkill = true;
        // Every effect is asked, and a single false answer forbids the skill; effects outside the
        // resist and skill-hierarchy categories answer true.
        m_effects.ForEach((a) => { bUseSkill &= a.canUseSkill(ap); });
        return bUseSkill;
    }
    public int calcSkillDamage(AbilityParam ap, int damage)
    {
        int baseDamage = damage;
        // Each effect computes from the original damage and only its difference is added, so
        // effects stack additively instead of compounding: base 100 with a 50% and a 120% effect
        // gives 100 - 50 + 20 = 70.
        m_effects.ForEach((a) => { damage += a.calcSkillDamage(ap, baseDamage) - baseDamage; });
        return damage;
    }
    public bool checkSuccess(AbilityParam ap)
    {
        bool successed = false;
        // The || short-circuits, so once one effect succeeds the later effects are not called;
        // they neither draw a random number nor fire their event handlers.
        m_effects.ForEach((a) => { successed = successed || a.checkSuccess(ap); });
        return successed;
    }
    public bool m_bCanCritical
    {
        get
        {
            bool bEnableCritical = true;
            m_effects.ForEach((a) => { bEnableCritical &= a.m_bCanCritical; });
            return bEnableCritical;
        }
    }
    public bool m_bCanTrait
    {
        get
        {
            bool bUseTrait = true;
            m_effects.ForEach((a) => { bUseTrait &= a.m_bCanTrait; });
            return bUseTrait;
        }
    }
    public bool canUseHerb(ItemSpec item)
    {
        bool bUseHerb = true;
        m_effects.ForEach((a) => { bUseHerb &= a.canUseHerb(item); });
        return bUseHerb;
    }
    public float calcHerbHeal(ItemSpec item, float healPoint)
    {
        float basePoint = healPoint;
        // Uses the same additive stacking as calcSkillDamage: each effect scales the original heal
        // point and only its change is accumulated.
        m_effects.ForEach((a) => { healPoint += a.calcHerbHeal(item, basePoint) - basePoint; });
        return healPoint;
    }
    public string m_dispTitle
    {
        get
        {
            string totalTitle = string.Empty;
            // Every entry, the first included, is prefixed with a comma, so two effects give
            // ",A,B" and no effects give an empty string; the other display properties below join
            // their parts the same way.
            m_effects.ForEach((a) => { totalTitle += "," + a.m_dispTitle; });
            return totalTitle;
        }
    }
    public string m_dispText
    {
        get
        {
            string totalText = string.Empty;
            m_effects.ForEach((a) => { totalText += "," + a.m_dispText; });
            return totalText;
        }
    }
    public string m_iconFilePath
    {
        get
        {
            string totalFilePath = string.Empty;
            m_effects.ForEach((a) => { totalFilePath += "," + a.m_iconFilePath; });
            return totalFilePath;
        }
    }
    public string m_dispTextLabel
    {
        get
        {
            string totalTextLabel = string.Empty;
            m_effects.ForEach((a) => { totalTextLabel += "," + a.m_dispTextLabel; });
            return totalTextLabel;
        }
    }
    /// <summary>
    /// The container itself never displays as an effect. Its event handler getter returns null and
    /// its setter discards the value, so handlers live on the individual effects in m_effects.
    /// </summary>
    public bool m_bDispEffect { get { return false; } }

    public List<IParadeRule> m_effects { get; private set; }
    public System.Action m_eventHandler { get { return null; } set { } }

    public class ParadeRuleEffect : IParadeRule
    {
        /// <summary>
        /// An m_value of -1 marks the effect as a prohibition rather than a percentage: it blocks
        /// the skill, herb, critical or trait it covers and shows the not label.
        /// </summary>
        private const int invalidValue = -1;

        public ParadeRuleEffect(string name, int type, int value)
        {
            m_name = name;
            m_type = type;
            m_value = value;
            // Starting with an empty delegate keeps m_eventHandler non-null, so the methods below
            // can invoke it without a null check unless a caller assigns null; extra listeners can
            // be added with +=.
            m_eventHandler += () => { };
        }
        public bool canUseSkill(AbilityParam ap)
        {
            bool successed = true;

            // Only prohibition entries can forbid a skill; any percentage value lets the skill
            // through here and takes effect in calcSkillDamage instead.
            if (m_value != invalidValue)
            {
                return true;
            }

            bool resist = _equalsCategory(_CATEGORY.RESIST) &&
                             (ap.m_aResist.Contains(m_type) == successed);

            // The && short-circuits, so m_skillHierarchy, which throws for types outside 100 to
            // 105, is only read for skill-hierarchy effects.
            bool hierarchy = _equalsCategory(_CATEGORY.SKILL_HIERARCHY) &&
                             (ap.m_hierarchy == m_skillHierarchy);

            if (resist || hierarchy)
            {
                m_eventHandler();
                return false;
            }
            return true;
        }
        public int calcSkillDamage(AbilityParam ap, int damage)
        {
            bool successed = true;

            bool resist = _equalsCategory(_CATEGORY.RESIST) &&
                            (ap.m_aResist.Contains(m_type) == successed);

            bool hierarchy = _equalsCategory(_CATEGORY.SKILL_HIERARCHY) &&
                            (ap.m_hierarchy == m_skillHierarchy);

            if (resist || hierarchy)
            {
                m_eventHandler();
                // m_value is a percentage rounded up: damage 37 at a value of 50 gives ceil(18.5)
                // = 19. A value of 100 skips the float arithmetic and returns damage unchanged.
                return m_value == 100 ? damage : (int)Mathf.Ceil(damage * m_value / 100f);
            }
            return damage;
        }
        public bool checkSuccess(AbilityParam ap)
        {
            // Only resist effects whose type appears in the ability's resist list can succeed; for
            // all others the handler is not fired and no random number is drawn.
            if (!_equalsCategory(_CATEGORY.RESIST) || ap.m_aResist.IndexOf(m_type) == -1)
            {
                return false;
            }
            m_eventHandler();
            // The draw from the shared global generator is compared with m_value as a percentage
            // threshold, so with m_value 30 any draw below 30 succeeds.
            int battleRand = ZnRandom.globalInstance().getRange16(0, 99);

            return battleRand < m_value ? true : false;
        }

        public bool canUseHerb(ItemSpec item)
        {
            // Only a herb prohibition blocks here, and all four conditions must hold: herb
            // category, type 99, the item equal to the spec with id 0, and m_value -1.
            if (_equalsCategory(_CATEGORY.USE_HERB) && m_type == 99 && ItemSpec.getSpecFromId(0).isEqual(item) && m_value == invalidValue)
            {
                m_eventHandler();
                return false;
            }
            return true;
        }
        public float calcHerbHeal(ItemSpec item, float healPoint)
        {
            // Scaling applies to any item that canUseHerb accepts, not only the spec with id 0.
            // When canUseHerb refuses, it has already fired the handler, and the heal point is
            // returned unchanged.
            if (_equalsCategory(_CATEGORY.USE_HERB) && m_type == 99 && canUseHerb(item))
            {
                m_eventHandler();
                return m_value == 100 ? healPoint : Mathf.Ceil(healPoint * m_value / 100f);
            }
            return healPoint;
        }
        public bool m_bCanCritical
        {
            get
            {
                // Effects of other categories never block criticals; a critical-category effect
                // blocks them only as a -1 prohibition.
                if (!_equalsCategory(_CATEGORY.CRITICAL)) { return true; }
                return m_value != invalidValue ? true : false;
            }
        }
        public bool m_bCanTrait
        {
            get
            {
                // Follows the same rule as m_bCanCritical, applied to the trait category.
                if (!_equalsCategory(_CATEGORY.TRAIT)) { return true; }
                return m_value != invalidValue ? true : false;
            }
        }

        public string m_dispTitle
        {
            get
            {
                if (_equalsCategory(_CATEGORY.RESIST))
                {
                    // Resist titles format message 2390 with the message for this resist type, so
                    // m_type must be a valid index into A_RESIST_TYPE_MSG_ID.
                    return Printf.printf(
                        MessageManager.getInstance().getMessage(2390),
                        MessageManager.getInstance().getMessage((int)MonsterCommon.A_RESIST_TYPE_MSG_ID[m_type])
                    );
                }
                else if (_equalsCategory(_CATEGORY.SKILL_HIERARCHY))
                {
                    return MessageManager.getInstance().getMessage(2399);
                }
                else if (_equalsCategory(_CATEGORY.CRITICAL))
                {
                    return MessageManager.getInstance().getMessage(2400);
                }
                else if (_equalsCategory(_CATEGORY.TRAIT))
                {
                    return MessageManager.getInstance().getMessage(2401);
                }
                // Only herb effects reach this point, and their title is the name of the
                // consumable item for spec id 0. The as-cast yields null if that item is not a
                // ProfileItemConsume.
                ItemSpec spec = ItemSpec.getSpecFromId(0);
                ProfileItemConsume profItem = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(spec) as ProfileItemConsume;
                return profItem.m_name;
            }
        }
        public string m_dispText
        {
            get
            {
                return m_name;
            }
        }
        public string m_iconFilePath
        {
            get
            {
                // _typeToIconPathDic has the same keys as the category table. Types with an empty
                // entry give just the folder prefix, and an unknown type throws
                // KeyNotFoundException.
                return "skillIcon/" + _typeToIconPathDic[m_type];
            }
        }
        public string m_dispTextLabel
        {
            get
            {
                // Prohibitions take precedence over every other label.
                if (m_value == invalidValue) { return "not"; }

                if (m_type == 99) { return m_value > 100 ? "up" : "down"; }

                // Resist display groups 7 to 10 treat any positive value as up, while herbs and
                // other groups compare against 100; under that comparison, a value of exactly 100
                // reads down and 120 reads up.
                switch (MonsterCommon.getDispResist(m_type))
                {
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        return m_value > 0 ? "up" : "down";
                    default:
                        return m_value > 100 ? "up" : "down";
                }
            }
        }
        /// <summary>
        /// Prohibition entries are hidden from the effect display, and percentage entries are
        /// shown.
        /// </summary>
        public bool m_bDispEffect { get { return m_value == invalidValue ? false : true; } }

        public System.Action m_eventHandler { get; set; }
        public List<IParadeRule> m_effects { get { return null; } }

        // -----------------------------------------------------------------
        private static readonly Dictionary<int, string> _typeToIconPathDic = new Dictionary<int, string>
        {
            { 00, "mera.png"},
            { 01, "io.png"},
            { 02, "bagi.png"},
            { 03, "hyado.png"},
            { 04, "dein.png"},
            { 05, "doruma.png"},
            { 06, "gira.png"},
            { 07, string.Empty},
            { 08, "breathFire.png"},
            { 09, "breathIce.png"},
            { 10, "sealTaigi.png"},
            { 11, "sealZangeki.png"},
            { 12, "sealBreath.png"},
            { 13, "sealDance.png"},
            { 14, "rukani.png"},
            { 15, "bomie.png"},
            { 16, "fool.png"},
            { 17, string.Empty},
            { 18, "zaki.png"},
            { 19, "manusa.png"},
            { 20, "poison.png"},
            { 21, "mahotora.png"},
            { 22, "mahoton.png"},
            { 23, "confusion.png"},
            { 24, string.Empty},
            { 25, "paralysis.png"},
            { 26, "sleep.png"},
            { 27, "down.png"},
            { 99, "herb.png"},
            { 100, "magic.png"},
            { 101, "zangeki.png"},
            { 102, "breath.png"},
            { 103, "dance.png"},
            { 104, "taigi.png"},
            { 105, "special.png"},
            { 106, "critical.png"},
            { 107, "trait.png"}
        };

        /// <summary>
        /// Types 0 to 27 are resists, 99 is the herb rule, 100 to 105 are skill hierarchies, 106 is
        /// criticals and 107 is traits. _equalsCategory indexes this table directly, so an effect
        /// with any other type throws KeyNotFoundException from every query that checks its
        /// category.
        /// </summary>
        private static readonly Dictionary<int, _CATEGORY> _typeToCategoryDic = new Dictionary<int, _CATEGORY>
        {
            { 00, _CATEGORY.RESIST},
            { 01, _CATEGORY.RESIST},
            { 02, _CATEGORY.RESIST},
            { 03, _CATEGORY.RESIST},
            { 04, _CATEGORY.RESIST},
            { 05, _CATEGORY.RESIST},
            { 06, _CATEGORY.RESIST},
            { 07, _CATEGORY.RESIST},
            { 08, _CATEGORY.RESIST},
            { 09, _CATEGORY.RESIST},
            { 10, _CATEGORY.RESIST},
            { 11, _CATEGORY.RESIST},
            { 12, _CATEGORY.RESIST},
            { 13, _CATEGORY.RESIST},
            { 14, _CATEGORY.RESIST},
            { 15, _CATEGORY.RESIST},
            { 16, _CATEGORY.RESIST},
            { 17, _CATEGORY.RESIST},
            { 18, _CATEGORY.RESIST},
            { 19, _CATEGORY.RESIST},
            { 20, _CATEGORY.RESIST},
            { 21, _CATEGORY.RESIST},
            { 22, _CATEGORY.RESIST},
            { 23, _CATEGORY.RESIST},
            { 24, _CATEGORY.RESIST},
            { 25, _CATEGORY.RESIST},
            { 26, _CATEGORY.RESIST},
            { 27, _CATEGORY.RESIST},
            { 99, _CATEGORY.USE_HERB},
            { 100, _CATEGORY.SKILL_HIERARCHY},
            { 101, _CATEGORY.SKILL_HIERARCHY},
            { 102, _CATEGORY.SKILL_HIERARCHY},
            { 103, _CATEGORY.SKILL_HIERARCHY},
            { 104, _CATEGORY.SKILL_HIERARCHY},
            { 105, _CATEGORY.SKILL_HIERARCHY},
            { 106, _CATEGORY.CRITICAL},
            { 107, _CATEGORY.TRAIT}
        };

        private string m_name { get; set; }
        private int m_type { get; set; }
        private int m_value { get; set; }

        private enum _CATEGORY { RESIST, USE_HERB, SKILL_HIERARCHY, CRITICAL, TRAIT, }

        private bool _equalsCategory(_CATEGORY category)
        {
            return _typeToCategoryDic[m_type] == category ? true : false;
        }

        private int m_resist
        {
            get
            {
                return m_type;
            }
        }
        private int m_skillHierarchy
        {
            get
            {
                // Maps the hierarchy types 100 to 105 onto levels 1 to 6 for comparison with
                // AbilityParam.m_hierarchy; the table is rebuilt on every read.
                Dictionary<int, int> hierachyHash = new Dictionary<int, int>
                {
                    {100, 1},
                    {101, 2},
                    {102, 3},
                    {103, 4},
                    {104, 5},
                    {105, 6},
                };
                return hierachyHash[m_type];
            }
        }
    }
}
