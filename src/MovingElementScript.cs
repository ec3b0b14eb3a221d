using UnityEngine;

/// <summary>
/// Slides the body left and right around its start point.
/// </summary>
public class MovingElementScript : MonoBehaviour {
    Vector2 initialPosition;
    public float frequency = 5;
    public float distance = 5;
    // Start is called before the first frame update
    void Start() {
        this.initialPosition = gameObject.transform.position;
    }

    // Update is called once per frame
    void Update() {
        Rigidbody2D rb = gameObject.GetComponent<Rigidbody2D>();
        // Absolute time, so the phase does not restart with the object; x ranges over start plus
        // or minus distance.
        Vector2 pos = new Vector2(initialPosition.x + distance * Mathf.Sin(Time.time * frequency), initialPosition.y);
        rb.MovePosition(pos);
    }
}
