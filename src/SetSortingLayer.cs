/*
 * Applies a sorting layer name and order to a renderer. Reset fills in the defaults, and
 * OnValidate pushes edited values while the component is enabled.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour
{
    public Renderer renderer;
    public string sortingLayerName;
    public int sortingOrder;

    void Reset(){
        renderer = GetComponent<Renderer>();
		sortingLayerName = "Default";
		sortingOrder = 0;
    }

    void OnValidate(){
        if (enabled){
            renderer.sortingLayerName = sortingLayerName;
            renderer.sortingOrder = sortingOrder;
        }
    }

    void Start () {
    }
}
