using System;

namespace Controller
{
    /// <summary>
    /// One reward a supply crate can offer: gold (an id containing "gold") or the skill with this id
    /// for SkillTime seconds. Set in the scene on SuppliesSpawnController.
    /// </summary>
    [Serializable]
    public class RewardItem : IIdInfo
    {
        public string id;
        public float skillTime;

        public string Id { get { return id; } }

        public float SkillTime { get { return skillTime; } }
    }
}
