using UnityEngine;

/// <summary>
/// Takes a carried card and puts it back at the end of the deck.
/// </summary>
public class Trash : MonoBehaviour
{
    Deck deck;
    // Use this for initialization
    void Start()
    {
        deck = GameObject.FindGameObjectWithTag("Deck").GetComponent<Deck>();
    }

    public void DropItem(Item _item)
    {
        deck.Put(_item.type.ToString() + _item.color.ToString());
    }
}
