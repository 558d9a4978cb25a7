// Stand-in for the social dashboard plug-in: there is no dashboard here, so opening it is only logged.
using UnityEngine;

public class OpenFeintControllerBasic
{
	private static OpenFeintControllerBasic s_instance = new OpenFeintControllerBasic();

	public static OpenFeintControllerBasic Instance()
	{
		return s_instance;
	}

	public void OpenDashboard()
	{
		Debug.Log("Dashboard : would open now");
	}
}
