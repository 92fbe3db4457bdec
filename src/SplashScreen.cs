/*
 * Plays a splash sequence as a state machine advanced once per frame. After 1 second it starts a
 * fade-out and waits for FadeManager to finish. It then waits for any key, starts a fade-in and
 * waits for that to finish. Finally it pauses 0.2 seconds and loads the scene named defaultLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{
    public enum STATE
    {
        WAIT_START,
        FADEOUT,
        PLAY,
        FADEIN,
        WAIT_END
    }

    private STATE state;
    private float countdown = 1.0f;

    private void Start()
    {
        // Puts FadeManager in its faded-in state so that the sequence starts from a known state.
        FadeManager.instance.SetFaddedIn();

        countdown = 1.0f;
        state = STATE.WAIT_START;
    }

    private void Update()
    {
        switch(state)
        {
            case STATE.WAIT_START:
                countdown -= Time.deltaTime;
                if (countdown <= 0)
                {
                    FadeManager.instance.FadeOut();
                    state = STATE.FADEOUT;
                }
                break;
            case STATE.FADEOUT:
                // Polls on every frame until FadeManager reports that its animation has finished.
                if (!FadeManager.instance.isAnimationPlaying())
                {
                    state = STATE.PLAY;
                }
                break;
            case STATE.PLAY:
                if (Input.anyKey)
                {
                    FadeManager.instance.FadeIn();
                    state = STATE.FADEIN;
                }
                break;
            case STATE.FADEIN:
                if (!FadeManager.instance.isAnimationPlaying())
                {
                    countdown = 0.2f;
                    state = STATE.WAIT_END;
                }
                break;
            case STATE.WAIT_END:
                countdown -= Time.deltaTime;
                if (countdown <= 0)
                {
                    Application.LoadLevel("defaultLevel");
                }
                break;
        }
    }
}
