/*
 * Makes each menu button react while the cursor is over it and the Fire1 button is held. The
 * object's name picks the action: three buttons each show one of the levels, credits and options
 * panels by enabling its Renderer and hiding the other two, one button loads the Tuto scene, and
 * one quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonClick : MonoBehaviour {
    private GameObject levels;
    private GameObject credits;
    private GameObject options;

    // Start is called before the first frame update
    void Start() {
        // The panels are looked up by name once; OnMouseOver expects all three to exist.
        levels = GameObject.Find("levels");
        credits = GameObject.Find("credits");
        options = GameObject.Find("options");
    }
    void OnMouseOver() {
        // OnMouseOver repeats every frame while the pointer stays over the collider, so holding
        // the button keeps re-applying the action.
        if (Input.GetButton("Fire1")) {
            if (name == "ButtonJouer") {
                levels.GetComponent<Renderer>().enabled = true;
                credits.GetComponent<Renderer>().enabled = false;
                options.GetComponent<Renderer>().enabled = false;
            }
            if (name == "ButtonCredit") {
                credits.GetComponent<Renderer>().enabled = true;
                levels.GetComponent<Renderer>().enabled = false;
                options.GetComponent<Renderer>().enabled = false;
            }
            if (name == "ButtonOptions") {
                options.GetComponent<Renderer>().enabled = true;
                credits.GetComponent<Renderer>().enabled = false;
                levels.GetComponent<Renderer>().enabled = false;
            }
            if (name == "LaunchGame") {
                SceneManager.LoadScene("Tuto");
            }
            if (name == "ButtonQuitter") {
                Application.Quit();
            }
        }

    }
    void Update() {

    }
}
