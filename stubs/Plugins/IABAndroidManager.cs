// Stand-in for the store billing plug-in's event side: the behaviour in the scene that hands the store's
// answers to the game half a second after the call. Without it in the scene, no answer comes. A success
// is raised only by a test's own call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IABAndroidManager : MonoBehaviour
{
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	private const float kAnswerDelay = 0.5f;

	private static IABAndroidManager s_instance;
	private Queue<KeyValuePair<float, Action>> m_answers = new Queue<KeyValuePair<float, Action>>();

	void Awake()
	{
		s_instance = this;
	}

	void Update()
	{
		while (m_answers.Count > 0 && m_answers.Peek().Key <= Time.realtimeSinceStartup)
		{
			m_answers.Dequeue().Value();
		}
	}

	internal static void Answer(Action answer)
	{
		if (s_instance)
		{
			s_instance.m_answers.Enqueue(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + kAnswerDelay, answer));
		}
	}

	// Test only: the store reports the product paid for.
	public static void RaisePurchaseSucceeded(string productId)
	{
		if (purchaseSucceededEvent != null)
		{
			purchaseSucceededEvent(productId);
		}
	}

	// Test only: the player backs out of the store's payment page.
	public static void RaisePurchaseCancelled(string error)
	{
		if (purchaseCancelledEvent != null)
		{
			purchaseCancelledEvent(error);
		}
	}

	internal static void RaisePurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
		{
			purchaseFailedEvent(error);
		}
	}

	internal static void RaiseTransactionsRestored()
	{
		if (transactionsRestoredEvent != null)
		{
			transactionsRestoredEvent();
		}
	}
}
