using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

namespace Controller
{
    /// <summary>
    /// Sends a floating supply crate every spawnInterval seconds (one at a time). A tapped crate
    /// offers a random reward for watching a video ad (the ad reward dialog, which calls RemoveDialog
    /// or LookAd). After a watched ad a crate drops, opens and gives the reward: gold (50 times the
    /// stage's base gold, as coins from the crate) or the skill of that id (its Skill* class) for
    /// SkillTime seconds.
    /// </summary>
    public class SuppliesSpawnController : MonoBehaviour
    {
        public Views.SuppliesFloatingMatter floatingMatterPrefab;
        public Views.SuppliesBox suppliesBoxPrefab;
        public float spawnInterval = 90f;
        public List<RewardItem> rewardItems = new List<RewardItem>();

        Views.SuppliesFloatingMatter floatingMatter;
        RewardItem rewardItem;
        Vector3 rewardPosition;
        GameObject dialog;

        IEnumerator Start()
        {
            while (true)
            {
                yield return new WaitForSeconds(spawnInterval);
                if (floatingMatter == null && dialog == null && !GameModel.Current.rebirthActive.Value)
                {
                    Spawn();
                }
            }
        }

        void Spawn()
        {
            floatingMatter = Instantiate(floatingMatterPrefab);
            floatingMatter.transform.SetParent(transform, false);
            floatingMatter.ClickAsObservable().Subscribe(_ =>
            {
                rewardItem = rewardItems[UnityEngine.Random.Range(0, rewardItems.Count)];
                rewardPosition = floatingMatter.transform.localPosition;
                Destroy(floatingMatter.gameObject);
                dialog = EventCameraPresenter.Current.dialogViewContainer.CreateAdRewardDialog(rewardItem);
            }).AddTo(floatingMatter);
            floatingMatter.TimeOutAsObservable().Subscribe(_ => Destroy(floatingMatter.gameObject)).AddTo(floatingMatter);
        }

        public void RemoveDialog()
        {
            Destroy(dialog);
        }

        public void LookAd()
        {
            RemoveDialog();
            var item = rewardItem;
            var videoAd = GameObject.FindWithTag("VideoAd").GetComponent<VideoAd>();
            videoAd.CompletedAsObservable().Select(_ => true)
                .Merge(videoAd.FailedAsObservable().Select(_ => false))
                .Take(1)
                .Where(watched => watched)
                .Subscribe(_ => Drop(item))
                .AddTo(this);
            videoAd.Show();
        }

        void Drop(RewardItem item)
        {
            var box = Instantiate(suppliesBoxPrefab);
            box.transform.SetParent(transform, false);
            box.transform.localPosition = rewardPosition;
            box.FinishedAsObservable().Take(1).Subscribe(_ =>
            {
                GameModel.Current.Statistics.SupplyCount.Value++;
                GiveReward(item, box.transform);
                Destroy(box.gameObject, 1f);
            }).AddTo(box);
        }

        void GiveReward(RewardItem item, Transform from)
        {
            if (item.Id.IndexOf("gold") != -1)
            {
                UICameraPresenter.Current.itemTypeBox.CreateRewardCoin(50, from);
                return;
            }
            // Skill ids are the names of their Skill* classes, which take (SkillModel, float time).
            var skillModel = GameModel.Current.SkillInventory.Items.First(x => x.SkillType.Id == item.Id);
            var skill = (ISkill)Activator.CreateInstance(typeof(SkillBase).Assembly.GetType(item.Id), skillModel, item.SkillTime);
            skill.Activate();
        }
    }
}
