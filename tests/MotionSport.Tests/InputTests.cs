using GameCore;
using UnityEngine;
using Xunit;

public class InputTests
{
	static GameContext Context { get { return ServiceLocator<GameContext>.Instance; } }

	static float Value(EInputAction action)
	{
		return Context.Input.GetAction(Context.Input.ActivePlayer, action).GetValue();
	}

	public InputTests()
	{
		TestWorld.Reset();
		new GameObject("Ticker").AddComponent<ContextTicker>();
	}

	[Fact]
	public void Touches_GiveActivityAndMeanPositionOverTheScreen()
	{
		Assert.True(Context.Input.IsFeatureObserved(DeviceFeature.Touch));
		Host.SetTouches(new Touch(0, new Vector2(320f, 180f), TouchPhase.Began), new Touch(1, new Vector2(640f, 540f), TouchPhase.Began));
		Host.Frame();
		Assert.Equal(0.375f, Value(EInputAction.Horizontal), 4);
		Assert.Equal(0.5f, Value(EInputAction.Vertical), 4);
		Assert.Equal(2f / 6f, Value(EInputAction.Activity), 4);

		Host.SetTouches(new Touch(0, new Vector2(960f, 180f), TouchPhase.Began));
		Host.Frame();
		Assert.Equal(0.75f, Value(EInputAction.Horizontal), 4);
		Assert.Equal(3f / 6f, Value(EInputAction.Activity), 4);

		Host.SetTouches();
		Host.Frames(10);                           // the touches expire after 0.3 s; the position stays
		Assert.Equal(0f, Value(EInputAction.Activity));
		Assert.Equal(0.75f, Value(EInputAction.Horizontal), 4);
	}

	[Fact]
	public void Watch_ActivatesItsBridgeAndGivesItsAxesUntilDeactivated()
	{
		AndroidJavaHost.WatchConnected = true;
		AndroidJavaHost.SetClassPresent(AndroidJavaHost.SW2Control, false);
		AndroidJavaHost.SetWatchAxes(0.25f, 0.8f, 0f);
		Context.DeviceMgr.Start();
		MotionSkeleton.Stop();

		Assert.Equal(AndroidJavaHost.HandHeld, AndroidJavaHost.ActiveWatchBridge);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.True(Context.Input.IsFeatureObserved(DeviceFeature.SmartWatch));
		Host.Frame();
		Assert.Equal(0.25f, Value(EInputAction.Horizontal));
		Assert.Equal(0.8f, Value(EInputAction.Vertical));

		Context.DeviceMgr.Inputs[DeviceFeature.SmartWatch].SetActive(false);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		Assert.True(Context.Input.IsFeatureObserved(DeviceFeature.Touch));
	}

	[Fact]
	public void Watch_NotConnectedIsLeftOffAndTheCameraIsObserved()
	{
		Context.DeviceMgr.Start();

		Assert.False(Context.DeviceMgr.IsFeatureEnabled(DeviceFeature.SmartWatch));
		Assert.True(Context.DeviceMgr.KeepScreenAwake);
		Assert.True(Context.Input.IsFeatureObserved(DeviceFeature.Camera));
	}

	[Fact]
	public void SubmitNavig_IsTriggeredByTheSubmitKeyOrATouch()
	{
		int submits = 0;
		Context.DeviceMgr.Actions[InputAction.SubmitNavig].Triggered += value => submits++;
		Host.SetKey(KeyCode.Return, true);
		Host.Frames(3);
		Assert.Equal(1, submits);
		Host.SetKey(KeyCode.Return, false);
		Host.SetTouches(new Touch(0, new Vector2(10f, 10f), TouchPhase.Began));
		Host.Frame();
		Assert.Equal(2, submits);
	}
}
