using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offers one card at a time, drawn from the deck and shown as the hidden child Item of the same
/// type and colour.
/// </summary>
public class Spawner : MonoBehaviour
{
    public Item item;
    List<Item> items = new List<Item>();

    Deck deck;
    // Use this for initialization
    void Start()
    {
        deck = GameObject.FindGameObjectWithTag("Deck").GetComponent<Deck>();

        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
            items.Add(child.GetComponent<Item>());
        }
        item = null;
    }

    // Update is called once per frame
    void Update()
    {
        // Refills as soon as the card is taken, while the deck has one.
        if (item == null && deck.deck.Count > 0)
        {
            // Card names are type plus colour, e.g. "ORGANRED", as Deck.Generate builds them.
            string card = deck.Get();
            item = items.Find(it => it.type.ToString() + it.color.ToString() == card);
            item.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hands over the shown card and hides it, or null when the spawner holds none.
    /// </summary>
    public Item GetItem()
    {
        Item i = item;
        if (i)
        {
            i.gameObject.SetActive(false);
            item = null;
        }
        return i;
    }
}
