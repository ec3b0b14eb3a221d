/*
 * Tracks the tutorial steps and updates the on-screen instructions under TextTuto, whose children
 * 0 to 4 are used by index. Step one completes once both Fire1 and Fire2 have been pressed, step
 * two when either player hand has touched the barre, and step three when either has touched the
 * handle, which also reveals child 3. Once all three steps are done, child 4 is revealed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutoManager : MonoBehaviour
{
    public bool isAttached = false;
    CatchScript catchScript;
    CatchScript catchScript2;

    bool leftClicked = false;
    bool rightClicked = false;
    /// <summary>
    /// Each stage flag only ever becomes true here, so a completed step stays complete.
    /// </summary>
    bool stage1 = false;
    bool stage2 = false;
    bool stage3 = false;
    GameObject textConsignes;

    // Start is called before the first frame update
    void Start()
    {
        catchScript = GameObject.Find("PlayerRhand").GetComponent<CatchScript>();
        catchScript2 = GameObject.Find("PlayerLhand").GetComponent<CatchScript>();
        textConsignes = GameObject.Find("TextTuto");
    }

    // Update is called once per frame
    void Update()
    {
        // This check runs before this frame's updates, so child 4 appears one frame after the last
        // step completes.
        if(stage1 && stage2 && stage3){
            textConsignes.transform.GetChild(4).gameObject.SetActive(true);
        }
        if( catchScript.attachedBarre || catchScript2.attachedBarre){
            textConsignes.transform.GetChild(1).GetComponent<Text>().color = new Color(0, 128, 0);
            stage2 = true;
        }

        if (catchScript.attachedPoigne || catchScript2.attachedPoigne)
        {
            textConsignes.transform.GetChild(2).GetComponent<Text>().color = new Color(0, 128, 0);
            stage3 = true;
             textConsignes.transform.GetChild(3).gameObject.SetActive(true);
        }
        if(Input.GetButton("Fire1")){
            // The two buttons do not need to be held together; each press is remembered
            // separately.
            leftClicked=true;
        }
        if(Input.GetButton("Fire2")){
            rightClicked = true;
        }

        if(rightClicked && leftClicked){
            stage1=true;
            textConsignes.transform.GetChild(0).GetComponent<Text>().color = new Color(0, 128, 0);
        }

    }
}
