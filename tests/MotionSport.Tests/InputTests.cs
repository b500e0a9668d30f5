/*
 * Checks which input device feeds the player's actions and that a submit key press or a touch
 * fires SubmitNavig. Each test resets the world and adds a ContextTicker, so every Host frame
 * calls GameContext.Update.
 */
using GameCore;
using UnityEngine;
using Xunit;

public class InputTests
{
	static GameContext Context { get { return ServiceLocator<GameContext>.Instance; } }

	static float Value(EInputAction action)
	{
		// Reads the named action of the active player, so every assertion sees the device the
		// context picked.
		return Context.Input.GetAction(Context.Input.ActivePlayer, action).GetValue();
	}

	public InputTests()
	{
		TestWorld.Reset();
		new GameObject("Ticker").AddComponent<ContextTicker>();
	}

	/// <summary>
	/// Each row sets which of watch and camera are present and gives the expected horizontal,
	/// vertical and activity values.
	/// </summary>
	[Theory]
	[InlineData(true, true, 0.25f, 0.8f, 0f)]           // a connected watch, read before the running camera
	[InlineData(false, true, 0.6f, 0f, 0.1f)]           // the camera
	[InlineData(false, false, 0.375f, 0.5f, 2f / 6f)]   // no camera: the touches
	public void Devices_TheWatchIsReadFirstThenTheCameraThenTheTouches(bool watch, bool camera, float h, float v, float a)
	{
		AndroidJavaHost.WatchConnected = watch;
		AndroidJavaHost.SetClassPresent(AndroidJavaHost.SW2Control, false);
		// These watch axes equal the first row's expected values, so that row passes only if the
		// watch is read.
		AndroidJavaHost.SetWatchAxes(0.25f, 0.8f, 0f);
		TestWorld._SetNoCamera(camera ? 0 : 1);
		// The camera row expects bodyX 0.6 as horizontal and activity 0.1, from the first and
		// eighth pose arguments.
		MotionTests._SetPose(0.6f, 0.5f, 0.3f, 0.4f, 0.7f, 0.6f, 0.7f, 0.1f, 30f);
		Host.SetTouches(new Touch(0, new Vector2(320f, 180f), TouchPhase.Began), new Touch(1, new Vector2(640f, 540f), TouchPhase.Began));
		Context.Start();                           // as EntryPoint does
		Host.Frame();

		Assert.Equal(!camera, Host.Log.Contains("Warning: No camera found"));
		// The screen stays awake while a watch or a camera gives input, and uses the system
		// setting for touches alone.
		Assert.Equal(watch || camera ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting, Screen.sleepTimeout);
		Assert.Equal(h, Value(EInputAction.Horizontal), 4);
		Assert.Equal(v, Value(EInputAction.Vertical), 4);
		Assert.Equal(a, Value(EInputAction.Activity), 4);

		Host.SetTouches();
		Host.Frames(10);                           // touches expire after 0.3 s; the position stays
		Assert.Equal(h, Value(EInputAction.Horizontal), 4);
		// With the touches gone, only the camera keeps its activity; without a camera it falls to
		// 0.
		Assert.Equal(camera ? a : 0f, Value(EInputAction.Activity), 4);
	}

	[Fact]
	public void SubmitNavig_IsTriggeredByTheSubmitKeyOrATouch()
	{
		int submits = 0;
		Context.DeviceMgr.Actions[InputAction.SubmitNavig].Triggered += value => submits++;
		Host.SetKey(KeyCode.Return, true);
		// Return is held for three frames yet counts once, so the action fires on the press and
		// not on every frame it is held.
		Host.Frames(3);
		Assert.Equal(1, submits);
		Host.SetKey(KeyCode.Return, false);
		Host.SetTouches(new Touch(0, new Vector2(10f, 10f), TouchPhase.Began));
		Host.Frame();
		Assert.Equal(2, submits);
	}
}
