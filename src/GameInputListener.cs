using UnityEngine;


// For input dependent objects to derive from (i.e. jump to left or go back or blast off or whatever).
public class GameInputListener : MonoBehaviour
{
	public GameObject m_gameObject = null;
	public GameInputManager.eInputContext m_context;
	public string m_function = null;
	
    private void Register()
	{
		Game.Instance().GetGameInputManager().Register( this );
	}

	private void UnRegister()
	{
		// Once the application is quitting, OnDisable leaves the manager alone.
		if( mQuit )
			return;

		if (Application.isPlaying)
		{
			Game.Instance().GetGameInputManager().UnRegister( this );
		}
	}

    private void OnEnable()
	{
		// While a level loads, registration is skipped because OnLevelStart registers instead. The
		// manager's level-start Reset clears its listener list.
		if( !Application.isLoadingLevel )
	        Register();
    }
	
	// Level starting, so register our input class and away we go.
	private void OnLevelStart()
	{
		Register();
	}

    private void OnDisable()
	{
	    UnRegister();
    }

	private bool mQuit;

	private void OnApplicationQuit()
	{
		mQuit = true;
	}

	private void Reset()
	{
		mQuit = false;
	}
}
