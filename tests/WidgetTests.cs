/*
 * Drives UIMeter and TickerTapeButtonStrip directly through OnUpdate with chosen time steps,
 * checking sprite size, alpha, colour and state after each step. Sprites are made at known sizes
 * so that widths and heights can be traced to the numbers given to SetStats.
 */
using UnityEngine;
using Xunit;

public class WidgetTests : SceneTest
{
	static SimpleSprite Sprite(float width, float height)
	{
		SimpleSprite sprite = MapScene.Make<SimpleSprite>("sprite");
		sprite.SetSize(width, height);
		return sprite;
	}

	/// <summary>
	/// Both sprites are 100 wide, so the meter's width reads directly as a percentage of full.
	/// Starting Hidden hides them.
	/// </summary>
	static UIMeter Meter()
	{
		UIMeter meter = new UIMeter();
		meter.m_bracketSprite = Sprite(100, 10);
		meter.m_meterSprite = Sprite(100, 10);
		meter.SetState(UIMeter.State.Hidden);
		return meter;
	}

	[Fact]
	public void MeterFadesInFillsAndFadesOut()
	{
		UIMeter meter = Meter();
		Assert.True(meter.m_meterSprite.IsHidden());
		// Traced from the asserts, the two 0.5 values are fade times: each 0.25 s step adds 0.5
		// alpha. The meter fills from 0.2 to 0.8 of full over 1.0 s. Halfway, the width is 100 ×
		// (0.2 + 0.6 × 0.5) = 50, and green is 0.5, halfway from blue's 0 to cyan's 1.
		meter.SetStats(Color.blue, Color.cyan, UIMeter.ColorBehavior.LerpColorToFull, 0.2f, 0.8f, 1.0f, 0.5f, 0.5f);
		meter.SetState(UIMeter.State.FadingIn);
		Assert.False(meter.m_bracketSprite.IsHidden());
		Assert.Equal(0.0f, meter.m_bracketSprite.color.a);
		meter.OnUpdate(0.25f);
		Assert.Equal(0.5f, meter.m_meterSprite.color.a);
		meter.OnUpdate(0.25f);
		Assert.Equal(UIMeter.State.FillingUp, meter.GetState());
		Assert.Equal(1.0f, meter.m_bracketSprite.color.a);

		meter.OnUpdate(0.5f);
		Assert.Equal(50.0f, meter.m_meterSprite.width, 3);
		Assert.Equal(0.5f, meter.m_meterSprite.color.g, 3);
		meter.OnUpdate(0.5f);
		// At the end of the fill, the width is 80 and the meter goes Idle. Fading out then takes
		// the same 0.5 s and ends Hidden.
		Assert.Equal(80.0f, meter.m_meterSprite.width, 3);
		Assert.Equal(UIMeter.State.Idle, meter.GetState());

		meter.SetState(UIMeter.State.FadingOut);
		meter.OnUpdate(0.25f);
		Assert.Equal(0.5f, meter.m_meterSprite.color.a);
		meter.OnUpdate(0.25f);
		Assert.Equal(UIMeter.State.Hidden, meter.GetState());
		Assert.True(meter.m_meterSprite.IsHidden());
	}

	[Fact]
	public void MeterLightsUpOnlyWhenFull()
	{
		UIMeter meter = Meter();
		// With LightUpAtFull, the fill runs from 0 to 1 over 1 s. At 0.9 s green is still blue's
		// 0, and it turns to cyan's 1 only when full.
		meter.SetStats(Color.blue, Color.cyan, UIMeter.ColorBehavior.LightUpAtFull, 0.0f, 1.0f, 1.0f, 0.0f, 0.0f);
		meter.SetState(UIMeter.State.FadingIn);
		meter.OnUpdate(0.9f);
		Assert.Equal(0.0f, meter.m_meterSprite.color.g);
		meter.OnUpdate(0.1f);
		Assert.Equal(1.0f, meter.m_meterSprite.color.g);
	}

	[Fact]
	public void MeterWithZeroTimesJumpsThroughWithRealNumbers()
	{
		UIMeter meter = Meter();
		// With every time zero, FadingIn jumps at once to the 0.6 fill, width 60. Later updates
		// keep that real width, and FadingOut goes straight to Hidden.
		meter.SetStats(Color.blue, Color.cyan, UIMeter.ColorBehavior.LerpColorToFull, 0.0f, 0.6f, 0.0f, 0.0f, 0.0f);
		meter.SetState(UIMeter.State.FadingIn);
		Assert.Equal(60.0f, meter.m_meterSprite.width, 3);
		meter.OnUpdate(0.1f);
		Assert.Equal(UIMeter.State.Idle, meter.GetState());
		Assert.Equal(60.0f, meter.m_meterSprite.width, 3);
		meter.SetState(UIMeter.State.FadingOut);
		Assert.Equal(UIMeter.State.Hidden, meter.GetState());
	}

