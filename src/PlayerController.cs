/*
 * Maps one Rewired player's controller onto the two hands and the mouth. Stick movement is applied
 * in FixedUpdate alongside physics, while button edges are read in Update. A hand grabs when its
 * trigger or bumper is pressed and is released on every frame in which neither is held. Y or D-pad
 * up makes the mouth yell.
 */
using UnityEngine;
using Rewired;

[SelectionBaseAttribute]
public class PlayerController: MonoBehaviour {

    public int _playerNumber;


    public HandLogic _leftHand;
    public HandLogic _rightHand;

    public MouthLogic _mouth;

    private Player _rewiredPlayer;

// MonoBehaviour methods

    // Use this for initialization
    void Start () {
        // The player number goes straight to Rewired as the player index.
        _rewiredPlayer = ReInput.players.GetPlayer(_playerNumber);
    }

    void FixedUpdate() {
        if (!Controllers.AreOn) {
            return;
        }
        _leftHand.MoveHand( 
            _rewiredPlayer.GetAxis2D("LeftStickHorizontal", "LeftStickVertical")
        );

        _rightHand.MoveHand(
            _rewiredPlayer.GetAxis2D("RightStickHorizontal", "RightStickVertical")
        );
    }

    void Update() {
        if (!Controllers.AreOn) {
            return;
        }
        if (_rewiredPlayer.GetButtonDown("LeftTrigger") 
            || _rewiredPlayer.GetButtonDown("LeftBumper")) {
            _leftHand.Grab();
        }

        if (!_rewiredPlayer.GetButton("LeftTrigger") 
            && !_rewiredPlayer.GetButton("LeftBumper")) {
            _leftHand.Release();
        }

        if (_rewiredPlayer.GetButtonDown("RightTrigger")
            || _rewiredPlayer.GetButtonDown("RightBumper")) {
            _rightHand.Grab();
        }

        if (!_rewiredPlayer.GetButton("RightTrigger")
            && !_rewiredPlayer.GetButton("RightBumper")) {
            _rightHand.Release();
        }

        if (_rewiredPlayer.GetButtonDown("Y") || _rewiredPlayer.GetButtonDown("DPadUp")) {
            _mouth.Yell();
        }
    }



}
