/*
 * Runs one link in a chain of load steps. When isLoad becomes true, it instantiates its prefabs as
 * children, waits a frame, starts nextStep, and waits another frame. It then disposes its
 * subscriptions, optionally activates showObj, and removes only this component.
 */
using UnityEngine;
using System;
using System.Collections;
using UniRx;

public class LoadStep : MonoBehaviour
{
    public bool firstLoad = false;

    public IReactiveProperty<bool> isLoad;

    CompositeDisposable disposable = new CompositeDisposable();

    static int count = 0;

    public LoadStep nextStep;

    public GameObject[] prefabs;

    public bool lastShow = false;

    public GameObject showObj;

	// Use this for initialization
	void Awake ()
    {
        // Since the property starts at firstLoad, a step with firstLoad set begins loading as soon
        // as Awake subscribes.
        isLoad = new ReactiveProperty<bool>(firstLoad);

        isLoad.Subscribe(isload =>
        {
            if (isload)
            {
                Load().ToObservable().Subscribe().AddTo(disposable);
            }
        }).AddTo(disposable);

	}

    IEnumerator WaiteTimer()
    {
        yield return null;

        if (nextStep != null)
        {
            nextStep.isLoad.Value = true;
        }

        // count is static, shared by every step, and feeds the log line in Load.
        count++;
        yield return null;

        disposable.Dispose();

        if (lastShow)
        {
            showObj.SetActive(true);
        }

        Destroy(this);
    }

    IEnumerator Load()
    {
        Debug.Log("Step" + count);

        foreach (var p in prefabs)
        {
            GameObject go = Instantiate(p);

            go.transform.SetParent(this.transform, false);
        }

        yield return StartCoroutine("WaiteTimer");
    }
}
