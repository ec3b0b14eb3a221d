/*
 * Marks an item as held and breaks it loose after a set time. Once Grab is called, Update counts
 * timeBeforeBreak down, and at zero Break disables the item's HingeJoint2D and removes the joints
 * on the last grabber that attach to this item. Hands check isBroken and refuse to attach to a
 * broken item.
 */
using UnityEngine;

public class GrabbableItemScript : MonoBehaviour {
    [HideInInspector] public GameObject grabbingObject;
    [HideInInspector] public bool isBeingGrabbed = false;
    [HideInInspector] public bool isBroken = false;

    public float timeBeforeBreak = 5;

    void Start() {
        isBeingGrabbed = false;
    }

    public void Grab(GameObject grabbingObject) {
        this.grabbingObject = grabbingObject;
        // Calling Grab again does not restart the countdown; only the recorded grabber changes.
        isBeingGrabbed = true;
    }

    void Update() {
        if (!isBeingGrabbed) {
            return;
        }

        timeBeforeBreak -= Time.deltaTime;

        // The isBroken check keeps Break from running more than once.
        if (timeBeforeBreak <= 0 && !isBroken) {
            Break();
        }
    }

    void Break() {
        GetComponent<HingeJoint2D>().enabled = false;
        // Only joints on the last recorded grabber are removed; other holders keep theirs.
        FixedJoint2D[] joints = grabbingObject.GetComponents<FixedJoint2D>();
        foreach (FixedJoint2D joint in joints) {
            Rigidbody2D connected = joint.connectedBody;
            if (connected == gameObject.GetComponent<Rigidbody2D>()) {
                Destroy(joint);
            }
        }
        isBroken = true;

    }
}
