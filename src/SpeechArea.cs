/*
 * Makes the Player say a randomly chosen localized speech, split on '/' into lines shown one after
 * another. In Interractive mode a speech starts on interaction. In Auto mode each object entering
 * the area gets a timer, which Progress counts down while that object isn't speaking. When the
 * timer runs out the speech starts, and the timer is refilled to waiting once the speech ends.
 * With playOnce set, the area stops after its first speech.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeechArea : InteractiveObject {
    public string[] speeches = new string[0];

    public float waiting;
    public SpeachAreaType type;
    public bool playOnce;

    private IDictionary<GameObject, float> timers = new Dictionary<GameObject, float>();
    private HashSet<GameObject> playingNow = new HashSet<GameObject>();
    private bool isPlaying;
    private bool play = true;
    private int lastChosenSpeechIndex = -1;

    private IEnumerator StartSpeech(GameObject speechTalker) {
        // The coroutine ends at once for non-Player objects, for a talker already speaking, or
        // when playOnce has disabled the area.
        if (playingNow.Contains(speechTalker) || !play || !speechTalker.tag.Equals("Player")) {
            yield break;
        }
        if (playOnce) {
            play = false;
        }
        playingNow.Add(speechTalker);
        int speechIndex = Random.Range(0, speeches.Length);
        // Avoids repeating the previous speech by taking the next index, wrapping around. With a
        // single speech the same one is chosen again, since (0 + 1) % 1 is 0.
        if (lastChosenSpeechIndex == speechIndex) {
            speechIndex = (speechIndex + 1) % speeches.Length;
        }
        lastChosenSpeechIndex = speechIndex;
        string[] selectedSpeech = Localization.instance.Get(speeches[speechIndex]).Split('/');
        foreach (string speech in selectedSpeech) {
            speechTalker.SendMessage("Say", speech);
            // Each line waits SPEECH_BUBBLE_MULTILINE_INTERVAL, including the last, so the talker
            // counts as speaking until that final wait ends.
            yield return new WaitForSeconds(GameConstants.SPEECH_BUBBLE_MULTILINE_INTERVAL);
        }
        playingNow.Remove(speechTalker);
        // The timer is refilled only if the talker is still in the area; an exit removes its
        // entry.
        if (timers.ContainsKey(speechTalker)) {
            timers[speechTalker] = waiting;
        }
    }

    public override void OnInterraction(GameObject gameObject) {
        base.OnInterraction(gameObject);
        if(type == SpeachAreaType.Interractive) {
            StartCoroutine(StartSpeech(gameObject));
        }
    }

    public override void Progress() {
        base.Progress();
        // Loops over a copy of the keys because the loop body assigns to entries of timers.
        // StartSpeech also runs up to its first yield immediately, adding the talker to playingNow
        // within this loop.
        foreach (GameObject go in new List<GameObject>(timers.Keys)) {
            if (!playingNow.Contains(go)) {
                timers[go] -= Time.deltaTime;
                // A timer left at or below zero retries StartSpeech on every call. This happens
                // when the coroutine refused to start, for example for a non-Player object, since
                // then nothing refills it.
                if (timers[go] <= 0) {
                    StartCoroutine(StartSpeech(go));
                }
            }
        }
    }

    public override void OnCollision(Collider collider, Collision collision = null) {
        base.OnCollision(collider);
        if (type == SpeachAreaType.Auto) {
            // Dictionary.Add throws ArgumentException if the same object enters again without an
            // OnCollisionEnded in between.
            timers.Add(collider.gameObject, waiting);
        }
    }

    public override void OnCollisionEnded(Collider collider) {
        base.OnCollisionEnded(collider);
        if (timers.ContainsKey(collider.gameObject)) {
            timers.Remove(collider.gameObject);
        }
    }

    public enum SpeachAreaType{
        Auto,
        Interractive
    }
}
