/*
 * Keeps one persistent object that sets a 60 fps target with vsync disabled.
 */
using UnityEngine;

public class FPSManager : MonoBehaviour
{

	public static FPSManager _instance;
	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(_instance.gameObject);
		}
		else
		{
			Destroy(this);
		}
	}
	void Start()
	{
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 0;

	}
}
