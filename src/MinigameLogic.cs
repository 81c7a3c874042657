/*
 * Runs one minigame round from intro to results. Start picks a score recorder from the current
 * minigame's recorder type, subscribes MinigameEnd to it, routes MessageKit messages to it and
 * turns controls off. A chain of coroutines then runs in a fixed order: start text, wait for the
 * scene transition, player names, a three-tick countdown with music fade-in, and then StartGame.
 * When the recorder raises OnScoresRecorded, MinigameEnd stops play, ducks the music, shows the
 * winners and moves to the game mode's return scene. OnDestroy removes the same observers.
 */
using UnityEngine;
using Rewired;
using Prime31.MessageKit;
using System.Collections;
using System.Collections.Generic;

public class MinigameLogic : MonoBehaviour
{
	[Space]
	public AudioSource announcerAudioSource;
	public List<AudioClip> countdownNumbersAudioClips;
	public AudioClip finishSound;
	public SpriteRenderer countdownNumbersSpriteRenderer;
	public List<Sprite> countdownNumberSprites;
	public Animator countdownAnimator;
	public float timeBetweenCountdownTicks = 0.8f;
	public TextRenderer startTextRenderer;

	[Space]
	public AudioSource musicAudioSource;
	public float musicFadeInTime = 1.5f;
	public float hurryUpPitch = 1.1f;

	public TextRenderer winnerTextRenderer;
	[Space]
	public float winnerDisplayTime = 3.5f;
	public float winnerDisplayDelayTime = 1.7f;
	[Space]
	public List<TextRenderer> nameRenderers;
	public float timeBetweenNameDisplays;
	public SoundEffectRandomizer displayNameSound;

	[Space]
	public MinigameCountdownTimer countdownTimer;

	/// <summary>
	/// Makes HurryUp start the pitch ramp only once, however often StartHinting is posted; Start
	/// clears it.
	/// </summary>
	bool lockHurry;
	/// <summary>
	/// Created in Start; the message observers and OnDestroy both use this one instance, so it must
	/// not be replaced while they are registered.
	/// </summary>
	ScoreRecorder scoreRecorder;

	private void Start()
	{
		lockHurry = false;

		switch (GameInformation.GetCurrentMinigame().scoreRecorderType)
		{
			case ScoreRecorderType.SoleWinner:
				scoreRecorder = new SoleWinnerScoreRecorder();
				break;
			case ScoreRecorderType.LastToReportWins:
				scoreRecorder = new LastToReportWinsScoreRecorder();
				break;
			case ScoreRecorderType.LastToReportLoses:
				scoreRecorder = new LastToReportLosesScoreRecorder();
				break;
			case ScoreRecorderType.EveryoneReports:
				scoreRecorder = new EveryoneReportsScoreRecorder();
				break;
			default:
				Debug.LogError("Unimplemented score recorder trying to be used");
				break;
		}

		if (GameInformation.GetCurrentGameModifier() != null)
			Instantiate(GameInformation.GetCurrentGameModifier(), transform.position, Quaternion.identity);

		// Subscribed before any message can arrive, so a recorder that finishes always reaches
		// MinigameEnd.
		scoreRecorder.OnScoresRecorded += MinigameEnd;

		Players.ResetWinStatus();
		// Controls stay off through the whole intro until StartGame turns them on.
		Controllers.TurnControlsOff();
		MessageKit.addObserver(Messages.StartHinting, HurryUp);
		MessageKit<int>.addObserver(Messages.LoserAcknowledged, scoreRecorder.RecordLoss);
		MessageKit<int>.addObserver(Messages.PlayerDie, scoreRecorder.RecordWin);
		MessageKit<int, int>.addObserver(Messages.AddPoint, scoreRecorder.RecordScore);

		StartCoroutine(SetUpWaitForTransitionInCoroutine());
	}
	private void OnDestroy()
	{
		scoreRecorder.OnScoresRecorded -= MinigameEnd;

		MessageKit.removeObserver(Messages.StartHinting, HurryUp);
		MessageKit<int>.removeObserver(Messages.LoserAcknowledged, scoreRecorder.RecordLoss);
		MessageKit<int>.removeObserver(Messages.PlayerDie, scoreRecorder.RecordWin);
		MessageKit<int, int>.removeObserver(Messages.AddPoint, scoreRecorder.RecordScore);
	}

