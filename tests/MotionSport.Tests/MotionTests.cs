using System.Collections.Generic;
using System.Runtime.InteropServices;
using GameCore;
using UnityEngine;
using Xunit;

/// <summary>Ticks the GameContext each frame, as EntryPoint does, then a tracker, as a game mode does.</summary>
class ContextTicker : MonoBehaviour
{
	internal MotionTracker Tracker;

	void Update()
	{
		ServiceLocator<GameContext>.Instance.Update();
		// Null in the calibration test, where the mode runs its own tracker; the out-of-bounds
		// test sets one.
		if (Tracker != null)
			Tracker.Update(true);
	}
}

public class MotionTests
{
	/// <summary>The native stand-in's host setter: one captured camera frame.</summary>
	[DllImport("SkeletonMotion")]
	internal static extern void _SetPose(float bodyX, float headX, float headY, float lHandX, float lHandY,
		float rHandX, float rHandY, float activity, float captureFps);

	/// <summary>Head at y 0.3; y grows downward.</summary>
	static void Pose(float lHandY, float rHandY, float bodyX = 0.5f, float activity = 0.1f)
	{
		// Head at (0.5, 0.3), hands at x 0.4 and 0.6, captured at 30 fps. A hand y of 0.1 is above
		// the head; 0.7 or 0.9 is below it.
		_SetPose(bodyX, 0.5f, 0.3f, 0.4f, lHandY, 0.6f, rHandY, activity, 30f);
	}

	static GameContext Context { get { return ServiceLocator<GameContext>.Instance; } }

	/// <summary>
	/// xUnit builds a new instance for every test, so each test starts from a reset world and
	/// skeleton.
	/// </summary>
	public MotionTests()
	{
		TestWorld.Reset();
		MotionSkeleton.Start();
		MotionSkeleton.Reset();
	}

	/// <summary>A mode scene object: the mode with its entry state, registered once started.</summary>
	static GameMode StartMode(AGameState entry)
	{
		GameMode mode = entry.gameObject.AddComponent<DefaultGameMode>();
		mode.EntryState = entry;
		// One frame lets the mode start and register.
		Host.Frame();
		return mode;
	}

	[Fact]
	public void Calibration_HandsUpAboveTheHeadThenDownLeadsToOutState()
	{
		Pose(0.7f, 0.7f);
		Context.Start();                          // as EntryPoint does, and ticks the context
		new GameObject("Ticker").AddComponent<ContextTicker>();
		GameObject modeObject = new GameObject("CalibrationMode");
		CalibrationState calibration = modeObject.AddComponent<CalibrationState>();
		TestState next = modeObject.AddComponent<TestState>();
		next.Id = 1001;
		calibration.OutState = next;
		GameMode mode = modeObject.AddComponent<DefaultGameMode>();
		mode.EntryState = calibration;
		GameObject ui = new GameObject("UI");
		ui.tag = "UIManager";
		GameObject panel = new GameObject("Calibration");
		panel.transform.parent = ui.transform;
		panel.AddComponent<HUDPanel>();
		ui.AddComponent<HUDManager>().CalibrationPanel = panel;
		Host.Frame();

		Assert.True(panel.activeSelf);
		// About 1.5 s, since 85 frames make 2.8 s.
		Host.Frames(45);                          // the wait, then hands down: nothing
		Assert.Same(calibration, mode.GetCurrentGameState());

		// Every y but the last is under the head's 0.3 and smaller each frame, so the hands keep
		// rising; 0.5 brings them down.
		foreach (float y in new[] { 0.2f, 0.15f, 0.1f, 0.05f, 0.02f, 0.5f })
		{
			Pose(y, y);                           // above the head, still rising, then down
			Host.Frame();
		}
		Assert.Same(next, mode.GetCurrentGameState());
		Assert.InRange(mode.Tracker.getPercentActivity(), 0.9f, 1f);   // the player moved all along
	}

	[Fact]
	public void Actions_GiveTheirValueFromTheReportedSkeleton()
	{
		MotionTracker tracker = new MotionTracker();
		Pose(0.1f, 0.1f);
		Assert.Equal(1f, tracker.IsActionDone((int)EMotionAction.HANDS_ARE_STRICT_UP, 0));
		Assert.Equal(0f, tracker.IsActionDone((int)EMotionAction.ANYHAND_IS_STRICT_DOWN, 0));
		for (int i = 0; i < 6; i++)
			Pose(0.9f, 0.9f);
		Assert.Equal(0f, tracker.IsActionDone((int)EMotionAction.HANDS_ARE_STRICT_UP, 0));
		Assert.Equal(1f, tracker.IsActionDone((int)EMotionAction.HANDS_ARE_STRICT_DOWN, 0));
		Assert.Equal(0f, tracker.IsActionDone((int)EMotionAction.HANDS_ARE_LEFT_RIGHT, 0));   // hands near the body
		_SetPose(0.5f, 0.5f, 0.3f, 0.1f, 0.5f, 0.9f, 0.5f, 0.1f, 30f);   // arms spread wide
		Assert.Equal(1f, tracker.IsActionDone((int)EMotionAction.HANDL_IS_LEFT, 0));
		Assert.Equal(1f, tracker.IsActionDone((int)EMotionAction.HANDS_ARE_LEFT_RIGHT, 0));
		// An unknown action id gives 0 rather than an error.
		Assert.Equal(0f, tracker.IsActionDone(999, 0));
		for (int i = 0; i < 6; i++)
			Pose(0.1f, 0.1f);                     // hands up, the body still: not both
		Assert.Equal(0f, tracker.IsActionDone((int)EMotionAction.ANYBODY_MOVES_ANYHAND_IS_STRICT_UP_OR_UP, 3));
		Pose(0.1f, 0.1f, 0.4f);                   // and the body moving
		Assert.Equal(1f, tracker.IsActionDone((int)EMotionAction.ANYBODY_MOVES_ANYHAND_IS_STRICT_UP_OR_UP, 3));
	}

