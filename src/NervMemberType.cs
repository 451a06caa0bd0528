/*
 * Describes one member type read from a parsed JSON object: display data as strings, speed, max
 * level, unlock condition and the raw ability list, from which MemberSkillType entries are built.
 * Cost1 and Cost2 are not read from the JSON. They keep their default until
 * NervMemberTypeContainer fills them from a CSV row keyed by Number, which is why they have public
 * setters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine; // TextAsset
using Constants = AldeVan.Models.Constants;
using ScottGarland;

public class NervMemberType : IIdInfo {

    public string Id {get; private set;}

    public string Number { get; private set; }

    /// <summary>
    /// アイコン画像
    /// </summary>
    public string Icon {get; private set;}

    /// <summary>
    /// キャラクター
    /// </summary>
    public string Prefab {get; private set;}

    /// <summary>
    /// メイン画像
    /// </summary>
    public string MainImage {get; private set;}

    /// <summary>
    /// ふりがな
    /// </summary>
    public string FuriganaName {get; private set;}

    /// <summary>
    /// チーム
    /// </summary>
    public string TeamType { get; private set; }

    /// <summary>
    /// 身長
    /// </summary>
    public string Height { get;private set; }

    /// <summary>
    /// 年令
    /// </summary>
    public string Age { get;private set; }

    /// <summary>
    /// 血液型
    /// </summary>
    public string BloodType { get;private set; }

    /// <summary>
    /// コスト
    /// </summary>
    public BigInteger Cost1 { get; set; }
    /// <summary>
    /// Second cost value, set from the same CSV row as Cost1.
    /// </summary>
    public BigInteger Cost2 { get; set; }
    /// <summary>
    /// 下げる毎秒速度
    /// </summary>
    public float Speed { get; private set; }

    /// <summary>
    /// レベルMAX
    /// </summary>
    public int MaxLevel { get; private set; }

    /// <summary>
    /// 解放条件。
    /// </summary>
    public ICondition UnlockCondition {get; private set;}

    /// <summary>
    /// スキル１
    /// </summary>
    public List<object> AbilityTypeList { get; private set; }

    /// <summary>
    /// Typed form of AbilityTypeList with one entry per element, built at the end of the
    /// constructor.
    /// </summary>
    public MemberSkillType[] MemberSkillType { get; private set; }



    public NervMemberType(IDictionary<string, object> source) {
        this.Id = source.GetString("id");
        this.Number = source.GetString("number");
        this.Icon = source.GetString("icon");
        this.Prefab = source.GetString("prefab");

        this.MainImage = source.GetString("main_image");
        this.FuriganaName = source.GetString("furigana_name");
        this.TeamType = source.GetString("team_type");
        this.Height = source.GetString("height");

        this.Age = source.GetString("age");
        // Read from the key "boold_type" as spelled here, so data files must use that same key.
        this.BloodType = source.GetString("boold_type");
        // Speed and max level go through the typed getters, which convert the parsed JSON number
        // to float and int.
        this.Speed = source.GetSingle("speed");
        this.MaxLevel = source.GetInt32("max_level");
        // A missing unlock_condition means the member is always unlocked.
        this.UnlockCondition = source.DeserializeValueOrDefaultLazy<ConditionBase>("unlock_condition", () => ConditionAlwaysTrue.Default);

        // ToList gives this object its own List built from the parsed sequence.
        this.AbilityTypeList = source.GetList("ability_types").ToList();

        // Every ability entry must be a JSON object, or the cast throws while the array is built.
        this.MemberSkillType = (from x in this.AbilityTypeList.Cast<IDictionary<string, object>>()
                                select new MemberSkillType(x)).ToArray<MemberSkillType>();
        
    }


}
