/*
 * Lets one player join or leave the endless lobby. Pressing A or Start while out joins. Holding B
 * for 1.5 seconds while in leaves, but only when more than two players are in, so at least two
 * always remain. Each change updates the shared Players records, swaps which objects are active,
 * plays a sound and fades the player's camera background.
 */
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndlessJoinLeave : MonoBehaviour
{
    public IntReference playerNumber;
    public List<GameObject> activateWhenPlaying;
    public List<GameObject> activateWhenLeaving;
    [Space]
    public Camera playerCamera;
    public ColorReference playerColor;
    public ColorReference inactiveColor;
    public float colorChangeTime = 0.7f;

    [Space]
    public AudioSource audioSource;
    public AudioClip joinAudioClip;
    public AudioClip leaveAudioClip;

    private Player _rewiredPlayer;

    void Start()
    {
        _rewiredPlayer = ReInput.players.GetPlayer(playerNumber.Value);
        // Applying the state already held in Players at start makes this view match it.
        ChangeStatus(Players.IsPlayerPlaying(playerNumber.Value));
    }

    void Update()
    {
        if(!Players.IsPlayerPlaying(playerNumber.Value) && (_rewiredPlayer.GetButtonDown("A") || _rewiredPlayer.GetButtonDown("Start")))
        {
            ChangeStatus(true);
            Players.GetPlayerInformation(playerNumber.Value).isPlaying = true;
            Players.CurrentNumberOfPlayers++;

            audioSource.Stop();
            audioSource.clip = joinAudioClip;
            audioSource.Play();
        }
        else if(Players.IsPlayerPlaying(playerNumber.Value) && Players.CurrentNumberOfPlayers > 2 && _rewiredPlayer.GetButtonTimedPressDown("B", 1.5f))
        {
            ChangeStatus(false);
            Players.GetPlayerInformation(playerNumber.Value).isPlaying = false;
            Players.CurrentNumberOfPlayers--;

            audioSource.Stop();
            audioSource.clip = leaveAudioClip;
            audioSource.Play();
        }
    }

    void ChangeStatus(bool joined)
    {
        foreach(GameObject g in activateWhenPlaying)
        {
            g.SetActive(joined);
        }

        foreach (GameObject g in activateWhenLeaving)
        {
            g.SetActive(!joined);
        }

        // Stopping any running fade first keeps two fades from fighting over the background color.
        StopAllCoroutines();
        StartCoroutine(ColorSwapCoroutine(joined ? playerColor.Value : inactiveColor.Value));
    }

    IEnumerator ColorSwapCoroutine(Color toColor)
    {
        Color initialColor = playerCamera.backgroundColor;
        float timer = 0;

        while(timer < colorChangeTime)
        {
            // With colorChangeTime 0.7 and timer at 0.35, the color is halfway between the start
            // color and the target.
            playerCamera.backgroundColor = Color.Lerp(initialColor, toColor, timer / colorChangeTime);
            timer += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }

        // The loop stops before reaching a factor of 1, so the target is set exactly here.
        playerCamera.backgroundColor = toColor;
    }
}
