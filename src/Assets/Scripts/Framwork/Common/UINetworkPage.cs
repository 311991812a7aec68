/*
 * While enabled, this Unity component logs an error and calls Network.TryToReconnect about every
 * three seconds, with the timer starting in Start.
 */
using UnityEngine;

public class UINetworkPage : MonoBehaviour {
	private float mLastTime;

	public void FinalInit()
	{

	}

	void OnEnable()
	{
	}

	void FinallyUpdate()
	{
		if (Time.time - mLastTime > 3.0f)
		{
			UnityEngine.Debug.LogError("abc");
			Network.TryToReconnect();
		}
	}

	public void ExysFinalInit()
	{
	}

	void FinalStart()
	{
		mLastTime = Time.time;
	}

	void OnFinalEnable()
	{
	}

	void OnDisable()
	{
	}

	void InitExya()
	{
	}

	void Update()
	{
		// mLastTime is reset before reconnecting so that attempts come three seconds apart instead
		// of on every frame once the gap is passed.
		if (Time.time - mLastTime > 3.0f)
		{
			mLastTime = Time.time;
			UnityEngine.Debug.LogError("abc");
			Network.TryToReconnect();
		}
	}

	void Start()
	{
		mLastTime = Time.time;
	}

	void OnDestroy()
	{
	}

	void OnDestroyExya()
	{
	}
}
