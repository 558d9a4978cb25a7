using UnityEngine;

/// <summary>
/// The player's ship on the map. It flies between galaxy anchors and planets over time, or is placed
/// at once.
/// </summary>
public class Spaceship : MonoBehaviour
{
	private enum Flight
	{
		None,
		ToGalaxy,
		ToPlanet,
		FromPlanet
	}

	public float m_galaxyFlightTime = 5.0f;
	public float m_planetFlightTime = 1.0f;

	private Flight m_flight;
	private Vector3 m_from;
	private Vector3 m_to;
	private float m_flightTime;
	private float m_flightTimer;

	public void MoveToNewGalaxy(Vector3 anchor)
	{
		Fly(Flight.ToGalaxy, transform.position, anchor, m_galaxyFlightTime);
	}

	/// <summary>
	/// Places the ship at the anchor, unless it is flying home from a planet: then the anchor is only
	/// where it lands.
	/// </summary>
	public void SetupAtNewGalaxy(Vector3 anchor)
	{
		if (m_flight == Flight.FromPlanet)
		{
			m_to = anchor;
		}
		else
		{
			Place(anchor);
		}
	}

	public void MoveToPlanet(Vector3 planet)
	{
		Fly(Flight.ToPlanet, transform.position, planet, m_planetFlightTime);
	}

	public void StartInPlanet(Vector3 planet)
	{
		Place(planet);
	}

	public void ReturnFromPlanet(Vector3 anchor, Vector3 planet)
	{
		Fly(Flight.FromPlanet, planet, anchor, m_planetFlightTime);
	}

	public bool IsTravelingToPlanet()
	{
		return m_flight == Flight.ToPlanet;
	}

	public bool IsRetuningFromPlanet()
	{
		return m_flight == Flight.FromPlanet;
	}

	void Fly(Flight flight, Vector3 from, Vector3 to, float flightTime)
	{
		m_flight = flight;
		m_from = from;
		m_to = to;
		m_flightTime = flightTime;
		m_flightTimer = 0.0f;
		transform.position = from;
	}

	void Place(Vector3 position)
	{
		m_flight = Flight.None;
		transform.position = position;
	}

	void Update()
	{
		if (m_flight != Flight.None)
		{
			m_flightTimer += Time.deltaTime;
			if (m_flightTimer >= m_flightTime)
			{
				Place(m_to);
			}
			else
			{
				transform.position = Vector3.Lerp(m_from, m_to, m_flightTimer / m_flightTime);
			}
		}
	}
}
