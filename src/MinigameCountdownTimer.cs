/*
 * Shows a countdown on a TextRenderer and triggers an animator pulse on each tick. It posts
 * TimeRunningOut once a quarter or less of the time remains, and posts TimeUp and clears the text
 * when the count ends.
 */
using UnityEngine;
using System.Collections;
using Prime31.MessageKit;

public class MinigameCountdownTimer : MonoBehaviour {

	private const int EndSeconds = 5;

	public TextRenderer timerRenderer;
	public Animator timerAnimator;

	public void StartCountdown(int time){

		if (time <= 0) {
			return;
		}

		StartCoroutine ( TimerCoroutine(time) );
	}

	private void DisplayTime( int time ){

		timerRenderer.Display (time.ToString());

		if( time > EndSeconds){
			timerAnimator.SetTrigger("Pulse");
		}
		else{
			timerAnimator.SetTrigger("BigPulse");
		}
	}

	private IEnumerator TimerCoroutine( int time){

		float fullTime = time;

		// Starting from 20, every value down to 0 is shown. TimeRunningOut is posted after each
		// tick whose decremented value is 5 or less, and the waits grow to 1.3 seconds once that
		// value is at or below EndSeconds.
		while( time >= 0 ){

			DisplayTime(time);
			time --;

			if( time / fullTime <= .25f){
				MessageKit.post( MessageKitMessages.TimeRunningOut );
			}

			if( time > EndSeconds){
				yield return new WaitForSeconds(1);
			}
			else{
				yield return new WaitForSeconds(1.3f);
			}

		}

		EndCountdown ();
	}

	private void EndCountdown(){
		MessageKit.post( MessageKitMessages.TimeUp );
		timerRenderer.Display (string.Empty);
	}
}
