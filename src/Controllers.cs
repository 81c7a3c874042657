/*
 * Static gateway to Rewired input: shared button-name constants, a global on/off flag for
 * controls, a lookup of a player's Rewired Player by index, and controller rumble. The flag is
 * only stored here; code that reads AreOn decides what switched-off controls mean.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;

public static class Controllers  {

	//button constants
	public const string LeftStickVertical = "LeftStickVertical";
	public const string RightStickVertical = "RightStickVertical";
	public const string LeftStickHorizontal = "LeftStickHorizontal";
	public const string RightStickHorizontal = "RightStickHorizontal";
	public const string LeftBumper = "LeftBumper";
	public const string RightBumper = "RightBumper";
	public const string LeftTrigger = "LeftTrigger";
	public const string RightTrigger = "RightTrigger";
	public const string A = "A";
	public const string B = "B";
	public const string X = "X";
	public const string Y = "Y";
	public const string Start = "Start";
	public const string DPadUp = "DPadUp";
	public const string DPadDown = "DPadDown";
	public const string DPadLeft = "DPadLeft";
	public const string DPadRight = "DPadRight";

	public static bool AreOn { get; set; }

	/// <summary>
	/// The static constructor makes controls start enabled before any caller toggles them.
	/// </summary>
	static Controllers(){
		AreOn = true;
	}

	public static void TurnControlsOn(){
		AreOn = true;
	}

	public static void TurnControlsOff(){
		AreOn = false;
	}


	//gets the controller of the player. playerNumber is zero-indexed
	public static Player GetPlayerController( int playerNumber ){
		return ReInput.players.GetPlayer( playerNumber );
	}

	/// <summary>
	/// Gives every vibration-capable joystick of the player the same strength and duration on
	/// motors 0 and 1, skipping any motor the joystick lacks; joysticks without vibration are left
	/// alone.
	/// </summary>
	public static void RumbleController(int playerNumber, float amount, float duration){

		IList<Joystick> joysticks = ReInput.players.GetPlayer (playerNumber).controllers.Joysticks;

		foreach (Joystick joystick in joysticks) {
			if( joystick.supportsVibration ){

				if( joystick.vibrationMotorCount > 0){
					joystick.SetVibration(0, amount, duration);
				}

				if( joystick.vibrationMotorCount > 1){
					joystick.SetVibration(1, amount, duration);
				}
			}
		}

	}

}
