using UnityEngine;

// A point where the player block can spawn.
// This file defines a spawn point in the world that the player can spawn at.
public class SpawnPoint : MonoBehaviour 
{
	public string m_spawnPointName;
	public float m_spawningOrientation = 0.0f;
	private Plane m_plane;
	
    public bool m_useNewCameraSettings;
    public CameraSettings m_spawnCameraSettings;
    
    public bool m_useCameraOffsets = true;
    /// <summary>
    /// By default the camera sits 7 units along -z from the spawn point.
    /// </summary>
    public Vector3 m_cameraOffset = new Vector3(0, 0, -7); 

	public string GetSpawnPointName()
	{
		return m_spawnPointName;
	}
	
	public float GetSpawningOrientation()
	{
		return m_spawningOrientation;
	}
	
	public Plane GetPlane()
	{
		return m_plane;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Store our plane.
		m_plane = RFMath.CalculatePlaneFromTransform(transform);
		
		// Force lower case for the spawn point name as the Collectable manager class that spawns us needs things like
		// the spawn point name to be case in-sensitive.
		// so we lower case all the names in one place.
		m_spawnPointName = m_spawnPointName.ToLower();
	}


    public void Spawn()
    {
        // Settings are pushed only if the main camera has a CameraScrolling component.
        CameraScrolling cameraScroller = Camera.mainCamera.GetComponent<CameraScrolling>();
        if (m_useNewCameraSettings && cameraScroller != null)
        {
            cameraScroller.PushCameraSettings(m_spawnCameraSettings);
        }

        if (m_useCameraOffsets)
        {
            // The position is applied whether or not new settings were pushed.
            Camera.mainCamera.transform.position = this.transform.position + m_cameraOffset;
        }
    }


	void OnDrawGizmos()
	{
		Gizmos.DrawIcon( transform.position, "SpwnPnt.png" );
	}
	
	void OnDrawGizmosSelected()
	{
		// Recomputed here because Start does not run while editing, so m_plane would otherwise be
		// unset.
		m_plane = RFMath.CalculatePlaneFromTransform(transform);
		
		// Draw a simple big net so we can see where we are going.
		Gizmos.color  = new Color( 0.5f, 0.5f, 0.0f, 1.0f );
		float radius = 2.0f;
		
		// N is the horizontal direction within the plane. If the normal points straight up, N is
		// zero and the side arms collapse to the centre.
		Vector3 N = Vector3.Cross( m_plane.normal, Vector3.up );
		
		// 4 directions as arrows.
		Vector3 A1 = Vector3.up * radius + transform.position;
		Vector3 A2 = -Vector3.up * radius + transform.position;
		Vector3 B1 = N * radius + transform.position;
		Vector3 B2 = -N * radius + transform.position;
		
		// Four arms of length 2 from the centre, then a diamond joining their tips.
		Gizmos.DrawLine(transform.position,A1);
		Gizmos.DrawLine(transform.position,A2);
		Gizmos.DrawLine(transform.position,B1);
		Gizmos.DrawLine(transform.position,B2);
		
		Gizmos.DrawLine(A1,B1);
		Gizmos.DrawLine(B1,A2);
		Gizmos.DrawLine(A2,B2);
		Gizmos.DrawLine(B2,A1);
		
		
		
	}
}
