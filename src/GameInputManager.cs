/*
 * Polls Unity joystick, mouse, acceleration and touch input once per Update into a per-context
 * cInputState snapshot, then pushes that snapshot to every registered GameInputListener by
 * BroadcastMessage. Update first picks the context (Menu or GamePlay) from the game mode, and then
 * UpdateInput fills only that context's state. Mouse buttons are also emulated as touches, and an
 * on-screen DPad overrides axis and button values whenever any touch exists. Init must run before
 * Register, Update or Reset, because it creates both the state array and the listener list.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameInputManager
{
	//--------------
	//- Type Flags --
	//--------------

	public enum eInputContext
	{
		Menu,
		GamePlay,
		Max
	}

	/// <summary>
	/// LastPhysicalButton sets how many leading entries are polled by name from the Unity input
	/// manager, here Jump and Inertia. Max sizes the state arrays, so the slot at index
	/// LastPhysicalButton exists but is never written by polling.
	/// </summary>
	public enum eButtonType
	{
		Jump,
		Inertia,
		LastPhysicalButton,

		Max
	}

	public enum eAxisType
	{
		Horizontal,
		Vertical,
		
		Max
	}

	public enum eButtonMouse
	{
		Left,
		Right,

		Max
	}


	//-------------------------------
	//- Input State Class Definition--
	//-------------------------------
	public class cTouch
	{
		internal int m_fingerId;
		internal Vector2 m_position;
		internal Vector2 m_deltaPos;
		internal float m_deltaTime;
		internal int m_tapCount;
		internal TouchPhase m_phase;
		
		/// <summary>
		/// Copies each field of a Unity Touch, so real touches and mouse-emulated ones share one
		/// type for listeners.
		/// </summary>
		internal cTouch( Touch t )
		{
			m_fingerId = t.fingerId;
			m_position = t.position;
			m_deltaPos = t.deltaPosition;
			m_deltaTime = t.deltaTime;
			m_tapCount = t.tapCount;
			m_phase = t.phase;
		}
		
		/// <summary>
		/// Used by mouse emulation, which then sets finger id, phase and position; delta, delta
		/// time and tap count stay zero.
		/// </summary>
		internal cTouch()
		{
			m_fingerId = 0;
			m_position = new Vector2( 0, 0 );
			m_deltaPos = new Vector2( 0, 0 );
			m_deltaTime = 0.0f;
			m_tapCount = 0;
			m_phase = TouchPhase.Stationary;
		}
		
		public int fingerId
		{
			get
			{
				return m_fingerId;
			}
		}
		public Vector2 position
		{
			get
			{
				return m_position;
			}
		}
		public Vector2 deltaPosition
		{
			get
			{
				return m_deltaPos;
			}
		}
		public float deltaTime
		{
			get
			{
				return m_deltaTime;
			}
		}
		public int tapCount
		{
			get
			{
				return m_tapCount;
			}
		}
		
		public TouchPhase phase
		{
			get
			{
				return m_phase;
			}
		}

		public bool hasBegan()
		{
			return m_phase == TouchPhase.Began;
		}

		/// <summary>
		/// A canceled touch counts as ended, so listeners can treat it like a lifted finger.
		/// </summary>
		public bool hasEnded()
		{
			return m_phase == TouchPhase.Ended || m_phase == TouchPhase.Canceled;
		}

	};

	/// <summary>
	/// Holds all input for one context. UpdateInput rewrites only the current context's instance,
	/// so the other instance keeps its last values until its context is active again.
	/// </summary>
	public class cInputState
	{
		internal float[] m_axis 		= new float[ (int)eAxisType.Max ];
		internal float[] m_axisRaw 		= new float[ (int)eAxisType.Max ];
		internal bool[] m_button 		= new bool[ (int)eButtonType.Max ];
		internal bool[] m_buttonDown 	= new bool[ (int)eButtonType.Max ];
		internal bool[] m_buttonUp	 	= new bool[ (int)eButtonType.Max ];

		/// <summary>
		/// Number of valid leading entries in m_mouseTouchEmulation this frame; the mouse poll
		/// resets it to zero each time.
		/// </summary>
		internal int m_mouseTouchEmulationCount;
		internal cTouch[] m_mouseTouchEmulation = new cTouch[ (int)eButtonMouse.Max ];

		internal Vector3 m_mousePos = new Vector3();
		internal bool[] m_mouse 	= new bool[ (int)eButtonMouse.Max ];
		internal bool[] m_mouseDown	= new bool[ (int)eButtonMouse.Max ];
		internal bool[] m_mouseUp	= new bool[ (int)eButtonMouse.Max ];

		/// <summary>
		/// Stays null until an update runs with acceleration support, so the acceleration getters
		/// need an update first; GetTouchCount checks the touch array for null.
		/// </summary>
		internal AccelerationEvent[] m_accelerationEvents;
		internal Vector3 m_acceleration = new Vector3();

		internal cTouch[] m_touchEvents;
		internal bool m_multiTouchEnabled;

	
		public float 	GetAxis( eAxisType axis )		{ return m_axis[ (int)axis ]; 		}
		public float 	GetAxisRaw( eAxisType axis )	{ return m_axisRaw[ (int)axis ]; 	}
		public bool	 	GetButton( eButtonType button )	{ return m_button[ (int)button ]; 	}
		public bool 	GetButtonDown( eButtonType button )	{ return m_buttonDown[ (int)button ]; 	}
		public bool 	GetButtonUp( eButtonType button )	{ return m_buttonUp[ (int)button ]; 	}

		public Vector3 	GetMousePosition( )						{ return m_mousePos; 				}
		public bool		GetMouseButton( eButtonMouse button )	{ return m_mouse[ (int)button ]; 	}
		public bool 	GetMouseButtonDown( eButtonMouse button )	{ return m_mouseDown[ (int)button ]; 	}
		public bool 	GetMouseButtonUp( eButtonMouse button )	{ return m_mouseUp[ (int)button ]; 	}

		public AccelerationEvent GetAccelerationEvent( int index )	{ return m_accelerationEvents[ index ]; 	}
		public Vector3 GetAcceleration()							{ return m_acceleration; 			}
		public int GetAccelerationEventCount()						{ return m_accelerationEvents.Length; 			}

		/// <summary>
		/// Sums the emulated mouse touches and the real touches, and treats a null touch array as
		/// empty.
		/// </summary>
		public int GetTouchCount()									
		{ 
			int tc = 0;

			if (m_touchEvents != null)
			{
				tc += m_touchEvents.Length;
			}

			tc += m_mouseTouchEmulationCount;

			return tc; 		
		}

		/// <summary>
		/// Emulated mouse touches come first, then real ones. With 1 emulated and 2 real touches
		/// the count is 3: index 0 returns the mouse touch and index 2 returns m_touchEvents[1]. An
		/// index at or past the count returns null.
		/// </summary>
		public cTouch GetTouch( int index )						
		{ 
			if( index >= GetTouchCount() )
				return null;

			if( index < m_mouseTouchEmulationCount )
			{
				return m_mouseTouchEmulation[ index ];
			}
			
			return m_touchEvents[ index - m_mouseTouchEmulationCount ]; 												
		}
		public bool GetMultiTouchEnabled()							{ return m_multiTouchEnabled; 		}
	}
	
	/// <summary>
	/// Mouse support is off by default, and Init turns it on only in the editor; Init switches the
	/// other three sources on.
	/// </summary>
	private bool m_supportMouse;
	private bool m_supportJoystick = true;
	private bool m_supportTouch = true;
	private bool m_supportAcceleration;
	
	/// <summary>
	/// Selects which cInputState UpdateInput writes; SetInputContext resets it every frame.
	/// </summary>
	private eInputContext m_inputContext;
	private cInputState[] m_inputState;

	// Array of listener functions.
	private List<GameInputListener> m_inputListeners;

	
	// strings for quick lookup of axis names
	private string[] eAxisNameLookup = new string[] 
	{
		"Horizontal",		//eAxisType.Horizontal
		"Vertical",			//eAxisType.Vertical
	};
	
	// strings for quick lookup of button names
	private string[] eButtonNameLookup = new string[]
	{
		"Jump",				//eButtonType.Jump
		"Inertia",			//eButtonType.Inertia
	};

	// called from within the game object (SceneInit) as it is initializing itself.
	public void Init()
	{
		// Work out if we're using the keyboard/mouse. Use editor mode by default.
		m_supportMouse = Application.isEditor;
		
		m_supportJoystick 	= true;
		m_supportTouch 		= true;
		m_supportAcceleration = true;

		// Builds fresh states on each call, so a Reset zeroes every axis, button and touch in both
		// contexts.
		m_inputState = new cInputState[ (int)eInputContext.Max ];
		for( int i=0;i<(int)eInputContext.Max;++i  )
		{
			m_inputState[i] = new cInputState();
		}


		// The list is created only once. Reset clears it before calling Init, so no registration
		// survives a Reset.
		if( m_inputListeners == null )
		{
			m_inputListeners = new List<GameInputListener>();
		}
	}

	public void Reset()
	{
		m_inputListeners.Clear();
		
		Init();
	}

	public void OnLevelStartPre()
	{
		Reset();
	}

	// Called from the InputListener class on start up. We register ourselves with this function
	// and also there's the UnRegister below.
	// NOTE: game object and control issues can exist in the case where the cavas game object isn't persistent.
	// care should be taken in this case to ensure the correct game object is registered.
	public bool Register( GameInputListener listener )
	{
		// Unity's bool conversion rejects both null and destroyed listeners.
		if( listener )
		{
			// A listener already in the list is not added again, so this returns true only when it
			// actually adds one.
			GameInputListener inputListener = m_inputListeners.Find(delegate(GameInputListener findListener) {
		    	return findListener == listener;
			});

			if (inputListener == null)
			{
				m_inputListeners.Add( listener );
			
				return true;
			}
		}

		return false;
	}

	// Removed from the the OnDisable attached to the gameobject that the script is attached to.
	// In the Enable, we call the register function above and register ourselves with the
	// the manager for future callbacks.
	public bool UnRegister( GameInputListener listener )
	{
        // Returns false when the listener is not in the list, for example after a Reset cleared
        // it.
        return m_inputListeners.Remove( listener );
	}

	
	/// <summary>
	/// Uses GamePlay while the game reports game mode, and Menu otherwise.
	/// </summary>
	private void SetInputContext()
	{
		eInputContext inputContext = eInputContext.Menu;
		
		if( Game.Instance().IsInGameMode() )
		{
			inputContext = eInputContext.GamePlay;
		}
		
		m_inputContext = inputContext;
	}



	// Update the input.
	public void Update()
	{
		// The context must be set before UpdateInput, which indexes m_inputState by it. Input is
		// read before sending, so listeners get this frame's values.
		SetInputContext();

		UpdateInput();
		SendInputToListeners();
	}


	// Update all of the inpute
	private void UpdateInput()
	{
		cInputState inputState = m_inputState[ (int)m_inputContext ];

		////////
		//JOYSTICK
		if( m_supportJoystick )
		{
			for( int i=0; i<(int)eAxisType.Max; ++i )
			{
				// Axis names come from eAxisNameLookup by enum index. That table must keep the
				// eAxisType order and match the axis names in Unity's input settings.
				inputState.m_axis[i]	= Input.GetAxis    ( eAxisNameLookup[i] );
				inputState.m_axisRaw[i] = Input.GetAxisRaw ( eAxisNameLookup[i] );
			}

			for( int i=0; i<(int)eButtonType.LastPhysicalButton; ++i )
            {
				inputState.m_button[i] = Input.GetButton( eButtonNameLookup[i] );
				inputState.m_buttonDown[i] = Input.GetButtonDown( eButtonNameLookup[i] );
				inputState.m_buttonUp[i] = Input.GetButtonUp( eButtonNameLookup[i] );
            }
		}

		////////
		//MOUSE
		if( m_supportMouse )
		{
			// The count restarts every frame, so only buttons active in this frame are reported as
			// touches.
			inputState.m_mouseTouchEmulationCount = 0;
			inputState.m_mousePos = Input.mousePosition;
			
			for( int b=0;b<(int)eButtonMouse.Max;++b )
			{
				inputState.m_mouse[b] = Input.GetMouseButton(b);
				inputState.m_mouseDown[b] = Input.GetMouseButtonDown(b);
				inputState.m_mouseUp[b] = Input.GetMouseButtonUp(b);

				// A release beats a press, and a press beats a hold. A button released this frame
				// gives Ended, one pressed gives Began and one held gives Moved; an idle button
				// gives no touch.
				TouchPhase phase = TouchPhase.Stationary;
				if (Input.GetMouseButtonUp( b ) )
					phase = TouchPhase.Ended;
				else if (Input.GetMouseButtonDown( b ) )
					phase = TouchPhase.Began;
				else if (Input.GetMouseButton( b ) )
					phase = TouchPhase.Moved;

				if( phase != TouchPhase.Stationary )
				{
					// emulate a touch input for the mouse.
					cTouch touch = new cTouch()
					{
						m_fingerId = -b,
							m_phase = phase,
							m_position = new Vector2( Input.mousePosition.x, Input.mousePosition.y ),
					};

					// Active buttons are packed into the front of the array in button order. The
					// finger id is minus the button index, so Left gives 0 and Right gives -1.
					inputState.m_mouseTouchEmulation[ inputState.m_mouseTouchEmulationCount++] = touch;
				}
				else
				{
					inputState.m_mouseTouchEmulation[b] = null;
				}
			}
			
		}

		
		////////
		//TOUCH / GESTURE
        
		if( m_supportAcceleration )
		{
			// Both values are replaced by the current frame's readings.
			inputState.m_accelerationEvents = Input.accelerationEvents;
			inputState.m_acceleration = Input.acceleration;
		}

		if( m_supportTouch )
		{
			inputState.m_multiTouchEnabled = Input.multiTouchEnabled;
			
			// A new array is built each frame, sized to the current touch count, so zero touches
			// gives an empty array rather than null.
			inputState.m_touchEvents = new cTouch[ Input.touchCount ];
			for( int i=0;i<Input.touchCount;++i )
			{
				inputState.m_touchEvents[i] = new cTouch( Input.GetTouch(i) );
			}
		}

		// The DPad overrides run only when a real or mouse-emulated touch exists this frame;
		// otherwise the polled joystick values stand.
		if (inputState.GetTouchCount() > 0)
		{
			UpdateVirtualControls();
		}
	}



	// Map the on-screen directional pad onto the axis and button states.
	private void UpdateVirtualControls()
	{
		// Writes into the state UpdateInput has just filled, so these values replace the polled
		// ones.
		cInputState inputState = m_inputState[ (int)m_inputContext ];

		if( Game.Instance().IsInGameMode() && m_supportTouch )
		{
			GameScreen gameScreen = Game.Instance().GetUIScreenManager().m_gameScreen;

			GameScreen.DPad dPad = gameScreen.GetDPad();
			
			// Only the horizontal axis and the held state of Jump and Inertia are overridden. The
			// vertical axis and the down and up flags keep their polled values.
			inputState.m_axis[(int)eAxisType.Horizontal] = dPad.GetDirection().x;
			inputState.m_axisRaw[(int)eAxisType.Horizontal] = dPad.GetDirection().x;

			inputState.m_button[(int)eButtonType.Jump] = dPad.IsJumpPressed();
			inputState.m_button[(int)eButtonType.Inertia] = dPad.IsInertiaPressed();
		}
	}


	// Iterate through all the registered listeners, and then pass them accurate input values.
	private void SendInputToListeners()
	{
		// Each listener gets the state of its own configured context, which may not be the current
		// one. BroadcastMessage calls the named method on the game object and its children, and
		// DontRequireReceiver means no error is raised when none of them has it.
		for(int i=0; i<m_inputListeners.Count; ++i)
		{
			m_inputListeners[i].m_gameObject.BroadcastMessage(m_inputListeners[i].m_function,
				m_inputState[ (int)m_inputListeners[i].m_context ], SendMessageOptions.DontRequireReceiver );
		}
	}
}
