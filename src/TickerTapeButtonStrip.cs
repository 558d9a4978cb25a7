/*
 * Animates a strip of buttons like a ticker tape. The tape sprite grows from zero to its full
 * height, then the caption buttons and toggles appear one after another; closing hides them and
 * shrinks the tape. SetStats has to be called first to supply the timings and sounds and to give
 * each button its stagger delay. The owner calls OnUpdate every frame to drive both the buttons
 * and the strip's state machine, and calls OnActivate to open or close the strip. OnActivate also
 * reverses a roll that is still in progress.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class TickerTapeButtonStrip
{
    public SimpleSprite m_tapeSprite;

    /// <summary>
    /// Normal order is Hidden, RollingOut, ButtonsAppearing and Idle, then ButtonsDisappearing,
    /// RollingIn and back to Hidden. OnUpdate never leaves Hidden or Idle on its own; OnActivate or
    /// a direct SetState call does.
    /// </summary>
    public enum State
    {
        Hidden,
        RollingOut,
        ButtonsAppearing,
        Idle,
        ButtonsDisappearing,
        RollingIn,
    }

    //unserialized
    private State m_currState = State.Hidden;
    /// <summary>
    /// Full tape size, read from the sprite the first time the strip rolls out. All later heights
    /// are fractions of it.
    /// </summary>
    private Vector2 m_origSize = new Vector2();
    private bool m_bGotOrigSize;

    //your standard ticker tape hiding and showing variables
    private float m_timeToRollOut;
    private float m_timeToRollIn;
    /// <summary>
    /// Seconds left in the current roll. It is set in proportion to the height still to cover, so a
    /// reversed roll carries on from the current height.
    /// </summary>
    private float m_rollTimer;

    //audio clips! 
    private AudioClip m_rollOutSound;
    private AudioClip m_rollInSound;

    //buttons on this strip
    public CaptionButton[] m_captionButtons;
    public CaptionToggleButton[] m_captionToggles;

    public State GetState()
    {
        return m_currState;
    }

    public void SetStats(float timeToRollOut,
                         float timeToRollIn,
                         float prepStep,
                         float maxScale,
                         float riseTimerMax,
                         float fallTimerMax,
                         AudioClip rollOutSound,
                         AudioClip rollInSound)
    {
        m_timeToRollOut = timeToRollOut;
        m_timeToRollIn = timeToRollIn;
        m_rollOutSound = rollOutSound;
        m_rollInSound = rollInSound;

        // Each button gets a start delay one prepStep later than the previous one, with caption
        // buttons before toggles. With prepStep 0.1, two buttons and one toggle get 0, 0.1 and
        // 0.2.
        float prepAt = 0.0f;
        foreach (CaptionButton button in m_captionButtons)
        {
            button.SetStats(prepAt, maxScale, riseTimerMax, fallTimerMax, false);
            button.SetState(CaptionButton.State.Hidden);
            prepAt += prepStep;
        }
        foreach (CaptionToggleButton toggle in m_captionToggles)
        {
            toggle.SetStats(prepAt, maxScale, riseTimerMax, fallTimerMax, false);
            toggle.SetState(CaptionToggleButton.State.Hidden);
            prepAt += prepStep;
        }
        SetState(State.Hidden);
    }

    void HideAll()
    {
        m_tapeSprite.Hide(true);

        foreach (CaptionButton button in m_captionButtons)
        {
            button.Hide(true);
            button.SetState(CaptionButton.State.Hidden);
        }

        foreach (CaptionToggleButton toggle in m_captionToggles)
        {
            toggle.Hide(true);
            toggle.SetState(CaptionToggleButton.State.Hidden);
        }
    }

    public void SetState(State destState)
    {
        m_currState = destState;

        switch (m_currState)
        {
            case State.Hidden: HideAll(); break;
            case State.RollingOut:
                m_tapeSprite.Hide(false);
               
                //this sucks.. but the buttons are just so different
                //that getting a common select sound in didn't make sense
                if (m_rollOutSound != null)
                {
                    AudioSource audio = Game.Instance().GetUIScreenManager().GetUIAudioSource();
                    if (audio != null)
                    {
                        audio.PlayOneShot(m_rollOutSound);                           
                    }
                } 

                // On the first roll-out the full size is cached and the tape is collapsed to zero
                // height, so it grows from nothing.
                if (!m_bGotOrigSize)
                {
                    m_bGotOrigSize = true;
                    m_origSize.x = m_tapeSprite.width;
                    m_origSize.y = m_tapeSprite.height;
                    m_tapeSprite.SetSize(m_origSize.x, 0.0f);
                }
                // The timer covers only the height still missing. At 30 of 100 units with
                // timeToRollOut 2, pctToDesired is 0.7 and the timer is 1.4 seconds.
                float pctToDesired = 1.0f - (m_tapeSprite.height / m_origSize.y);
                m_rollTimer = pctToDesired * m_timeToRollOut;
                break;
            case State.ButtonsAppearing:
                foreach (CaptionButton button in m_captionButtons)
                {
                    button.Hide(false);
                    button.SetState(CaptionButton.State.PrepDelay);
                }
                foreach (CaptionToggleButton toggle in m_captionToggles)
                {
                    toggle.Hide(false);
                    toggle.SetState(CaptionToggleButton.State.PrepDelay);
                }
                break;
            case State.Idle: break;
            case State.ButtonsDisappearing:
                foreach (CaptionButton button in m_captionButtons)
                {
                    button.Hide(true);
                    button.SetState(CaptionButton.State.Hidden);
                }
                foreach (CaptionToggleButton toggle in m_captionToggles)
                {
                    toggle.Hide(true);
                    toggle.SetState(CaptionToggleButton.State.Hidden);
                }
                break;
            case State.RollingIn:
                if (m_rollInSound != null)
                {
                    AudioSource audio = Game.Instance().GetUIScreenManager().GetUIAudioSource();
                    if (audio != null)
                    {
                        audio.PlayOneShot(m_rollInSound);
                    }
                }

                // Mirrors the roll-out case. At 30 of 100 units with timeToRollIn 1, the tape
                // takes 0.3 seconds to close.
                float currPctToHidden = m_tapeSprite.height / m_origSize.y;
                m_rollTimer = currPctToHidden * m_timeToRollIn;
                break;
            default: Debug.LogError("Unknown/unsupported state encountered!"); break;
        }
    }

    public void OnUpdate(float dt)
    {
        // Buttons are updated before the state switch and in every state. This keeps their stagger
        // timers running and lets the ButtonsAppearing check see this frame's button states.
        foreach (CaptionButton button in m_captionButtons)
        {
            button.OnUpdate(dt);
        }

        foreach (CaptionToggleButton toggle in m_captionToggles)
        {
            toggle.OnUpdate(dt);
        }

        switch (m_currState)
        {
            case State.Hidden: break;
            case State.RollingOut:
                m_rollTimer = Mathf.Max(m_rollTimer - dt, 0.0f);
                // Height grows linearly from 0 to the full height as the timer drains. A zero
                // timeToRollOut goes straight to the full height.
                float pctToDesired = (m_timeToRollOut > 0.0f) ? 1.0f - (m_rollTimer / m_timeToRollOut) : 1.0f;
                m_tapeSprite.SetSize(m_origSize.x, m_origSize.y * pctToDesired);
                if (m_rollTimer <= 0.0f)
                {
                    SetState(State.ButtonsAppearing);
                }
                break;
            case State.ButtonsAppearing:
                // The strip becomes Idle only once every caption button and toggle reports Idle.
                // With no buttons at all, it goes Idle on the first update.
                bool bAllButtomsAreIdle = true;
                foreach (CaptionButton button in m_captionButtons)
                {
                    if (button.GetState() != CaptionButton.State.Idle)
                    {
                        bAllButtomsAreIdle = false;
                    }
                }
                foreach (CaptionToggleButton toggle in m_captionToggles)
                {
                    if (toggle.GetState() != CaptionToggleButton.State.Idle)
                    {
                        bAllButtomsAreIdle = false;
                    }
                }
                if (bAllButtomsAreIdle)
                {
                    SetState(State.Idle);
                }
                break;
            case State.Idle: break;
            case State.ButtonsDisappearing:
                // The buttons were already hidden when this state was entered, so it lasts a
                // single update before the tape starts rolling in.
                SetState(State.RollingIn);
                break;
            case State.RollingIn:
                m_rollTimer = Mathf.Max(m_rollTimer - dt, 0.0f);
                // Height shrinks linearly to zero as the timer drains; a zero timeToRollIn
                // collapses it at once.
                float pctToHidden = (m_timeToRollIn > 0.0f) ? m_rollTimer / m_timeToRollIn : 0.0f;
                m_tapeSprite.SetSize(m_origSize.x, m_origSize.y * pctToHidden);
                if (m_rollTimer <= 0.0f)
                {
                    SetState(State.Hidden);
                }
                break;
            default: Debug.LogError("Unknown/unsupported state encountered!"); break;
        }
    }

    public void OnActivate()
    {
        // Works as a toggle: from Hidden, or while closing, it rolls out; otherwise it starts
        // closing. A press during roll-out hides the buttons that have not yet appeared and then
        // rolls in from the current height.
        switch (m_currState)
        {
            case State.Hidden: SetState(State.RollingOut); break;
            case State.RollingOut: SetState(State.ButtonsDisappearing); break;
            case State.ButtonsAppearing: SetState(State.ButtonsDisappearing); break;
            case State.Idle: SetState(State.ButtonsDisappearing); break;
            case State.ButtonsDisappearing: SetState(State.RollingOut); break;
            case State.RollingIn: SetState(State.RollingOut); break;
            default: Debug.LogError("Unknown/unsupported state encountered!"); break;
        }
    }
}