	/// <summary>
	/// The map is started because the strip plays its sounds on the screens' UI audio source. The
	/// tape is 200 × 40, with two caption buttons and one toggle.
	/// </summary>
	TickerTapeButtonStrip Strip()
	{
		StartMap();
		TickerTapeButtonStrip strip = new TickerTapeButtonStrip();
		strip.m_tapeSprite = Sprite(200, 40);
		strip.m_captionButtons = new CaptionButton[]
		{
			MapScene.Caption<CaptionButton, UIButton>("first", null, null, null),
			MapScene.Caption<CaptionButton, UIButton>("second", null, null, null),
		};
		strip.m_captionToggles = new CaptionToggleButton[] { MapScene.Caption<CaptionToggleButton, UIStateToggleBtn>("toggle", null, null, null) };
		return strip;
	}

	[Fact]
	public void StripRollsOutButtonsAppearInTurnAndRollsBackIn()
	{
		TickerTapeButtonStrip strip = Strip();
		AudioClip rollOut = new AudioClip();
		AudioClip rollIn = new AudioClip();
		// From the asserts, rolling out takes 1.0 s (height 20 at 0.5 s, full 40 at 1.0 s) and
		// rolling in takes 0.4 s (40 down to 20 in 0.2 s).
		strip.SetStats(1.0f, 0.4f, 0.1f, 1.5f, 0.1f, 0.1f, rollOut, rollIn);
		Assert.True(strip.m_tapeSprite.IsHidden());
		Assert.True(strip.m_captionToggles[0].m_button.IsHidden());

		strip.OnActivate();
		Assert.Same(rollOut, m_scene.m_screens.GetUIAudioSource().lastPlayedClip);
		Assert.Equal(0.0f, strip.m_tapeSprite.height);
		strip.OnUpdate(0.5f);
		Assert.Equal(20.0f, strip.m_tapeSprite.height, 3);
		strip.OnUpdate(0.5f);
		Assert.Equal(TickerTapeButtonStrip.State.ButtonsAppearing, strip.GetState());
		Assert.False(strip.m_captionToggles[0].m_caption.IsHidden());

		// After 0.15 s of ButtonsAppearing, the first button is already scaling down and the
		// second scaling up, while the toggle is still in its delay, so they appear in turn.
		for (int frame = 0; frame < 3; ++frame)
		{
			strip.OnUpdate(0.05f);
		}
		Assert.Equal(CaptionButton.State.ScalingDown, strip.m_captionButtons[0].GetState());
		Assert.Equal(CaptionButton.State.ScalingUp, strip.m_captionButtons[1].GetState());
		Assert.Equal(CaptionToggleButton.State.PrepDelay, strip.m_captionToggles[0].GetState());
		// The loop is capped at 20 frames so a strip that never idles fails rather than hangs. The
		// toggle must not reach Idle before the strip does, and it ends at full scale 1.
		for (int frame = 0; frame < 20 && strip.GetState() != TickerTapeButtonStrip.State.Idle; ++frame)
		{
			Assert.NotEqual(CaptionToggleButton.State.Idle, strip.m_captionToggles[0].GetState());
			strip.OnUpdate(0.05f);
		}
		Assert.Equal(TickerTapeButtonStrip.State.Idle, strip.GetState());
		Assert.Equal(1.0f, strip.m_captionToggles[0].m_button.transform.localScale.x);

		// Activating the idle strip hides its buttons at once, and the next update plays the
		// roll-in sound. Activating again mid-roll-in turns it around at height 20, and 0.25 s at
		// the roll-out rate of 40 per second adds 10, giving 30.
		strip.OnActivate();
		Assert.True(strip.m_captionButtons[0].m_button.IsHidden());
		strip.OnUpdate(0.0f);
		Assert.Same(rollIn, m_scene.m_screens.GetUIAudioSource().lastPlayedClip);
		strip.OnUpdate(0.2f);
		Assert.Equal(20.0f, strip.m_tapeSprite.height, 3);
		strip.OnActivate();
		strip.OnUpdate(0.25f);
		Assert.Equal(30.0f, strip.m_tapeSprite.height, 3);
	}

	[Fact]
	public void StripWithZeroRollTimesJumpsWithRealNumbers()
	{
		TickerTapeButtonStrip strip = Strip();
		// With zero roll times, one update takes the tape straight to its full 40 and five more
		// reach Idle. Rolling in likewise reaches height 0 and Hidden within two updates.
		strip.SetStats(0.0f, 0.0f, 0.0f, 1.0f, 0.0f, 0.0f, null, null);
		strip.OnActivate();
		strip.OnUpdate(0.1f);
		Assert.Equal(40.0f, strip.m_tapeSprite.height);
		for (int frame = 0; frame < 5; ++frame)
		{
			strip.OnUpdate(0.1f);
		}
		Assert.Equal(TickerTapeButtonStrip.State.Idle, strip.GetState());
		strip.OnActivate();
		strip.OnUpdate(0.1f);
		strip.OnUpdate(0.1f);
		Assert.Equal(0.0f, strip.m_tapeSprite.height);
		Assert.Equal(TickerTapeButtonStrip.State.Hidden, strip.GetState());
	}
}
