/*
 * Starts its game mode when asked, if one is set and a transition is allowed: it stores the mode,
 * plays a sound and loads the mode's first scene.
 */
using UnityEngine;
using Rewired;

public class GameModeHolder : MonoBehaviour
{
    public GameMode gameMode;
    public AudioSource startGameSound;

    public void StartMode()
    {
        if (gameMode != null && Transitioner.Instance.CanTransition())
        {
            GameInformation.SetCurrentGameMode(gameMode);
            startGameSound.Play();
            Transitioner.Instance.TransitionToScene(gameMode.initialSceneName);
        }
    }
}
