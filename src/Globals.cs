/*
 * Enums naming ad kinds, unit types, on-screen ad positions and location awareness modes.
 */
using UnityEngine;
using UnityEngine.UI;

public enum UHAdType {
	Banner, Interstitial, RewardedVideo
}

public enum UHAdUnitType {
	banner, interstitial, rewardedVideo
}

public enum MoPubAdPosition {
	TopLeft, TopCenter, TopRight,
	Centered,
	BottomLeft, BottomCenter, BottomRight
}

public enum MoPubLocationAwareness
{
	TRUNCATED,
	DISABLED,
	NORMAL
}
