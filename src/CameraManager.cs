/*
 * Once per frame, turns the camera transform toward a smoothed point built from the doctors'
 * positions. Start finds the MatchManager by its tag, so the scene needs an object with that tag
 * before Update runs.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public Transform cam;
    private MatchManager matchManager;
    public float dist;
    public Vector3 targetPoint;
    public float angle = 60f;
    public float minDistance = 5f;
    public float maxDistance = 15f;
    public float followSpeed = 5f;

    // Use this for initialization
    void Start()
    {
        matchManager = GameObject.FindGameObjectWithTag("MatchManager").GetComponent<MatchManager>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 meanPosition = Vector3.zero;
        foreach(var doctor in matchManager.doctors)
        {
            meanPosition += doctor.transform.position;
        }
        // The sum of the doctor positions is divided by the number of entries in players, not by
        // the number of doctors.
        meanPosition /= matchManager.players.Count;
        // With followSpeed 5 and a 0.02 s frame, t is 0.1, so each frame the point closes 10% of
        // its remaining gap.
        targetPoint = Vector3.Lerp(targetPoint, meanPosition, followSpeed * Time.deltaTime);
        transform.LookAt(targetPoint);

    }
}
