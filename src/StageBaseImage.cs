/*
 * Shows the stage background by instantiating the prefab for a stage number under this object, and
 * replaces the previous instance each time. Loaded prefabs are cached by resource path, and for a
 * first enemy the swap happens inside a fade effect.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class StageBaseImage : MonoBehaviour
{
    GameObject stageBasePrefab;

    Dictionary<string, GameObject> stageBaseDictionary = new Dictionary<string, GameObject>();
    int Count = 1;
    //==============================================================================
    void Start()
    {
    }
    //==============================================================================
    void Update()
    {
    }
    //==============================================================================
    public bool CreateStageBase(string stageNumber, bool firstEnemy)
    {
        // The empty string is what StageBaseNumber holds before any stage is picked, so nothing is
        // built and false is returned.
        if(stageNumber == string.Empty)
        {
            return false;
        }
        

        if (firstEnemy)
        {
            var fadeEffect = EventCameraPresenter.Current.dialogViewContainer.CreateFadeInOut();
            // The prefab is swapped inside the fade's callback, so the change happens during the
            // transition and not at once.
            fadeEffect.Refresh(() => {
                CreateStagePrefab(stageNumber);
            });
        }
        else
        {
            CreateStagePrefab(stageNumber);
        }
        return true;
    }
    //==============================================================================
    void CreateStagePrefab(string stageNumber)
    {
        if (stageBasePrefab != null)
        {
            Destroy(stageBasePrefab);
        }
        string load = "Prefabs/StageBase/stage_" + stageNumber;
        // Each path is loaded from Resources only once, and later calls reuse the cached asset.
        if(!stageBaseDictionary.ContainsKey(load)) {
            GameObject stageBase = Resources.Load ("Prefabs/StageBase/stage_" + stageNumber) as GameObject;
            stageBaseDictionary[load] = stageBase;
        }
        stageBasePrefab = Instantiate (stageBaseDictionary[load]);
        // Passing false keeps the prefab's local position, rotation and scale relative to this
        // object.
        stageBasePrefab.transform.SetParent (this.transform, false);

    }
    //==============================================================================
}
