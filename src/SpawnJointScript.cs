using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a chain of spring-jointed pivots from the shoulder to the hand, with fills drawn between
/// them.
/// </summary>
public class SpawnJointScript : MonoBehaviour
{
    public GameObject hand;
    public GameObject armPivot;
    public GameObject armRectangleFill;
    private Vector2 parentPos;
    private Vector2 handpos;
    private List<GameObject> armPivotList;

    /// <summary>
    /// Must be at least 2: 1 divides by zero and 0 leaves the list empty for the indexing below.
    /// </summary>
    public int nbsJoint = 4;
    // Start is called before the first frame update
    void Start()
    {
        parentPos = transform.position;
        handpos = hand.transform.position;
        armPivotList = new List<GameObject>();
        //spawns the join between the shoulder (parent pos) and hand pos

        float distanceBetween = Vector2.Distance(parentPos, handpos);
        Vector2 directionNorm = (handpos - parentPos).normalized;

        //spawn pivots and fill in the middle
        for (int i = 0; i < nbsJoint; i++)
        {
            // Pivots run evenly from the shoulder to the hand, e.g. 4 pivots over 3 units sit at
            // 0, 1, 2 and 3.
            float distanceFromZero = i * distanceBetween / (nbsJoint-1);
            Vector2 newVect = directionNorm * distanceFromZero+parentPos;
            GameObject newGameObject = Instantiate(armPivot, newVect, Quaternion.identity);
            armPivotList.Add(newGameObject);
            armPivotList[i].transform.parent = gameObject.transform;
            if (i >= 1)
            {
                
                //say that the previous is connected to it
                //spawn a fill between the two 
                GameObject fillObject = Instantiate(armRectangleFill, newVect, Quaternion.identity);
                //chain fill!
                fillObject.GetComponent<ArmFillScript>().armPartTwo = armPivotList[i];
                fillObject.GetComponent<ArmFillScript>().armPartOne = armPivotList[i-1];
                fillObject.transform.parent = gameObject.transform;
                // Each pivot springs to the one before it, forming the chain.
                armPivotList[i].GetComponent<SpringJoint2D>().connectedBody = armPivotList[i-1].GetComponent<Rigidbody2D>();
            }
        }
        //always spawn an extra
        float distanceFromZeroFin = nbsJoint * distanceBetween / (nbsJoint - 1);
        Vector2 newVectFin = directionNorm * distanceFromZeroFin + parentPos;
        // Joins the last pivot to the hand; its spawn point is moved by ArmFillScript on its first
        // update.
        GameObject fillObjectFin = Instantiate(armRectangleFill, newVectFin, Quaternion.identity);
        fillObjectFin.GetComponent<ArmFillScript>().armPartTwo = armPivotList[nbsJoint-1];
        fillObjectFin.GetComponent<ArmFillScript>().armPartOne = hand;
        fillObjectFin.transform.parent = gameObject.transform;

        // let the hinge join the end, the begining pivot to the shoulder,
        //and the begining rectangle as well

        Vector2 newVecta = directionNorm * distanceFromZeroFin + parentPos;
        // Joins the shoulder to the first pivot.
        GameObject fillObjecta = Instantiate(armRectangleFill, newVecta, Quaternion.identity);
        fillObjecta.GetComponent<ArmFillScript>().armPartTwo = armPivotList[0];
        fillObjecta.GetComponent<ArmFillScript>().armPartOne = gameObject;
        fillObjecta.transform.parent = gameObject.transform;


        // The chain is closed at both ends: first pivot to the shoulder, hand to the last pivot.
        armPivotList[0].GetComponent<SpringJoint2D>().connectedBody = GetComponent<Rigidbody2D>();
        hand.GetComponent<SpringJoint2D>().connectedBody = armPivotList[nbsJoint-1].GetComponent<Rigidbody2D>();
    }


}
