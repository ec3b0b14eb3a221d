using UnityEngine;

public class PlayerScript : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        // Requires an Animator with a ThinkingAnim state.
        Animator anim = gameObject.GetComponent<Animator>();
        anim.Play("ThinkingAnim");
    }
}
