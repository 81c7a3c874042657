using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Random lets the transitioner pick one of the other values.
/// </summary>
public enum TransitionDirection { Horizontal, Vertical, Random }
public enum TransitionStartCorner { TopLeft, TopRight, BottomLeft, BottomRight, Random }
public enum TransitionStartSide { Top, Left, Bottom, Right, Random }
public enum TransitionType { In, Out }

/// <summary>
/// Covers the screen, loads a scene and uncovers it again; made on first use and kept across scene
/// loads.
/// </summary>
public class Transitioner : MonoBehaviour
{
    public float transitionTime = 0.5f;

    private static Transitioner _instance;
    private bool _transitioning;

    public static Transitioner Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = new GameObject("Transitioner").AddComponent<Transitioner>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    /// <summary>
    /// False from the start of a transition until the new scene is uncovered.
    /// </summary>
    public bool CanTransition()
    {
        return !_transitioning;
    }

    public void TransitionToScene(string sceneName)
    {
        StartCoroutine(TransitionCoroutine(sceneName));
    }

    IEnumerator TransitionCoroutine(string sceneName)
    {
        _transitioning = true;
        yield return new WaitForSeconds(transitionTime);
        SceneManager.LoadScene(sceneName);
        yield return new WaitForSeconds(transitionTime);
        _transitioning = false;
    }
}
