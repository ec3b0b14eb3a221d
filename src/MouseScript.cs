using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pushes the hand with the movement axes while its button is held.
/// </summary>
public class MouseScript : MonoBehaviour {

    // This is the hand
    Rigidbody2D hand;

    // The amount of force used to move the hand 
    Vector2 movement;
    float speed = 600;

    public string key = "Fire1";

    void Start() {
        hand = GetComponent<Rigidbody2D>();
    }

	private Queue<Vector2> movementList = new Queue<Vector2>();
	void FixedUpdate() {
		// Nothing is queued while released, so delayed movement resumes after the next press.
		if (!Input.GetButton(key)) return; // Pas besoin de calculer les mouvements si la touche n'est pas pressée 

        float x = Input.GetAxis("Horizontal");
        float y = Input.GetAxis("Vertical");

        Vector2 movementInput = new Vector2(x, y);

        // Ca permet de normaliser le vecteur s'il est plus que 1 de magnitude (diagonale
        // Le problème c'est qu'il ne faut pas normaliser le vecteur à 0 (pas de mouvement)
        if (movementInput.magnitude > 1) {
            // Keeps diagonal force at the same 600 as straight movement.
            movementInput = movementInput.normalized;
        } 

        movement = speed * movementInput;


		movementList.Enqueue(movement);
		if (movementList.Count <= Constants.LATENCY) return;
		hand.AddForce(movementList.Dequeue());
    }
}
