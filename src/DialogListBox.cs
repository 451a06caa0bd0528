using UnityEngine;

/// <summary>
/// Dialog with a content object that list items are parented under.
/// </summary>
public class DialogListBox : DialogBox {

    public GameObject content;
	// Use this for initialization
	void Start () {
		
	}
}
