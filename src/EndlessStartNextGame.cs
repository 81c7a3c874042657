/*
 * Lets any joined player press Start, when more than one player is in, to load the tutorial for a
 * randomly chosen minigame.
 */
using UnityEngine;
using Rewired;

public class EndlessStartNextGame : MonoBehaviour
{
    [Space]
    public AudioSource startMinigameAudioSource;
    private bool startTutorialLock;

    void Start()
    {
        startTutorialLock = false;
    }

    void Update()
    {
        // Player slots 0 through 3 are polled.
        for(int i = 0; i < 4; i++)
        {
            Player p = ReInput.players.GetPlayer(i);
            if(p.GetButtonDown("Start") && Players.GetPlayerInformation(i).isPlaying && Players.CurrentNumberOfPlayers > 1)
            {
                StartNextMinigame();
            }
        }
    }

    void StartNextMinigame()
    {
        if (!Transitioner.Instance.CanTransition())
            return;
        // The lock keeps several presses, even in one frame, from starting more than one
        // transition.
        if (startTutorialLock)
            return;

        startTutorialLock = true;
        startMinigameAudioSource.Play();
        GameInformation.SetRandomMinigame();
        Transitioner.Instance.TransitionToScene("Tutorial");
    }
}
