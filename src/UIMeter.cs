/*
 * Draws a meter as a bracket sprite plus a fill sprite whose width tracks a fraction from 0 to 1.
 * SetStats sets the colours, the start and target fractions and the timings. SetState then steps
 * through Hidden, FadingIn, FillingUp and Idle, and FadingOut returns to Hidden. OnUpdate advances
 * the fades and the fill each frame, and UpdatePercentShown turns the shown fraction into a width
 * and a colour.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class UIMeter
{
    public enum State
    {
        Hidden,
        FadingIn,
        FillingUp,
        Idle,
        FadingOut,
    }

    public enum ColorBehavior
    {
        LightUpAtFull,
        LerpColorToFull,
    }

    //stats
    public SimpleSprite m_bracketSprite;
    public SimpleSprite m_meterSprite;
    public Color m_startColor;
    public Color m_endColor;
    public ColorBehavior m_colorBehavior = ColorBehavior.LightUpAtFull;
    private float m_percentFull;
    private float m_percentShown;
    /// <summary>
    /// Fraction the fill animation starts from. Hidden resets m_percentShown but leaves this value,
    /// so each fill runs from the start value given to SetStats.
    /// </summary>
    private float m_originalPercentShown;
    public float m_fullFillTime;
    private float m_fillTimer;
    private float m_currPctFillTimeMax;
    public float m_fadeInTime;
    public float m_fadeOutTime;
    private float m_fadeTimer;

    //cached
    private Vector2 m_maxSize;
    private bool m_bHasMaxSize;

    //state
    private State m_currState;
    public State GetState() { return m_currState; }

    public void SetCamera(Camera camera)
    {
        m_bracketSprite.SetCamera(camera);
        m_meterSprite.SetCamera(camera);
    }

    public void SetState(State destState)
    {
        m_currState = destState;
        switch (m_currState)
        {
            case State.Hidden:
                m_bracketSprite.Hide(true);
                if (!m_bHasMaxSize)
                {
                    m_maxSize.x = m_meterSprite.width;
                    m_maxSize.y = m_meterSprite.height;
                    m_bHasMaxSize = true;
                }
                m_meterSprite.Hide(true);
                // Resetting the shown fraction collapses the fill. Calling SetStats after this
                // restores the start fraction before the next fade-in.
                m_percentShown = 0.0f;
                UpdatePercentShown();
                break;
            case State.FadingIn:
                m_bracketSprite.Hide(false);
                m_meterSprite.Hide(false);
                UpdatePercentShown();
                // A fade time of zero or less snaps both sprites to full alpha and goes straight
                // into FillingUp. This also keeps OnUpdate from dividing by a zero fade time.
                if (m_fadeInTime <= 0.0f)
                {
                    UIUtils.SetAlpha(m_bracketSprite, 1.0f);
                    UIUtils.SetAlpha(m_meterSprite, 1.0f);
                    SetState(State.FillingUp);
                }
                else
                {
                    UIUtils.SetAlpha(m_bracketSprite, 0.0f);
                    UIUtils.SetAlpha(m_meterSprite, 0.0f);
                    m_fadeTimer = m_fadeInTime;
                }
                break;
            case State.FillingUp:
                m_meterSprite.Hide(false);
                // With no fill time the target is shown at once; otherwise the timer is set for
                // the full fill duration.
                if (m_fullFillTime <= 0.0f)
                {
                    m_percentShown = m_percentFull;
                    UpdatePercentShown();
                }
                else
                {
                    UpdatePercentShown();
                    m_currPctFillTimeMax = m_fullFillTime;
                    m_fillTimer = m_currPctFillTimeMax;
                }
                break;
            case State.Idle:break;
            case State.FadingOut:
                if (m_fadeOutTime <= 0.0f)
                {
                    SetState(State.Hidden);
                }
                else
                {
                    m_fadeTimer = m_fadeOutTime;
                }
                break;
            default: Debug.LogError("Unknown/unsupported state encountered!"); break;
        }
    }

    public void OnUpdate(float dt)
    {
        switch (m_currState)
        {
            case State.Hidden: break;
            case State.FadingIn:
                m_fadeTimer = Mathf.Max(m_fadeTimer - dt, 0.0f);
                // Alpha rises linearly. With m_fadeInTime 0.5, after 0.2 seconds the timer is 0.3
                // and alpha is 0.4.
                float alpha = 1.0f - (m_fadeTimer / m_fadeInTime);
                UIUtils.SetAlpha(m_bracketSprite, alpha);
                UIUtils.SetAlpha(m_meterSprite, alpha);
                if (m_fadeTimer <= 0.0f)
                {
                    SetState(State.FillingUp);
                }
                break;
            case State.FillingUp:
                m_fillTimer = Mathf.Max(m_fillTimer - dt, 0.0f);
                float pctThrough = (m_currPctFillTimeMax > 0.0f) ? 1.0f - (m_fillTimer / m_currPctFillTimeMax) : 1.0f;
                // Interpolates from the start fraction. Start 0.2, target 0.8, fill time 2 and 0.5
                // seconds elapsed give pctThrough 0.25 and a shown fraction of 0.35.
                m_percentShown = Mathf.Lerp(m_originalPercentShown, m_percentFull, pctThrough);
                UpdatePercentShown();

                if (m_fillTimer <= 0.0f)
                {
                    SetState(State.Idle);
                }
                break;
            case State.Idle: break;
            case State.FadingOut:
                m_fadeTimer = Mathf.Max(m_fadeTimer - dt, 0.0f);
                // Alpha falls from 1 to 0 as the timer drains, and the fill fraction stays
                // unchanged while fading.
                float fadingAlpha = m_fadeTimer / m_fadeOutTime;
                UIUtils.SetAlpha(m_bracketSprite, fadingAlpha);
                UIUtils.SetAlpha(m_meterSprite, fadingAlpha);
                if (m_fadeTimer <= 0.0f)
                {
                    SetState(State.Hidden);
                }
                break;
            default: Debug.LogError("Unknown/unsupported state encountered!"); break;
        }
    }

    void UpdatePercentShown()
    {
        //update size
        float width = m_maxSize.x * m_percentShown;
        m_meterSprite.SetSize(width, m_maxSize.y);

        switch (m_colorBehavior)
        {
            case ColorBehavior.LerpColorToFull:
                // Color.Lerp clamps its factor to 0..1, so fractions beyond either end keep the
                // end colours.
                Color interpColor = Color.Lerp(m_startColor, m_endColor, m_percentShown);
                UIUtils.SetColor(m_meterSprite, interpColor);
                break;
            case ColorBehavior.LightUpAtFull:
                // The end colour appears only once the shown fraction reaches 1, so a target of
                // 0.99 stays at the start colour.
                Color lightUpCol = (m_percentShown >= 1.0f) ? m_endColor : m_startColor;
                UIUtils.SetColor(m_meterSprite, lightUpCol);
                break;
            default:
                Debug.LogError("Unknown/unsupported color behavior!");
                break;
        }
        
    }

    /// <summary>
    /// Only stores the values and neither changes state nor redraws. The new start fraction shows
    /// at the next UpdatePercentShown.
    /// </summary>
    public void SetStats(Color startColor,
                         Color endColor,
                         ColorBehavior colorBehavior,
                         float startPercentage,
                         float targetPercentage,
                         float fullFillTime,
                         float fadeUpTime,
                         float fadeDownTime)
    {
        m_startColor = startColor;
        m_endColor = endColor;
        m_colorBehavior = colorBehavior;
        m_percentShown = startPercentage;
        m_originalPercentShown = startPercentage;
        m_percentFull = targetPercentage;
        m_fullFillTime = fullFillTime;
        m_fadeInTime = fadeUpTime;
        m_fadeOutTime = fadeDownTime;        
    }
}
