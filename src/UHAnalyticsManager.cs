/*
 * Holds per-platform analytics keys set in the Inspector, a layout helper for immediate-mode GUI
 * buttons, and editor-only checks.
 */
using UnityEngine;
using System;
using Analytics;

public class UHAnalyticsManager : MonoBehaviour
{
    //Flurry insights
    [Header("Flurry Settings")]
    [SerializeField]
    string _iosApiKey = string.Empty;

    [SerializeField]
    string _androidApiKey = string.Empty;

    void Awake()
    {
        MonoSingleton<Flurry>.Instance.StartSession(_androidApiKey);
    }

	public void logEvent() 
	{
		MonoSingleton<Flurry>.Instance.LogEvent("Log Event");
	}
	
	/// <summary>
	/// Draws a horizontally centred button 70% of screen width and 10% of screen height, stacked by
	/// index. On a 1000x2000 screen, index 2 gives a 700x200 button at x 150, y 440. Must run
	/// inside OnGUI.
	/// </summary>
	bool Button(string label, int index) {
		float width = Screen.width * 0.7f;
		float height = Screen.height * 0.1f;
		Rect area = new Rect(Screen.width * 0.5f - width * 0.5f, height * index * 1.1f, width, height);
		return GUI.Button(area, label);
	}
	
	/// <summary>
	/// With Conditional, calls to this method and their argument expressions are removed from
	/// builds without UNITY_EDITOR. A false condition logs an error linked to context.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	void Assert(bool condition, string message, UnityEngine.Object context) {
		if (condition) {
			return;
		}
		
		Debug.LogError(message, context);
	}
	
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	void AssertNotNull(object target, string message, UnityEngine.Object context) {
		if (target != null) {
			return;
		}
	}
}
