/*
 * Runs one timed level: a countdown, a gravity vector that swings back and forth, and optional
 * effects chosen by flags for a darkened screen, a rocking camera and a passing train. When the
 * countdown reaches zero, it decides once whether the player wins by asking the player's hands
 * whether either holds a grabbable, then plays the win or loss animations and waits for Return to
 * move on or retry. In tutorial mode Start and most of Update are skipped, leaving only the
 * restart and menu keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Seconds remaining; also read by BackGroundScript and SoundManager to time their own effects.
    /// </summary>
    public float TimeLeft = 10f;

    public bool isTuto = false;

    //Attributs pour passer au prochain level
    public string nextLevel = "Subway";

    //Attributs pour éteindre la lumière à un moment
    public bool lightOffLevel = false;
    public float timeForLightOff = 5f;
    public float durationLightOff = 2f;
    /// <summary>
    /// Seconds the light effect has been running, used to limit the dark screen to
    /// durationLightOff.
    /// </summary>
    private float timeLightOn = 0f;

    //Attributs pour montagnes russes
    public Camera camera;
    public bool montagnesRusses = false;
    public float speedMontee = 1f;
    public float maxPente = 20f;
    /// <summary>
    /// Which way the camera is rocking; flipped when the tilt nears either limit.
    /// </summary>
    bool Monte = false;

    // Attributs pour passage de train du niveau Goutte d'eau
    public bool trainPassingLevel = false;
    public float timeForTrainPassing = 5f;
    public float speedTrainPassing = 70f;
    GameObject TrainPassing;


    Text textTimer;

    Vector2 initialGravity;
    private GameObject lightCanvas;
    public bool lose = false;
    private float timerLost = 2f;
    private float winTimer = 4f;

    public bool isAttached = false;
    private float time = 0f;
    public bool playAnim;

    void Start() {
        if (isTuto) return;

        // Gravity pointing straight down with Earth's magnitude, the base vector the swing
        // rotates.
        initialGravity = new Vector3(0, -9.81f, 0);
        textTimer = GameObject.Find("TextTimer").GetComponent<Text>();
        lightCanvas = GameObject.Find("LightOff");
        lightCanvas.SetActive(false);

        TrainPassing = GameObject.Find("TrainPassing");
    }

    public void changeScene() {
        SceneManager.LoadScene(nextLevel);
    }

    public void restart() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Ensures the win check happens only on the first frame the countdown hits zero; grabbing or
    /// letting go afterward changes nothing.
    /// </summary>
    bool shouldComputeWinOrLose = true;
    public bool hasWon = false;

    void Update() {
        // The restart and menu keys are checked before the tutorial return, so they work in every
        // scene.
        if (Input.GetKeyDown("r")) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        } else if (Input.GetKeyDown("escape")) {
            SceneManager.LoadScene("Menu");
        }
    
        else {

            if (isTuto) return;

            if (montagnesRusses) {
                if (Monte) {
                    // Lerp with Time.deltaTime as the fraction only approaches the target, which
                    // is why the flip thresholds below sit one degree short of maxPente.
                    camera.transform.rotation = Quaternion.Lerp(camera.transform.rotation, Quaternion.Euler(0f, -maxPente, -maxPente), Time.deltaTime);
                    camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, 4f, Time.deltaTime);

                }
                if (!Monte) {
                    camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, 4f, Time.deltaTime);
                    camera.transform.rotation = Quaternion.Lerp(camera.transform.rotation, Quaternion.Euler(0f, maxPente, maxPente), Time.deltaTime);
                }
                // Euler angles come back in 0 to 360, so the tilt is taken into -180 to 180.
                float tilt = (camera.transform.eulerAngles.y + 180f) % 360f - 180f;
                // With maxPente 20, eulerAngles.y of 340 becomes -20; a tilt of 19 or more starts
                // rocking back, and -19 or less rocks forward again.
                if (tilt >= maxPente - 1) {
                    Monte = true;
                }
                if (tilt <= maxPente * -1 + 1) {
                    Monte = false;
                }
            }

            // Calcul de l'angle auquel tourne la gravité
            time += Time.deltaTime;
            if (!isTuto) {

                float maxAngle = 45f;
                // The angle follows a sine with a period of one second: 0 at the start, 45 degrees
                // at 0.25 s, 0 at 0.5 s and -45 at 0.75 s.
                float angle = maxAngle * Mathf.Sin(time * 2f * Mathf.PI);
                Physics2D.gravity = (Quaternion.AngleAxis(angle, new Vector3(0, 0, 1)) * initialGravity);
            }

            // With timeForLightOff 5 and durationLightOff 2, the dark canvas shows from about 5 s
            // left until about 3 s left and is hidden afterward.
            if (TimeLeft < timeForLightOff && lightOffLevel) {
                timeLightOn += Time.deltaTime;
                if (timeLightOn <= durationLightOff) {
                    lightCanvas.SetActive(true);
                } else lightCanvas.SetActive(false);

            }

            if (TimeLeft < timeForTrainPassing && trainPassingLevel) {


                // The train only moves while the countdown is under its threshold, and keeps
                // moving every frame after that.
                TrainPassing.transform.Translate(Vector2.left * Time.deltaTime * speedTrainPassing);

            }


            // Chrono du niveau
            if (TimeLeft > 0) {
                TimeLeft -= Time.deltaTime;
                // The display is rounded to the nearest whole second, so 9.6 shows as 10.
                textTimer.text = "" + Mathf.Round(TimeLeft);
            }

            if (TimeLeft <= 0) {
                TimeLeft = 0;
                // hasWon is true if either hand holds a grabbable at this moment.
                if (shouldComputeWinOrLose) {
                    // Check if the player is attached
                    if (isPlayerAttached()) {
                        hasWon = true;
                    } else {
                        hasWon = false;
                    }
                }
                shouldComputeWinOrLose = false;

                if (hasWon) {
                    GameObject.Find("Win").GetComponent<Animator>().Play("YouLose");
                    if (Input.GetKeyDown(KeyCode.Return)) {
                        changeScene();
                    }
                } else {
                    GameObject.Find("Player").GetComponent<Animator>().Play("DeathAnim2");
                    // On a loss, the loss panel and the retry key wait until this 2 s delay has
                    // run out.
                    timerLost -= Time.deltaTime;
                    if (timerLost <= 0f) {

                        GameObject.Find("Perdu").GetComponent<Animator>().Play("YouLose");
                        if (Input.GetKeyDown(KeyCode.Return)) {
                            restart();
                        }
                    }
                }

            }
        }
    }



    /// <summary>
    /// Checks the left hand, then the right; either one holding a Grabbable-tagged body is enough.
    /// A missing hand is logged and skipped rather than failing.
    /// </summary>
    bool isPlayerAttached() {

        // Find the PlayerLhand and PlayerRhand
        GameObject L_Hand_Object = GameObject.Find("PlayerLhand");
        if (L_Hand_Object) {
            CatchScript leftHandScript = L_Hand_Object.GetComponent<CatchScript>();
            if (leftHandScript.isGrabbingSomething()) {
                return true;
            }
        } else {
            Debug.Log("WARNING: did not find player's left hand");
        }

        GameObject R_Hand_Object = GameObject.Find("PlayerRhand");
        if (R_Hand_Object) {
            CatchScript rightHandScript = R_Hand_Object.GetComponent<CatchScript>();
            if (rightHandScript.isGrabbingSomething()) {
                return true;
            }
        } else {
            Debug.Log("WARNING: did not find player's right hand");
        }
        return false;
    }

}
