/*
 * Scrolls a strip of randomly chosen background tiles to the left at a speed that ramps up early
 * in the level and down near its end. Start reads the level length from the GameManager and places
 * two tiles. Update moves the queued tiles and, once one passes the left limit, swaps the oldest
 * tile for a fresh random one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackGroundScript : MonoBehaviour {

    private GameObject spawn;
    public List<GameObject> backgroundImg;

    /// <summary>
    /// The oldest tile is at the head; Update only removes from the head and appends at the tail,
    /// so the tile count stays the same.
    /// </summary>
    private Queue<GameObject> backgroundSpawned = new Queue<GameObject>();
    private float speed;
    private float timeLeft;
    public Camera cam;

    public float acceleration = 10f;
    public float decceleration = 50f;

    /// <summary>
    /// Seconds elapsed since this script started, compared against fractions of timeLeft to time
    /// the two ramps.
    /// </summary>
    float timeDelay = 0f;

    void Start() {
        speed = 1f;
        // Read once here, so later changes to the GameManager countdown do not shift the ramps.
        timeLeft = GameObject.Find("GameManager").GetComponent<GameManager>().TimeLeft;
        spawn = GameObject.Find("Bckground1");
        backgroundSpawned = new Queue<GameObject>();

        int index1 = UnityEngine.Random.Range(0, backgroundImg.Count);
        int index2 = UnityEngine.Random.Range(0, backgroundImg.Count);

        backgroundSpawned.Enqueue(Instantiate(backgroundImg[index1], new Vector2(0, 0), Quaternion.identity));
        // The second tile starts at the spawn point, which is also where every replacement tile
        // appears.
        backgroundSpawned.Enqueue(Instantiate(backgroundImg[index2], spawn.transform.position, Quaternion.identity));
    }
    void SpawnBck() {
        int index = UnityEngine.Random.Range(0, backgroundImg.Count);
        backgroundSpawned.Enqueue(Instantiate(backgroundImg[index], spawn.transform.position, Quaternion.identity));
    }

    void Update() {
        timeDelay += Time.deltaTime;
        // With timeLeft 10, speed grows by 10 per second until 2 s, from 1 to about 21, and from 9
        // s it drops by 50 per second, reaching 0 in under half a second.
        if (timeDelay <= timeLeft / 5) {
            speed += Time.deltaTime * acceleration;
        }
        if (timeDelay >= (timeLeft / 10) * 9) {
            speed -= Time.deltaTime * decceleration;
        }
        // Clamping runs after this frame's change, so the tiles never scroll faster than 30 nor back.
        if (speed >= 30f) {
            speed = 30f;
        }
        if (speed <= 0f) {
            speed = 0f;
        }

        if (backgroundSpawned.Count == 0) { return; }

        bool shouldCreateNewBackground = false;
        foreach (GameObject background in backgroundSpawned) {
            background.transform.Translate(Vector2.left * Time.deltaTime * speed);

            // A tile past this x is treated as fully off screen.
            if (background.transform.position.x <= -26.63) {
                shouldCreateNewBackground = true;
                break;
            }
        }

        if (shouldCreateNewBackground) {
            // The head of the queue is removed, not necessarily the tile that crossed the limit.
            GameObject toDestroy = backgroundSpawned.Dequeue();
            Destroy(toDestroy);
            SpawnBck();
        }
    }
}
