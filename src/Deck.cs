/*
 * Holds the draw pile as a list of card-name strings. Generate fills and shuffles it, Get removes
 * from the front and Put appends to the back. A card name is an item type name followed by a color
 * name, the same form Dock builds when it returns cards.
 */
using System.Collections.Generic;
using UnityEngine;

public class Deck : MonoBehaviour
{
    [SerializeField]
    public List<string> deck = new List<string>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public string Get()
    {
        // On an empty deck, deck[0] throws ArgumentOutOfRangeException.
        string card = deck[0];
        deck.RemoveAt(0);
        return card;
    }

    public void Put(string card)
    {
        deck.Add(card);
    }

    /// <summary>
    /// Builds 58 cards: 21 organs (5×4 + 1 multi), 17 viruses (4×4 + 1 multi) and 20 medicines
    /// (4×5).
    /// </summary>
    public void Generate()
    {
        deck.Clear();


        for (int i = 0; i < 5; i++) //Organos
        {
            deck.Add("ORGANRED");
            deck.Add("ORGANGREEN");
            deck.Add("ORGANBLUE");
            deck.Add("ORGANYELLOW");
        }
        deck.Add("ORGANMULTI");

        for (int i = 0; i < 4; i++) //Virus
        {
            deck.Add("VIRUSRED");
            deck.Add("VIRUSGREEN");
            deck.Add("VIRUSBLUE");
            deck.Add("VIRUSYELLOW");
        }
        deck.Add("VIRUSMULTI");

        for (int i = 0; i < 4; i++) //Medicinas
        {
            deck.Add("MEDICINERED");
            deck.Add("MEDICINEGREEN");
            deck.Add("MEDICINEBLUE");
            deck.Add("MEDICINEYELLOW");
            deck.Add("MEDICINEMULTI");
        }

        // The pile is shuffled by 1000 random swaps. The upper bound of the int Range is
        // exclusive, so both indices stay in range. A swap where both indices match changes
        // nothing.
        for (int i = 0; i < 1000; i++) //Revuelvo el mazo
        {
            int random_from = UnityEngine.Random.Range(0, deck.Count);
            int random_to = UnityEngine.Random.Range(0, deck.Count);
            string temp = deck[random_from];
            deck[random_from] = deck[random_to];
            deck[random_to] = temp;
        }
    }
}
