/*
 * Keeps the local player's name and best score in PlayerPrefs, and keeps an in-memory list of
 * score entries. Awake loads the local user, and until it runs localUser is null, so IsNewRecord
 * and SubmitScore need Awake to have run first. RequestRankedInfo answers at once, with no network
 * request, from the list and the local user.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LightGameRankingDataManager : MonoBehaviour {
    public class RequestResponse {
        public HiScoreInfo[] rankedUsers;
        public HiScoreInfo localUser;
    }
    public class HiScoreInfo {
        public string name;
        public float score;

        public HiScoreInfo(string name, float score) {
            this.name = name;
            this.score = score;
        }
    }

    const string LOCAL_USER_NAME_KEY = "LocalUsersName";
    const string LOCAL_USER_SCORE_KEY = "LocalUsersScore";

    List<HiScoreInfo> hiScoreData = new List<HiScoreInfo>();
    HiScoreInfo localUser;

    /// <summary>
    /// The success callback runs synchronously with a fresh array copied from the list; the local
    /// user entry is the live object, not a copy.
    /// </summary>
    public void RequestRankedInfo(Action<RequestResponse> onRetrievedSuccess, Action onFail) {
        RequestResponse response = new RequestResponse ();
        response.localUser = localUser;
        response.rankedUsers = hiScoreData.ToArray ();
        onRetrievedSuccess (response);
    }

    public bool IsNewRecord(float newScore) {
        // A tie counts as a new record: with a best of 120, a score of 120 returns true.
        return newScore >= localUser.score;
    }

    public void SubmitScore(float score) {
        // localUser.score only ever rises. The entry added below holds that best score, not the
        // submitted one: with a best of 100, submitting 80 adds an entry of 100.
        if (score > localUser.score) {
            localUser.score = score;
        }

        hiScoreData.Add(new HiScoreInfo(localUser.name, localUser.score));
        SaveLocalUserData();
    }

    void SortHiScores() {
        // The comparer puts lower scores before higher ones, and equal scores compare as 0.
        hiScoreData.Sort((HiScoreInfo user1, HiScoreInfo user2) => {
            if(user1.score == user2.score) {
                return 0;
            }
            if(user1.score > user2.score) {
                return 1;
            }
            return -1;
        });
    }

    void Awake() {
        LoadLocalUserData ();
    }

    void LoadLocalUserData() {
        // These defaults apply when a key is missing, as on a first launch.
        string userName = "Unregistered User";
        float userScore = 0;
        if (PlayerPrefs.HasKey (LOCAL_USER_NAME_KEY)) {
            userName = PlayerPrefs.GetString (LOCAL_USER_NAME_KEY);
        }
        if (PlayerPrefs.HasKey (LOCAL_USER_SCORE_KEY)) {
            userScore = PlayerPrefs.GetFloat (LOCAL_USER_SCORE_KEY);
        }
        localUser = new HiScoreInfo (userName, userScore);
        // Writing straight back means both keys exist after the first load, defaults included.
        SaveLocalUserData ();
    }

    void SaveLocalUserData() {
        PlayerPrefs.SetString (LOCAL_USER_NAME_KEY, localUser.name);
        PlayerPrefs.SetFloat (LOCAL_USER_SCORE_KEY, localUser.score);
    }
}
