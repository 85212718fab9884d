/*
 * Controls one player's doctor. Move sends the NavMeshAgent to a point. Action casts short rays
 * straight ahead and 30° to each side, and the tag of the hit object decides whether to pick up,
 * place, discard or steal an item. The doctor carries at most one item, in itemCatched, which
 * points at one of its own item models under itemsPoint and not at the source object. Carrying an
 * item sets the agent's speed to 75% of moveSpeed. Update copies the carrying and moving state
 * into the Animator.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Doctor : MonoBehaviour
{
    public int playerNumber;
    public float moveSpeed = 10f;
    public Animator anim;

    public Transform body;
    public Transform itemsPoint;
    public Transform ray;
    public TextMesh txtNombre;

    public Item itemCatched;
    Rigidbody rb;
    List<Item> items = new List<Item>();
    /// <summary>
    /// The rays are tried in this order: straight, +30°, -30°. The first ray whose action succeeds
    /// ends the loop.
    /// </summary>
    float[] rayAng = new float[3] { 0f, 30f, -30f};

    public NavMeshAgent navAgent;
    public NavMeshObstacle navObstacle;
    public SkinnedMeshRenderer coat;
    public Transform otherCollision;
    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        navAgent = GetComponent<NavMeshAgent>();
        navObstacle = GetComponent<NavMeshObstacle>();
        navObstacle.enabled = false;
        txtNombre.text = GameSettings.playersName[playerNumber];
        // The PLAYER_COLOR value indexes playerColours, whose order matches the enum: BLUE is 1,
        // which gives Color.blue.
        coat.materials[2].color = GameSettings.playerColours[(int)GameSettings.playerColor[playerNumber]];

        // Every child must carry an Item, because GetItem and StealDoctor compare the type and
        // color of each entry.
        foreach (Transform child in itemsPoint)
        {
            child.gameObject.SetActive(false);
            items.Add(child.GetComponent<Item>());
        }

        itemCatched = null;
        navAgent.isStopped = true;
    }
	public void Update () 
    {
        if (itemCatched == null)
        {
            anim.SetBool("item", false);
        }
        else
        {
            anim.SetBool("item", true);
        }
        // isStopped starts true in Start. Move clears it, and Win and Defeat set it again.
        anim.SetBool("move", !navAgent.isStopped);

    }
    public void Move(Vector3 _destination, int _relativeToPosition)
    {
        // Passing 0 makes _destination an absolute point, and passing 1 makes it an offset. At
        // (2,0,3) with destination (1,0,0), 1 gives (3,0,3) and 0 gives (1,0,0).
        Vector3 position = transform.position * _relativeToPosition + _destination;


        navAgent.SetDestination(position);

        body.LookAt(position);


        navAgent.isStopped = false;

    }
    public void Action()
    {
        foreach (float angle in rayAng)
        {
            ray.localEulerAngles = new Vector3(0f, angle, 0f);
            bool actionSucessfull = false;
            RaycastHit hit;

            // The ray starts at the doctor's own position. Only its direction comes from the ray
            // transform, and it reaches 1 unit.
            if (Physics.Raycast(transform.position, ray.forward, out hit, 1f))
            {
                // A hit with any other tag leaves actionSucessfull false, so the next angle is
                // tried.
                switch (hit.transform.tag)
                {
                    case "Spawner":
                        actionSucessfull = GetItem(hit);
                        break;
                    case "Dock":
                        actionSucessfull = PutItem(hit);
                        break;
                    case "Trash":
                        actionSucessfull = DropItem(hit);
                        break;
                    case "Doctor":
                        actionSucessfull = StealDoctor(hit);
                        break;
                }

            }

            if (actionSucessfull)
                break;


        }


    }
    bool GetItem(RaycastHit _hit)
    {
        if (itemCatched != null)
            return false;

        Spawner spawner = _hit.transform.gameObject.GetComponent<Spawner>();
        Item item = spawner.GetItem();
        if (item)
        {
            // The spawner's Item supplies only a type and color. The doctor shows its own model
            // that matches them, and if several match, the last one wins.
            foreach (Item it in items)
            {
                if (it.type == item.type && it.color == item.color)
                {
                    itemCatched = it;
                    it.gameObject.SetActive(true);
                }
            }
            // With moveSpeed 10, the agent drops to 7.5 while carrying.
            navAgent.speed = moveSpeed*0.75f;
            return true;
        }
        return false;
    }
    bool PutItem(RaycastHit _hit)
    {
        if (itemCatched == null)
            return false;

        Dock dock = _hit.transform.gameObject.GetComponent<Dock>();
        // The Dock decides whether the item is accepted. On false, the doctor keeps carrying it.
        if (dock.PutItem(itemCatched))
        {
            itemCatched.gameObject.SetActive(false);
            itemCatched = null;
            navAgent.speed = moveSpeed;
            return true;

        }
        return false;
    }
    bool DropItem(RaycastHit _hit)
    {
        if (itemCatched == null)
            return false;

        Trash trash = _hit.transform.gameObject.GetComponent<Trash>();
        // A Trash hit succeeds whenever the doctor is carrying something.
        trash.DropItem(itemCatched);
        itemCatched.gameObject.SetActive(false);
        itemCatched = null;

        navAgent.speed = moveSpeed;
        return true;

    }
    bool StealDoctor(RaycastHit _hit)
    {
        if (itemCatched != null)
            return false;

        Doctor doctor = _hit.transform.gameObject.GetComponent<Doctor>();
        // Steal clears the other doctor's item and restores its speed. The returned Item is that
        // doctor's own model, so it too is matched by type and color.
        Item item = doctor.Steal();
        if (item)
        {
            foreach (Item it in items)
            {
                if (it.type == item.type && it.color == item.color)
                {
                    itemCatched = it;
                    it.gameObject.SetActive(true);
                }
            }
            navAgent.speed = moveSpeed*0.75f;
            return true;
        }
        return false;
    }
    public Item Steal()
    {
        // Unity's bool conversion is false for null or for a destroyed object.
        if (itemCatched)
        {
            Item i = itemCatched;
            itemCatched = null;
            i.gameObject.SetActive(false);

            navAgent.speed = moveSpeed;
            return i;
        }
        return null;
    }
    public void Win()
    {
        navAgent.isStopped = true;
        anim.SetTrigger("win");
        // Calling Steal here drops the carried item and restores speed; its return value is
        // discarded.
        Steal();

    }
    public void Defeat()
    {
        navAgent.isStopped = true;
        anim.SetTrigger("defeat");
        Steal();

    }
    private void OnCollisionStay(Collision collision)
    {
        string tag = collision.transform.tag;
        print(tag);
        // Records the first touching transform tagged neither Scenary nor Doctor. Nothing in this
        // class clears it, so later contacts are not recorded.
        if (tag != "Scenary" && tag != "Doctor" && otherCollision == null)
        {
            otherCollision = collision.transform;
        }


    }
}
