/*
 * Drives a computer-controlled hand that pulls itself toward the nearest unbroken grabbable and
 * sticks to what it hits. Each frame Update first drops all joints if the hand is too far from its
 * shoulder, then searches for a target and pushes the hand toward it. On contact, a FixedJoint2D
 * pins the hand to the other body, and Grabbable-tagged items are told they are being held, which
 * starts their break countdown.
 */
using UnityEngine;

public class BotGrabScript : MonoBehaviour {
    Vector2 movement;
    float speed = 400;
    /// <summary>
    /// Distance from the shoulder, in world units, beyond which every joint on the hand is removed.
    /// </summary>
    float MAX_DISTANCE_BEFORE_RELEASE = 3;
    public GameObject shoulder;
    GameManager gameManager;
    void Start() {
        this.gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void ReleaseIfTooFar() {
        Vector2 shoulderDistance = gameObject.transform.position - shoulder.gameObject.transform.position;
        float dist = shoulderDistance.magnitude;

        if (dist > this.MAX_DISTANCE_BEFORE_RELEASE) {
            // Retirer les joints
            foreach (FixedJoint2D joint in gameObject.GetComponents<FixedJoint2D>()) Destroy(joint);
        }
    }

    /// <summary>
    /// Returns the closest Grabbable-tagged object that is not broken, or null if there are none or
    /// all are broken. An object without a GrabbableItemScript counts as unbroken.
    /// </summary>
    private GameObject GetNearestGrabbable() {
        GameObject[] grabbables = GameObject.FindGameObjectsWithTag("Grabbable");
        if (grabbables.Length == 0) {
            return null;
        }

        GameObject nearestGrabbable = null;
        foreach (GameObject grabbable in grabbables) {
            bool isBroken = false;
            GrabbableItemScript grabbableScript = grabbable.gameObject.GetComponent<GrabbableItemScript>();
            if (grabbableScript) {
                isBroken = grabbableScript.isBroken;
            }

            // The first unbroken candidate is taken as is; each later one replaces it only when
            // strictly closer, so on a tie the earlier one in the search result wins.
            if (!isBroken && nearestGrabbable == null) {
                nearestGrabbable = grabbable;
            } else if (!isBroken) {
                Vector2 grabbableDistance = grabbable.transform.position - transform.position;
                float distance = grabbableDistance.magnitude;

                float nearestDistance = (nearestGrabbable.transform.position - transform.position).magnitude;

                if (distance < nearestDistance) {
                    nearestGrabbable = grabbable;
                }
            }
        }

        return nearestGrabbable;
    }

    private void AimAtGrabbable(GameObject grabbable) {
        // Without a target no force is applied this frame.
        if (!grabbable) {
            return;
        }

        Vector2 directionNormalized = (grabbable.transform.position - gameObject.transform.position).normalized;
        // The direction is normalized, so the push is always 400 whatever the distance to the
        // target.
        movement = speed * directionNormalized;

        GetComponent<Rigidbody2D>().AddForce(movement);

    }

    /// <summary>
    /// Releasing runs before aiming, so a hand that strayed too far is freed before it is pulled
    /// again.
    /// </summary>
    void Update() {
        ReleaseIfTooFar();
        GameObject targetGrabbable = GetNearestGrabbable();
        AimAtGrabbable(targetGrabbable);
    }
    void OnCollisionEnter2D(Collision2D hit) {
        // Touching another hand never creates a joint.
        if (hit.gameObject.tag == "Hand") {
            return;
        }

        // If the collision object is breaking, don't attach to it
        bool shouldAttachFixedJoint = true;

        GrabbableItemScript hitItemScript = hit.gameObject.GetComponent<GrabbableItemScript>();
        if (hitItemScript) {
            if (hitItemScript.isBroken) {
                shouldAttachFixedJoint = false;
            }
        }

        // Any non-hand body can be held, including untagged ones; only broken grabbables are
        // refused.
        if (shouldAttachFixedJoint) {
            var joint = gameObject.AddComponent<FixedJoint2D>();
            joint.anchor = hit.contacts[0].point;
            joint.connectedBody = hit.rigidbody;
        }


        // Check if it's a grabbable object
        if (hit.gameObject.tag == "Grabbable") {
            // If so, notify it
            GrabbableItemScript hitScript = hit.gameObject.GetComponent<GrabbableItemScript>();
            // Grab is called again on every new contact, which replaces the item's recorded
            // grabber.
            if (hitScript) {
                hitScript.Grab(gameObject);
            }
        }
    }
}
