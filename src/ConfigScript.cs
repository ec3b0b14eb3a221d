using UnityEngine;

public class ConfigScript : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        // The pointer is hidden for the whole game.
        Cursor.visible = false;
    }
}
