/*
 * Controls a player hand that closes and opens from a button and pins itself to what it touches
 * while closed. FixedUpdate turns the button state into open or closed, optionally delayed through
 * a queue. A collision while closed adds a FixedJoint2D and informs grabbable items. Update lets
 * go of everything when the hand strays too far from the shoulder. GameManager reads
 * isGrabbingSomething to decide a win, and TutoManager reads the two attachment flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatchScript : MonoBehaviour {
    SpriteRenderer spriteRenderer;
    Color initialColor;
    public Sprite hand;
    public Sprite closedHand;

    /// <summary>
    /// Distance in world units from the shoulder beyond which all joints are dropped.
    /// </summary>
    float MAX_DISTANCE_BEFORE_RELEASE = 4f;

    // Is the hand currently closed?
    bool isClosed = false;

    public string key = "Grab1";
    public GameObject shoulder;
    public GameManager gameManager;

    /// <summary>
    /// Set when the hand touches objects named barre or handle; nothing here clears them.
    /// </summary>
    public bool attachedBarre;
    public bool attachedPoigne;

    void OnCollisionEnter2D(Collision2D hit) {
        if (hit.gameObject.tag == "Hand") {
            return;
        }

        // If the hand is not closed, ignore the hit
        if (!isClosed) {
            // An open hand passes through contact without holding.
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

        if (shouldAttachFixedJoint) {
            var joint = gameObject.AddComponent<FixedJoint2D>();
            joint.anchor = hit.contacts[0].point;
            joint.connectedBody = hit.rigidbody;
            // Tells the GameManager that some joint was made, whether or not the body is a
            // grabbable.
            gameManager.isAttached = true;
        }


        // Check if it's a grabbable object
        if (hit.gameObject.tag == "Grabbable") {
            // If so, notify it
            GrabbableItemScript hitScript = hit.gameObject.GetComponent<GrabbableItemScript>();
            if (hitScript) {
                hitScript.Grab(gameObject);
            }
        }
        if(hit.gameObject.name == "handle") {
            attachedPoigne = true;
        }

        if (hit.gameObject.name == "barre") {
            attachedBarre = true;
        }
    }


    void Start() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        initialColor = spriteRenderer.color;
        if (!gameManager) {
            gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

    }

    /// <summary>
    /// Holds one button sample per physics step so the hand reacts Constants.LATENCY steps late.
    /// </summary>
    private Queue<bool> keyPressQueue = new Queue<bool>();
    void FixedUpdate() {
        // Debug code for Ultra Lagging the game
        bool keyPress = Input.GetButton(key);

        keyPressQueue.Enqueue(keyPress);
        // With LATENCY 0 the sample just queued is taken at once; with LATENCY 3, four samples
        // must wait before the oldest is used.
        if (keyPressQueue.Count <= Constants.LATENCY) {
            return;
        }
        bool shouldRelease = keyPressQueue.Dequeue();
        // Holding the button opens the hand and drops its joints; leaving it up closes the hand.
        if (shouldRelease) {
            StopGrabbing();
        } else {
            StartGrabbing();
        }
    }

    void Update() {
        Vector2 shoulderDistance = gameObject.transform.position - shoulder.gameObject.transform.position;
        float dist = shoulderDistance.magnitude;

        // Only the joints are removed here; the hand stays closed, so the next contact can grab
        // again.
        if (dist > this.MAX_DISTANCE_BEFORE_RELEASE) {
            RemoveAllJoints();
        }

    }

    void RemoveAllJoints() {
        // Retirer les joints
        foreach (FixedJoint2D joint in gameObject.GetComponents<FixedJoint2D>()) Destroy(joint);
    }

    void StartGrabbing() {
        spriteRenderer.sprite = closedHand;

        isClosed = true;
    }

    void StopGrabbing() {
        spriteRenderer.sprite = hand;

        isClosed = false;

        // Retirer les joints
        RemoveAllJoints();
    }

    // Is the hand currently grabbing something?
    public bool isGrabbingSomething() {
        // Joints to bodies not tagged Grabbable, such as scenery, do not count as grabbing.
        FixedJoint2D[] joints = gameObject.GetComponents<FixedJoint2D>();
        foreach (FixedJoint2D joint in joints) {
            Rigidbody2D connected = joint.connectedBody;
            if (connected && connected.gameObject.tag == "Grabbable") {
                return true;
            }
        }
        return false;
    }
}
