/*
 * Fades a looped AudioSource in and out through the phases OFF, START while rising, ON at full
 * level and STOP while falling. PlayAudio and StopAudio only set the phase, a rate per second and
 * sometimes the level. One PlaySequence coroutine applies the ramp each frame and returns to OFF
 * when the level reaches zero. A call made during the opposite fade reverses it from the current
 * level.
 */
using UnityEngine;
using System.Collections;

public class LoopAudio : MonoBehaviour
{
    private AudioSource itsAudioSource;
    private float itsBaseVolume;
    private float itsVolumeRate;
    private float itsVolumeSpeed;
    private enumLoopAudioPhase itsPhase;
    private bool isActive;

    private void Start()
    {
        itsAudioSource = GetComponent<AudioSource>();
        // The source's own volume is read once and used as the ceiling; every later level is a
        // fraction of it, so Start must run before PlayAudio.
        itsBaseVolume = itsAudioSource.volume;
    }

    public void PlayAudio(float theDelay)
    {
        switch (itsPhase)
        {
            case enumLoopAudioPhase.OFF:
            {
                itsPhase = enumLoopAudioPhase.START;
                if (0 < theDelay)
                {
                    itsVolumeRate = 0f;
                    // A delay of 0.1 gives a speed of 10 per second, so the level reaches full
                    // after 0.1 seconds of frames.
                    itsVolumeSpeed = 1f / theDelay;
                }
                else
                {
                    // With no delay the level jumps straight to full, and the next coroutine step
                    // moves the phase to ON.
                    itsVolumeRate = 1f;
                    itsVolumeSpeed = 1f;
                }
                itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
                StartCoroutine("PlaySequence");
                break;
            }
            case enumLoopAudioPhase.STOP:
            {
                // The coroutine is still running at this point, so only the direction changes; a
                // fade stopped at 0.5 climbs back up from 0.5.
                itsPhase = enumLoopAudioPhase.START;
                if (0 < theDelay)
                {
                    itsVolumeSpeed = 1f / theDelay;
                }
                else
                {
                    itsVolumeRate = 1f;
                    itsVolumeSpeed = 1f;
                }
                itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
                break;
            }
        }
    }

    public void StopAudio(float theDelay)
    {
        switch (itsPhase)
        {
            case enumLoopAudioPhase.START:
            case enumLoopAudioPhase.ON:
            {
                itsPhase = enumLoopAudioPhase.STOP;
                if (0 < theDelay)
                {
                    // The current level is kept, so with a delay of 0.1 a level of 0.5 reaches
                    // zero in 0.05 seconds.
                    itsVolumeSpeed = 1f / theDelay;
                }
                else
                {
                    // Setting the level to zero makes the next coroutine step end playback.
                    itsVolumeRate = 0f;
                    itsVolumeSpeed = 1f;
                }
                break;
            }
        }
    }

    IEnumerator PlaySequence()
    {
        itsAudioSource.Play();
        isActive = true;
        while (isActive)
        {
            switch (itsPhase)
            {
                case enumLoopAudioPhase.START:
                {
                    itsVolumeRate += itsVolumeSpeed * Time.deltaTime;
                    if (1f < itsVolumeRate)
                    {
                        itsVolumeRate = 1f;
                        itsPhase = enumLoopAudioPhase.ON;
                    }
                    itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
                    break;
                }
                case enumLoopAudioPhase.STOP:
                {
                    itsVolumeRate -= itsVolumeSpeed * Time.deltaTime;
                    if (itsVolumeRate < 0f)
                    {
                        itsVolumeRate = 0f;
                        isActive = false;
                    }
                    itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
                    break;
                }
            }
            // Once the level hits zero, the loop exits without yielding, so the source stops in
            // the same frame.
            if (isActive)
            {
                yield return null;
            }
        }
        itsAudioSource.Stop();
        itsPhase = enumLoopAudioPhase.OFF;
    }

    private enum enumLoopAudioPhase
    {
        OFF = 0,
        START,
        ON,
        STOP
    }
}
