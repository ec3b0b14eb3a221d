using UnityEngine;

/// <summary>
/// Stretches and rotates this fill sprite so it spans the two pivots it joins.
/// </summary>
public class ArmFillScript : MonoBehaviour {
    public GameObject armPartOne, armPartTwo;
    void Update() {
        // SpawnJointScript assigns the pivots after Instantiate, so either may still be unset or
        // destroyed here.
        if (!armPartOne || !armPartTwo) return;

        Vector2 direction = armPartTwo.transform.position - armPartOne.transform.position;


        //orient it in direction of pivots
        float angle = Mathf.Atan2(direction.y, direction.x);
        // Atan2 gives radians, which EulerAngles takes; Quaternion.Euler would need degrees.
        transform.rotation = Quaternion.EulerAngles(0, 0, angle);

        //scale it up based on distance
        float largeur = transform.localScale.y;
        // Length scales with current thickness, e.g. distance 0.5 and y scale 0.2 give 0.1, then
        // 0.4 after the factor of 4.
        float longueur = direction.magnitude * largeur;

        //Adding more lenght to have less pivots
        longueur *= 4;

        transform.localScale = new Vector3(longueur, transform.localScale.y, transform.localScale.z);


        //get its position to its two extremeties
        Vector2 first = armPartOne.transform.position;
        Vector2 sec = armPartTwo.transform.position;

        this.transform.position = new Vector2((first.x + sec.x) / 2, (first.y + sec.y) / 2);
    }
}
