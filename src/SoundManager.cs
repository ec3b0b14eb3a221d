/*
 * Plays level sound cues from the GameManager countdown, each cue at most once. A random station
 * announcement plays at 7 seconds left, a signal at 4, and at zero either a failure sound or a
 * success announcement depending on the GameManager's hasWon.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip attention;
    public List<AudioClip> gares;
    public AudioClip bastille;
    public AudioClip chatelet;
    public AudioClip laumiere;
    public AudioClip malaise;
    public AudioClip reuilly;
    public AudioClip stlazare;
    public AudioClip signal;
    public AudioClip terminus;

    private GameManager gameManager;
    private AudioSource audiosource;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        audiosource = GetComponent<AudioSource>();

    }
    /// <summary>
    /// One flag per cue, each cleared after its sound plays, so repeated frames under the threshold
    /// stay silent.
    /// </summary>
    bool playSoundOnce = true;
    bool playSoundOnce2 = true;
    bool playSoundOnce3 = true;
    bool playSoundOnce4 = true;

    // Update is called once per frame
    void Update()
    {
        
        // A new index is drawn every frame, but only the one drawn on the first frame at 7 seconds
        // or less is used.
        int index =  UnityEngine.Random.Range(0, gares.Count);

        // hasWon is set by the GameManager on the frame its countdown reaches zero, so which of
        // the two end sounds plays depends on that value as seen here.
        if(gameManager.TimeLeft <= 0 && !gameManager.hasWon){
            if(playSoundOnce2){
                audiosource.PlayOneShot(malaise, 0.9f);
                playSoundOnce2=!playSoundOnce2;
            }
        }

        if (gameManager.TimeLeft <= 7f){
            
            if(playSoundOnce){
                 audiosource.PlayOneShot(gares[index], 0.7f);
                playSoundOnce=!playSoundOnce;
            }

        }

        if (gameManager.TimeLeft <= 4f)
        { 
            if(playSoundOnce4){
                 audiosource.PlayOneShot(signal, 0.7f);
                playSoundOnce4=!playSoundOnce4;
            }
        }

        if(gameManager.TimeLeft <= 0 && gameManager.hasWon){
            if(playSoundOnce3){
                audiosource.PlayOneShot(attention , 0.7f);
                playSoundOnce3=!playSoundOnce3;
            }
        }
    }
    

}
