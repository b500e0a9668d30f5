/*
 * Builds the foot mode scene in code: the mode object with intro and play states and UI, a keeper
 * whose trigger hands intercept projectiles, a launcher with ball and junk prefabs aimed at a
 * goal, and the HUD. Each test starts the mode through GameScene.Start and then drives it with
 * simulated touches and direct trigger messages. Together the tests check the countdown cues, the
 * scoring, the keeper movement, the end states, the medal, the saved best score and the cooldown.
 * Projectile prefabs stay in the scene, so Flying excludes them by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore;
using UnityEngine;
using Xunit;

public class FootTests
{
    public FootTests()
    {
        TestWorld.Reset();
        Host.RegisterScene("FootGameMode", BuildFootScene);
    }

    /// <summary>The foot scene: the mode object with its states and UI, the keeper with its hands, the ball launcher, the HUD.</summary>
    static void BuildFootScene()
    {
        GameObject modeObject = new GameObject("FootGameMode");
        FootPlayState play = modeObject.AddComponent<FootPlayState>();
        // The play state lasts 10 seconds, which bounds how many shots the match test sees before
        // the end states.
        play.duration = 10f;
        GameScene.SkiUI(modeObject);
        FootGameMode mode = GameScene.Mode<FootGameMode>(modeObject.AddComponent<FootIntroState>(), play);
        mode.ambientSong = "AMB_Foot";

        GameObject keeper = new GameObject("Keeper");
        new GameObject("KeeperModel").AddComponent<Animator>().transform.parent = keeper.transform;
        GameObject hands = new GameObject("Hands");
        hands.transform.parent = keeper.transform;
        hands.AddComponent<BoxCollider>().isTrigger = true;
        hands.AddComponent<FootProjectileInterceptor>().functionName = "OnHit";
        mode.goalKeeper = keeper.AddComponent<FootGoalKeeperMotor>();
        mode.goalKeeper.stopFX = new GameObject("StopFX").AddComponent<ParticleSystem>();
        mode.goalKeeper.failFX = new GameObject("FailFX").AddComponent<ParticleSystem>();

        GameObject launcher = new GameObject("Launcher");
        mode.ballManager = launcher.AddComponent<FootBallManager>();
        mode.ballManager.ballPrefab = Projectile("Ball");
        mode.ballManager.junkPrefab = Projectile("Junk");
        mode.ballManager.launchPoint = launcher.transform;
        // The launcher sits 20 units down the z axis from the goal, so shots toward the goal move
        // toward negative z, as the match test checks.
        launcher.transform.position = new Vector3(0f, 1f, 20f);
        mode.ballManager.goal = new GameObject("Goal").transform;
        GameScene.Hud();
    }

    static GameObject Projectile(string tag)
    {
        GameObject projectile = new GameObject(tag + "Prefab");
        projectile.tag = tag;
        // Templates are parked far below the field. Flying skips them because their names end in
        // "Prefab", and only launched copies count.
        projectile.transform.position = new Vector3(0f, -100f, 0f);
        projectile.AddComponent<Rigidbody>();
        projectile.AddComponent<BoxCollider>();
        projectile.AddComponent<FootProjectile>();
        return projectile;
    }

    static void Touch(float x)
    {
        // x is a fraction of the screen width at mid height; for example 0.25 on a 1280-wide
        // screen gives a touch at (320, 360).
        Host.SetTouches(new Touch(0, new Vector2(x * Screen.width, Screen.height / 2f), TouchPhase.Stationary));
    }

    static void Reach(GameObject projectile)
    {
        // Sends the trigger message straight to the hands with the projectile's collider, standing
        // in for a physics contact.
        GameObject.Find("Hands").SendMessage("OnTriggerEnter", projectile.GetComponent<Collider>());
    }

    static List<FootProjectile> Flying(string tag)
    {
        return UnityEngine.Object.FindObjectsOfType<FootProjectile>().Where(p => p.tag == tag && !p.name.EndsWith("Prefab")).ToList();
    }

    [Fact]
    public void MatchGoesFromCountdownThroughShotsToMedalAndSavesHighScoreAndCooldown()
    {
        FootGameMode mode = GameScene.Start<FootGameMode>("FootGameMode");
        SkiUIManager ui = mode.UiManager;

        Assert.Equal(new[] { "MotionSport_chiffre3", "MotionSport_chiffre2", "MotionSport_chiffre1", "MotionSport_go" },
            GameScene.CountdownCues(mode, ui.countdownSprite.gameObject, () => ui.countdownSprite.spriteName));

        // The launcher shoots toward the goal; each ball blocked scores, a junk hit costs (never below 0).
        Assert.True(Host.RunUntil(() => Flying("Ball").Count + Flying("Junk").Count >= 2));
        int expected = 0;
        foreach (FootProjectile shot in Flying("Ball").Concat(Flying("Junk")).ToList())
        {
            Assert.True(shot.GetComponent<Rigidbody>().velocity.z < 0f);
            // Each ball blocked adds 15 and each junk hit takes 30, floored at 0. For example Ball
            // then Junk gives 15, then max(0, -15) = 0.
            expected = shot.tag == "Ball" ? expected + 15 : Math.Max(0, expected - 30);
            Reach(shot.gameObject);
        }
        Assert.Equal(expected.ToString(), ui.scoreLabel.text);

        // Waits for mode State 1004, by which no ball is left flying, then for 1005, when the
        // result and medal are shown.
        Assert.True(Host.RunUntil(() => mode.State == 1004));
        Assert.Empty(Flying("Ball"));
        Assert.True(Host.RunUntil(() => mode.State == 1005));
        Assert.Equal(expected.ToString(), ui.resultLabel.text);
        Assert.Equal("MotionSport_hud_trophee_chocolat", ui.medalSprite.spriteName);

        GameModeState profile = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
        // The best score and medal value 4 are saved in the profile, and playing the mode starts
        // its cooldown.
        Assert.Equal(expected.ToString(), profile.byGameMode["FootGameMode"].bestScore.m_scoreStr);
        Assert.Equal(4, profile.byGameMode["FootGameMode"].bestScore.medal);
        Assert.True(profile.GetCooldownLeft("FootGameMode") > TimeSpan.Zero);
    }

    [Fact]
    public void KeeperFollowsTheHorizontalInputWithinTheGoalWidth()
    {
        FootGameMode mode = GameScene.Start<FootGameMode>("FootGameMode");
        Transform keeper = mode.goalKeeper.transform;

        // Full right input settles the keeper near 1.45 and a quarter-width input near -0.73. Both
        // ranges fit a linear map of (2x − 1) times about 1.46.
        Touch(1f);
        Host.Frames(60);
        Assert.InRange(keeper.localPosition.x, 1.4f, 1.5f);

        Touch(0.25f);
        Host.Frames(60);
        Assert.InRange(keeper.localPosition.x, -0.76f, -0.7f);
    }

    [Fact]
    public void KeeperBlocksABallButIsHitByJunkAndIgnoresWhatAlreadyHit()
    {
        FootGameMode mode = GameScene.Start<FootGameMode>("FootGameMode");
        // Waits for State 1002 so the hands react before any shot is launched.
        Assert.True(Host.RunUntil(() => mode.State == 1002));
        Animator keeper = mode.goalKeeper.GetComponentInChildren<Animator>();

        // A copy made straight from the prefab, so the test does not wait for the launcher.
        GameObject ball = (GameObject)UnityEngine.Object.Instantiate(mode.ballManager.ballPrefab);
        Reach(ball);
        Assert.Equal("Block", keeper.currentStateName);
        // A blocked ball is knocked upward at 5 or more, and it is marked as hit.
        Assert.True(ball.GetComponent<Rigidbody>().velocity.y >= 5f);
        Assert.True(ball.GetComponent<FootProjectile>().IsHitRegistered());
        Assert.Equal("15", mode.UiManager.scoreLabel.text);

        // A ball already marked as hit is ignored, so the score stays 15.
        Reach(ball);
        Assert.Equal("15", mode.UiManager.scoreLabel.text);

        // Junk plays the keeper's Hit state and costs 30; from 15 that floors at 0.
        Reach((GameObject)UnityEngine.Object.Instantiate(mode.ballManager.junkPrefab));
        Assert.Equal("Hit", keeper.currentStateName);
        Assert.Equal("0", mode.UiManager.scoreLabel.text);
    }
}
