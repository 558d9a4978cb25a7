/*
 * Checks that a GameInputListener passes each frame's input state, for its input context, to the
 * method it names on its object. Input's static axes, buttons, mouse and touches are set by hand
 * before stepping. Listen wires such a listener to a recorder that keeps the last values it
 * received and counts its calls.
 */
using UnityEngine;
using Xunit;

public class InputTests : SceneTest
{
	public class InputRecorder : MonoBehaviour
	{
		public int m_calls;
		public float m_horizontal;
		public bool m_jump;
		public bool m_inertia;
		public GameInputManager.cTouch m_firstTouch;

		void OnInput(GameInputManager.cInputState state)
		{
			++m_calls;
			m_horizontal = state.GetAxis(GameInputManager.eAxisType.Horizontal);
			m_jump = state.GetButton(GameInputManager.eButtonType.Jump);
			m_inertia = state.GetButton(GameInputManager.eButtonType.Inertia);
			m_firstTouch = state.GetTouch(0);
		}
	}

	/// <summary>
	/// The listener is pointed at the recorder's own object and its OnInput method, for the context
	/// given.
	/// </summary>
	static InputRecorder Listen(GameInputManager.eInputContext context)
	{
		InputRecorder recorder = MapScene.Make<InputRecorder>("player");
		GameInputListener listener = recorder.gameObject.AddComponent<GameInputListener>();
		listener.m_gameObject = recorder.gameObject;
		listener.m_function = "OnInput";
		listener.m_context = context;
		return recorder;
	}

	[Fact]
	public void EnabledListenerGetsItsContextsInputEveryFrame()
	{
		StartMap();
		InputRecorder recorder = Listen(GameInputManager.eInputContext.Menu);
		Input.axes["Horizontal"] = 0.5f;
		Input.buttons.Add("Jump");
		// Two frames give two calls carrying the set axis and the Jump button. With no touches,
		// touch 0 is null.
		m_scene.Step(2);
		Assert.Equal(2, recorder.m_calls);
		Assert.Equal(0.5f, recorder.m_horizontal);
		Assert.True(recorder.m_jump);
		Assert.False(recorder.m_inertia);
		Assert.Null(recorder.m_firstTouch);

		// Deactivating the object stops delivery, and loading a level does not bring it back; the
		// count stays at 2.
		recorder.gameObject.SetActiveRecursively(false);
		m_scene.Step(2);
		Application.LoadLevel("Terra-1");
		m_scene.Step(2);
		Assert.Equal(2, recorder.m_calls);
	}

	[Fact]
	public void InTheEditorAMousePressArrivesAsATouch()
	{
		// In the editor, a held left mouse button comes through as touch 0. Its phase is Began on
		// the first frame and Moved on the next, and its y is the mouse's 20.
		Application.isEditor = true;
		StartMap();
		InputRecorder recorder = Listen(GameInputManager.eInputContext.Menu);
		Input.mousePosition = new Vector3(10, 20, 0);
		Input.mouseButtons[0] = true;
		Input.mouseButtonsDown[0] = true;
		m_scene.Step(1);
		Assert.Equal(TouchPhase.Began, recorder.m_firstTouch.phase);
		Assert.Equal(20.0f, recorder.m_firstTouch.position.y);
		m_scene.Step(1);
		Assert.Equal(TouchPhase.Moved, recorder.m_firstTouch.phase);
	}

	[Fact]
	public void AfterALevelLoadsListenersPlayWithTheDPad()
	{
		StartMap();
		InputRecorder recorder = Listen(GameInputManager.eInputContext.GamePlay);
		Tap("TerraButton");
		m_scene.Settle();
		// While the level select screen is up, these touches give a gameplay listener no
		// horizontal value.
		Input.touches = new Touch[]
		{
			new Touch { position = new Vector2(50, 50), phase = TouchPhase.Stationary },
			new Touch { position = new Vector2(750, 50), phase = TouchPhase.Began },
			new Touch { position = new Vector2(650, 50), phase = TouchPhase.Moved },
		};
		m_scene.Step(1);
		Assert.Equal(0.0f, recorder.m_horizontal);

		Tap("level1");
		Assert.Equal("Terra-2", Application.loadedLevelName);
		// After the level loads, one step gives exactly one call. The touch at x 50 reads as full
		// left (-1), and Jump and Inertia are both pressed.
		int calls = recorder.m_calls;
		m_scene.Step(1);
		Assert.Equal(calls + 1, recorder.m_calls);
		Assert.Equal(-1.0f, recorder.m_horizontal);
		Assert.True(recorder.m_jump);
		Assert.True(recorder.m_inertia);

		// Moving touch 0 to x 150 reads as full right (1), and ending the touch at x 750 drops
		// Jump.
		Input.touches[0].position = new Vector2(150, 50);
		Input.touches[1].phase = TouchPhase.Ended;
		m_scene.Step(1);
		Assert.Equal(1.0f, recorder.m_horizontal);
		Assert.False(recorder.m_jump);
	}

	[Fact]
	public void ListenerEnabledWhileALevelLoadsWaitsForTheLevelStart()
	{
		StartMap();
		Tap("TerraButton");
		m_scene.Settle();
		Application.LoadLevel("Terra-1");
		// A gameplay listener enabled while a level is loading gets nothing on the first step and
		// its first call on the second.
		InputRecorder recorder = Listen(GameInputManager.eInputContext.GamePlay);
		m_scene.Step(1);
		Assert.Equal(0, recorder.m_calls);
		m_scene.Step(1);
		Assert.Equal(1, recorder.m_calls);
	}
}
