/*
 * Creates one UI button for a ButtonContainer by cloning a template under the state box content
 * and labels it with the container's Name. Clicking the button marks that container's Id as the
 * current one.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public static class ButtonToUi
{
    public static bool ToUI (this ButtonContainer source,UICameraPresenter uicamerapresenter)
    {
        // The template is active only while it is cloned, so the copy starts active; it is
        // deactivated again below.
        uicamerapresenter.uiStatebox.buttonPrefab.gameObject.SetActive(true);
		
        var buttonObject = GameObject.Instantiate(uicamerapresenter.uiStatebox.buttonPrefab);
        // Passing false keeps the clone's local layout values instead of its world position.
        buttonObject.transform.SetParent(uicamerapresenter.uiStatebox.content.transform,false);
        buttonObject.onClick.AsObservable().Subscribe(_ =>
        {
            uicamerapresenter.gameModel.ButtonContainerBox.IsCurrentReactiveId = source.Id;
        });
        
        source.IsReactive.Subscribe(s =>
        {
            if(s == true)		Debug.Log ("create OB");
            else { Debug.Log("delete OB"); }
        });
        
        buttonObject.transform.GetChild(0).GetComponent<Text>().text = source.Name;
		
        uicamerapresenter.uiStatebox.buttonPrefab.gameObject.SetActive(false);
		
		
        return true;
    }
}
