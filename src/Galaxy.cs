using UnityEngine;

/// <summary>
/// A galaxy on the map: its stars, its anchors for the camera and the ship, its neighbours to the north
/// and south, and what it takes to travel there.
/// </summary>
public class Galaxy : MonoBehaviour
{
	public Galaxy m_galaxyToNorth;
	public Galaxy m_galaxyToSouth;
	public Star[] m_stars;
	public Transform m_cameraAnchor;
	public Transform m_shipAnchor;

	public int m_numJunkToUnlock;
	public bool m_requiresFlamingJunkToUnlock;
	/// <summary>
	/// The pack that must be bought to play here; eInvalidChunk for none.
	/// </summary>
	public PurchaseManager.GameChunk m_requiredPack = PurchaseManager.GameChunk.eInvalidChunk;

	/// <summary>
	/// Degrees a second about the vertical axis.
	/// </summary>
	public float m_rotationSpeed = 5.0f;

	public bool IsPlayable()
	{
		return m_requiredPack == PurchaseManager.GameChunk.eInvalidChunk ||
			Game.Instance().GetPurchasesManager().GetGameChunkPurchased((int)m_requiredPack);
	}

	public void UpdateRotation()
	{
		transform.Rotate(0.0f, m_rotationSpeed * Time.deltaTime, 0.0f);
	}
}
