/*
 * Models one organ slot as a state machine. PutItem accepts an item only if its color matches the
 * slot or is MULTI, and then moves the state by item type. It plays effects and a sound, and
 * returns true when the item was used. Cards used up by a state change go back to the Deck as
 * "TYPECOLOR" strings, such as "VIRUSRED", so the scene needs an object tagged Deck. Start hides
 * the organ and every effect to match the initial VOID state.
 */
using UnityEngine;

public class Dock : MonoBehaviour
{
    public int playerNumber;
    public enum STATE
    {
        INFECTED = -1, VOID = 0, HEALTHY = 1, VACCINTED = 2, INVULNERABLE = 3
    }
    public STATE state = STATE.VOID;
    
    public GameSettings.ITEM_COLOR color;
    public GameObject organ;
    public ParticleSystem fxInfected;
    public ParticleSystem fxInvulnerable;
    public ParticleSystem fxVaccinated;
    public ParticleSystem fxDestroyed;

    public AudioClip sndPlaced;
    public AudioClip sndVaccined;
    public AudioClip sndInfected;
    public AudioClip sndDestroyed;
    public AudioClip sndImmunized;

    AudioSource snd;

    Item itemVirus;
    Item itemMedicine;
    Item itemOrgan;

    Deck deck;
    // Use this for initialization
    void Start()
    {
        snd = GetComponent<AudioSource>();
        FxStop(fxInfected);
        FxStop(fxInvulnerable);
        FxStop(fxVaccinated);
        FxStop(fxDestroyed);
        organ.SetActive(false);

        deck = GameObject.FindGameObjectWithTag("Deck").GetComponent<Deck>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public bool PutItem(Item _item)
    {
        // A MULTI item fits any slot. Any other color mismatch falls through to return false.
        if (_item.color == color || _item.color == GameSettings.ITEM_COLOR.MULTI)
        {
            switch (_item.type)
            {
                case GameSettings.ITEM_TYPE.ORGAN:
                    // An organ is accepted only on an empty slot. itemOrgan is kept so the card
                    // can be returned if the organ is destroyed.
                    if(state == STATE.VOID)
                    {
                        state = STATE.HEALTHY;
                        organ.SetActive(true);
                        itemOrgan = _item;
                        snd.PlayOneShot(sndPlaced);
                        return true;
                    }
                    break;
                case GameSettings.ITEM_TYPE.VIRUS:
                    // The vaccine cancels the virus: both cards go back to the deck and the organ
                    // stays. itemMedicine was stored on the HEALTHY to VACCINTED step.
                    if(state == STATE.VACCINTED)
                    {
                        state = STATE.HEALTHY;
                        FxStop(fxVaccinated);
                        snd.PlayOneShot(sndPlaced);
                        deck.Put(itemMedicine.type.ToString()+ itemMedicine.color.ToString());
                        deck.Put(_item.type.ToString() + _item.color.ToString());
                        return true;
                    }
                    // These checks come after the VACCINTED branch, which returns first, so a
                    // single virus moves the state only one step.
                    if (state == STATE.HEALTHY)
                    {
                        state = STATE.INFECTED;
                        FxPlay(fxInfected);
                        snd.PlayOneShot(sndInfected);
                        itemVirus = _item;
                        return true;
                    }
                    // A second virus destroys the organ. Three cards return to the deck, this
                    // virus, the stored virus and the organ, and the slot goes back to VOID.
                    if (state == STATE.INFECTED)
                    {
                        state = STATE.VOID;
                        organ.SetActive(false);
                        FxStop(fxInfected);
                        FxPlay(fxDestroyed);
                        snd.PlayOneShot(sndDestroyed);
                        deck.Put(_item.type.ToString() + _item.color.ToString());
                        deck.Put(itemVirus.type.ToString() + itemVirus.color.ToString());
                        deck.Put(itemOrgan.type.ToString() + itemOrgan.color.ToString());
                        return true;
                    }
                    break;
                case GameSettings.ITEM_TYPE.MEDICINE:
                    // A cure returns the stored virus and this medicine to the deck.
                    if(state == STATE.INFECTED)
                    {
                        state = STATE.HEALTHY;
                        FxStop(fxInfected);
                        snd.PlayOneShot(sndVaccined);
                        deck.Put(itemVirus.type.ToString() + itemVirus.color.ToString());
                        deck.Put(_item.type.ToString() + _item.color.ToString());
                        return true;
                    }
                    if (state == STATE.HEALTHY)
                    {
                        state = STATE.VACCINTED;
                        FxPlay(fxVaccinated);
                        snd.PlayOneShot(sndVaccined);
                        itemMedicine = _item;
                        return true;
                    }
                    // A second medicine makes the organ INVULNERABLE, and no card returns to the
                    // deck. No branch accepts any item in that state, so PutItem returns false
                    // from then on.
                    if (state == STATE.VACCINTED)
                    {
                        state = STATE.INVULNERABLE;
                        FxStop(fxVaccinated);
                        FxPlay(fxInvulnerable);
                        snd.PlayOneShot(sndImmunized);
                        return true;
                    }
                    break;
            }
        }
        return false;
    }
    /// <summary>
    /// FxStop deactivates the effect's GameObject after stopping it. FxPlay reactivates it before
    /// Play.
    /// </summary>
    void FxStop(ParticleSystem fx)
    {
        fx.Stop();
        fx.gameObject.SetActive(false);
    }
    void FxPlay(ParticleSystem fx)
    {
        fx.gameObject.SetActive(true);
        fx.Play();
    }
}