	[Fact]
	public void TrackAction_CounterAndSecondaryActionsCombine()
	{
		MotionTracker tracker = new MotionTracker();
		// The first argument is the action's target time, as the timing test shows; only the value
		// is read here.
		TrackAction action = new TrackAction(1f, (int)EMotionAction.HANDL_IS_STRICT_UP);
		action.TrackSecondaryEventId = (int)EMotionAction.HANDR_IS_STRICT_UP;
		action.TrackCounterEventId = (int)EMotionAction.BODY_IS_LEFT;

		Pose(0.1f, 0.9f);
		// The primary alone gives 0.5, the secondary alone 0.25, both 1. The counter action (body
		// at x 0.2) overrides them to -1.
		Assert.Equal(0.5f, tracker.IsActionDone(action));
		Pose(0.1f, 0.1f);
		Assert.Equal(1f, tracker.IsActionDone(action));
		Pose(0.9f, 0.1f);
		Assert.Equal(0.25f, tracker.IsActionDone(action));
		Pose(0.1f, 0.1f, 0.2f);
		Assert.Equal(-1f, tracker.IsActionDone(action));
	}

	[Fact]
	public void OutOfBounds_LeftFiresAfterItsDelayIdleAfterSevenSecondsAndTooCloseAtOnce()
	{
		List<MotionTracker.EOutOfBoundType> events = new List<MotionTracker.EOutOfBoundType>();
		MotionTracker.OnOutOfBoundsHandler += events.Add;
		ContextTicker ticker = new GameObject("Ticker").AddComponent<ContextTicker>();
		ticker.Tracker = new MotionTracker();
		ticker.Tracker.Resume();

		Pose(0.7f, 0.7f, 0.2f);                   // body on the left of the image
		// At 30 frames a second there is no Left at 2.8 s, and there is one by 3.2 s.
		Host.Frames(85);                          // 2.8 s
		Assert.Empty(events);
		Host.Frames(10);
		Assert.Equal(MotionTracker.EOutOfBoundType.Left, events[events.Count - 1]);

		Pose(0.7f, 0.7f, 0.5f, 0f);               // back in the middle, not moving
		Host.Frame();
		Assert.Equal(MotionTracker.EOutOfBoundType.None, events[events.Count - 1]);
		float still = Time.time;
		// 300 frames is a 10 s limit.
		Assert.True(Host.RunUntil(() => events[events.Count - 1] == MotionTracker.EOutOfBoundType.Idle, 300));
		Assert.InRange(Time.time - still, 6.8f, 7.1f);

		TestWorld._SetBodyWidth(0.6f);            // the player close to the camera: a wide body
		Pose(0.7f, 0.7f);
		Host.Frame();
		// TooClose comes on the first frame, with no delay.
		Assert.Equal(MotionTracker.EOutOfBoundType.TooClose, events[events.Count - 1]);
	}

	[Fact]
	public void TrackAction_ScoresByItsTimingWindows()
	{
		// The windows sit around the target time: Mellatro within ±0.1 s, Hot within ±0.3 s, Nice
		// within ±0.5 s. For a 10 s target, Nice opens at 9.5.
		TrackAction.NiceBeforeSec = -0.5f; TrackAction.HotBeforeSec = -0.3f; TrackAction.MellatroBeforeSec = -0.1f;
		TrackAction.MellatroAfterSec = 0.1f; TrackAction.HotAfterSec = 0.3f; TrackAction.NiceAfterSec = 0.5f;
		List<EScore> scores = new List<EScore>();
		TrackAction.OnActionScore += (score, id, time) => scores.Add(score);
		StartMode(new GameObject("Mode").AddComponent<TestState>());
		TrackAction both = new TrackAction(10f, (int)EMotionAction.HANDL_IS_STRICT_UP);
		both.TrackSecondaryEventId = (int)EMotionAction.HANDR_IS_STRICT_UP;

		Pose(0.1f, 0.1f);                         // 1
		Assert.Equal(9.5f, both.ActivationTime);
		Assert.False(both.ActiveUpdate(9.4f));    // before its windows: not scored
		// 9.8 lies in the early Hot window, 9.7 to 9.9.
		Assert.True(both.ActiveUpdate(9.8f));     // early in the Hot window: Hot at once
		Assert.True(both.ActiveUpdate(10.05f));   // Mellatro in its window
		Pose(0.1f, 0.9f);                         // 0.5: Hot in the Mellatro window, and after it
		Assert.True(both.ActiveUpdate(10f));
		Assert.True(both.ActiveUpdate(10.2f));
		Pose(0.9f, 0.1f);                         // 0.25: Nice early and after the Hot window
		// 9.6 lies in the early Nice window, 9.5 to 9.7; 10.4 lies in the late one, 10.3 to 10.5.
		Assert.True(both.ActiveUpdate(9.6f));
		Assert.True(both.ActiveUpdate(10.4f));
		Pose(0.9f, 0.9f);                         // nothing by the end: Miss
		// 10.45 is still inside the Nice window, so the Miss comes only at its end, 10.5.
		Assert.False(both.ActiveUpdate(10.45f));
		Assert.True(both.ActiveUpdate(10.5f));
		Assert.Equal(new[] { EScore.Hot, EScore.Mellatro, EScore.Hot, EScore.Hot, EScore.Nice, EScore.Nice, EScore.Miss }, scores);
	}
}