	void HurryUp()
	{
		if (!lockHurry)
		{
			lockHurry = true;
			StartCoroutine(HurryUpCoroutine());
		}
	}
	IEnumerator HurryUpCoroutine()
	{
		float startPitch = musicAudioSource.pitch;
		float timer = 0;
		float hurryUpPitchChangeTime = 1;
		// Pitch moves from its current value toward hurryUpPitch over one second; e.g. from 1 to
		// 1.1, it is about 1.05 after 0.5 s.
		while (timer < hurryUpPitchChangeTime)
		{
			musicAudioSource.pitch = Mathf.Lerp(startPitch, hurryUpPitch, timer / hurryUpPitchChangeTime);
			timer += Time.deltaTime;
			yield return new WaitForFixedUpdate();
		}
		// The loop exits before the blend reaches 1, so the target pitch is set exactly here.
		musicAudioSource.pitch = hurryUpPitch;
	}
	IEnumerator SetUpWaitForTransitionInCoroutine()
	{
		startTextRenderer.Display(GameInformation.GetCurrentMinigame().startText);
		yield return new WaitForFixedUpdate();
		// The start text shows for one physics step only; CountdownCoroutine turns it on again
		// when play begins.
		startTextRenderer.gameObject.SetActive(false);
		
		// Names are not shown until any transition still covering the screen has finished.
		yield return new WaitUntil(() => Transitioner.Instance.CanTransition());

		StartCoroutine(DisplayNamesCoroutine());
	}
	IEnumerator DisplayNamesCoroutine()
	{
		List<PlayerNameNumber> playerNames = Players.GetPlayingPlayersNames();
		foreach (PlayerNameNumber p in playerNames)
		{
			// Renderers are indexed by player number, so the list needs an entry for every playing
			// player's number.
			nameRenderers[p.number].Display(p.name);
			displayNameSound.Play();
			yield return new WaitForSeconds(timeBetweenNameDisplays);
		}
		yield return new WaitForSeconds(timeBetweenNameDisplays);
		foreach (TextRenderer t in nameRenderers)
		{
			// All name renderers are destroyed, so this list cannot be used later in the round.
			Destroy(t.gameObject);
		}
		StartCoroutine(CountdownCoroutine());
	}
	IEnumerator CountdownCoroutine()
	{
		// Three ticks; i indexes sprites and clips, so each list needs at least three entries.
		// With the final wait, play starts after 4 × timeBetweenCountdownTicks, e.g. 3.2 s at 0.8.
		for (int i = 0; i < 3; ++i)
		{
			yield return new WaitForSeconds(timeBetweenCountdownTicks);
			countdownNumbersSpriteRenderer.sprite = countdownNumberSprites[i];
			announcerAudioSource.Stop();
			announcerAudioSource.clip = countdownNumbersAudioClips[i];
			announcerAudioSource.Play();
			countdownAnimator.SetTrigger("Pulse");
		}

		musicAudioSource.clip = GameInformation.GetCurrentMinigame().minigameSong;
		// The song starts silent and fades to full volume over musicFadeInTime while the countdown
		// finishes.
		musicAudioSource.volume = 0;
		musicAudioSource.Play();

		StartCoroutine(musicAudioSource.ChangeVolumeCoroutine(1, musicFadeInTime));

		yield return new WaitForSeconds(timeBetweenCountdownTicks);
		countdownNumbersSpriteRenderer.gameObject.SetActive(false);
		startTextRenderer.gameObject.SetActive(true);

		announcerAudioSource.Stop();
		announcerAudioSource.clip = GameInformation.GetCurrentMinigame().startSoundEffect;
		announcerAudioSource.Play();
		countdownAnimator.SetTrigger("Pulse");

		StartGame();
	}
	void StartGame()
	{
		MessageKit.post(Messages.AudienceCheer);
		Controllers.TurnControlsOn();
		// The countdown timer gets the current minigame's own timer value.
		countdownTimer.StartCountdown(GameInformation.GetCurrentMinigame().timer);
	}
	void MinigameEnd()
	{
		MessageKit.post(Messages.RoundOver);
		Controllers.TurnControlsOff();

		// The music is lowered to 0.35 over the same fade time while the finish sound plays.
		StartCoroutine(musicAudioSource.ChangeVolumeCoroutine(0.35f, musicFadeInTime));
		StartCoroutine(MinigameEndCoroutine());

		announcerAudioSource.Stop();
		announcerAudioSource.clip = finishSound;
		announcerAudioSource.Play();
	}
	IEnumerator MinigameEndCoroutine()
	{
		yield return new WaitForSeconds(winnerDisplayDelayTime);

		List<int> winners = Players.GetWinners();

		// One winner is shown by full name, none as everyone losing, and several by 1-based
		// number, e.g. winners 0 and 2 give "Players 1 3 win!".
		if (winners.Count == 1)
			winnerTextRenderer.Display(Players.GetPlayerFullName(winners.First()) + " wins!");
		else if (winners.Count < 1)
			winnerTextRenderer.Display("Everyone loses!");
		else
		{
			string winnersText = string.Empty;
			foreach (int w in winners)
				winnersText = winnersText + (w + 1) + " ";
			winnerTextRenderer.Display("Players " + winnersText + "win!");
		}

		yield return new WaitForSeconds(winnerDisplayTime);

		// The return scene comes from the current game mode once winnerDisplayTime has passed.
		Transitioner.Instance.TransitionToScene(GameInformation.GetCurrentGameMode().returnSceneName);
	}
}
