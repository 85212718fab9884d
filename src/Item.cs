/*
 * Spins the item's first child 45 degrees per second around Y and 90 around X while rotate is set.
 */
using G = GameSettings;
using UnityEngine;

public class Item : MonoBehaviour {

    public G.ITEM_TYPE type;
    public G.ITEM_COLOR color;

    public bool rotate = true;

    Transform child;

    void Start()
    {
        child = transform.GetChild(0);
    }


    void Update ()
    {
        if(child && rotate)
        {
            child.Rotate(0, 45 * Time.deltaTime, 0);
            child.Rotate(90 * Time.deltaTime, 0, 0);
        }
    }

   
}
