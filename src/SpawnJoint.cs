/*
 * Builds two arms at start-up, one chain of nbsJoint joint copies running along +x and a mirrored
 * chain along -x, each parented to this object. Each joint after the first gets a SpringJoint2D
 * link to the previous joint and an arm fill piece that refers to both. After the loop, each
 * chain's first joint is sprung to this object's body and each hand to its chain's last joint.
 * Spacing follows each hand's distance, but joints are laid out horizontally whatever the hand's
 * direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnJoint : MonoBehaviour
{
    public GameObject joint;
    public GameObject Rhand;
    public GameObject Lhand;
    public GameObject armRectangleFill;
    private List<GameObject> rightHandPartList;
    private List<GameObject> leftHandPartList;
    /// <summary>
    /// Needs at least 2, since the spacing divides by nbsJoint - 1.
    /// </summary>
    public int nbsJoint = 4;

    void Start()
    {
        Vector2 thispos = transform.position;
        rightHandPartList = new List<GameObject>();
        leftHandPartList = new List<GameObject>();

        // Calcul de la distance entre l'objet et les mains
        float rightHandDistance = Vector2.Distance(thispos, Rhand.transform.position);
        float leftHandDistance = Vector2.Distance(thispos, Lhand.transform.position);

        for (int i = 0; i < nbsJoint; i++)
        {
            // Calcul des positions intermédiaires sur l'axe x
            Vector2 rightHandPos = new Vector2((i * rightHandDistance) / (nbsJoint - 1), 0) + thispos;
            GameObject jointEnd = Instantiate(joint, rightHandPos, Quaternion.identity);
            rightHandPartList.Add(jointEnd);
            rightHandPartList[i].transform.parent = gameObject.transform;

            // Joint 0 has no predecessor here and is linked to the body after the loop.
            if (i >= 1)
            {
                GameObject armPart = Instantiate(armRectangleFill, rightHandPos, Quaternion.identity);
                armPart.GetComponent<ArmFillScript>().armPartTwo = rightHandPartList[i];
                armPart.GetComponent<ArmFillScript>().armPartOne = rightHandPartList[i - 1];
                rightHandPartList[i].GetComponent<SpringJoint2D>().connectedBody = rightHandPartList[i - 1].GetComponent<Rigidbody2D>();
            }

            // The negated index mirrors the spacing toward -x.
            Vector2 leftHandPos = new Vector2((-i * leftHandDistance) / (nbsJoint - 1), 0) + thispos;
            GameObject joint2End = Instantiate(joint, leftHandPos, Quaternion.identity);
            leftHandPartList.Add(joint2End);
            leftHandPartList[i].transform.parent = gameObject.transform;

            if (i >= 1)
            {
                GameObject armPart = Instantiate(armRectangleFill, leftHandPos, Quaternion.identity);
                armPart.GetComponent<ArmFillScript>().armPartTwo = leftHandPartList[i];
                armPart.GetComponent<ArmFillScript>().armPartOne = leftHandPartList[i - 1];
                leftHandPartList[i].GetComponent<SpringJoint2D>().connectedBody = leftHandPartList[i - 1].GetComponent<Rigidbody2D>();
            }
        }

        // Connexion des premiers points au corps et des mains aux points intermédiaires les plus éloignés
        rightHandPartList[0].GetComponent<SpringJoint2D>().connectedBody = GetComponent<Rigidbody2D>();
        // Closes the chain from the body through every joint to the hand.
        Rhand.GetComponent<SpringJoint2D>().connectedBody = rightHandPartList[nbsJoint - 1].GetComponent<Rigidbody2D>();
        leftHandPartList[0].GetComponent<SpringJoint2D>().connectedBody = GetComponent<Rigidbody2D>();
        Lhand.GetComponent<SpringJoint2D>().connectedBody = leftHandPartList[nbsJoint - 1].GetComponent<Rigidbody2D>();
    }
}
