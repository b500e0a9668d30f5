/*
 * Moves the keeper sideways from its rest position by the smoothed horizontal input. On a
 * projectile hit, it pushes balls back hard and junk softly, tells the game mode, and triggers
 * animations and effects. Enabling the component turns input tracking on and disabling it turns it
 * off. ResetKeeper re-enables it, while PlayPlacementPose disables it, centres the keeper and
 * plays a medal pose.
 */
using GameCore;
using UnityEngine;

public class FootGoalKeeperMotor : MonoBehaviour
{
	private enum KeeperMode
	{
		Inactive,
		Active
	}

	public ParticleSystem failFX;

	public ParticleSystem stopFX;

	private Vector3 restPosition = Vector3.zero;

	private Animator animator;

	private FootGameMode fGameMode;

	/// <summary>
	/// Starts at 0.5, which GetSmoothBodyX maps to zero offset.
	/// </summary>
	private float lastMouseX = 0.5f;

	public float speed = 3f;

	private float smoothTime = 0.3f;

	private float width = 3f;

	private float dampener = 3f;

	private void Start()
	{
		fGameMode = ServiceLocator<GameContext>.Instance.Modes.GetCurrentMode<FootGameMode>();
		if (!fGameMode)
		{
			Debug.LogError("No GameMode found");
			base.enabled = false;
		}
		animator = GetComponentInChildren<Animator>();
		restPosition = base.transform.localPosition;
		if (!animator)
		{
			Debug.LogError("No Animator component found in children");
		}
	}

	private void Update()
	{
		float offset = GetSmoothBodyX();
		SetHorizontalOffset(offset);
	}

	internal void SetHorizontalOffset(float a_x)
	{
		// The offset is scaled by width, so a value of 0.5 moves the keeper 1.5 units with the
		// default width of 3.
		base.transform.localPosition = restPosition + new Vector3(a_x, 0f, 0f) * width;
	}

	internal void ResetKeeper()
	{
		base.enabled = true;
		if (animator != null)
		{
			animator.SetTrigger("Reset");
		}
	}

	internal void PlayPlacementPose(int medal)
	{
		base.enabled = false;
		SetHorizontalOffset(0f);
		switch (medal)
		{
		case 1:
			animator.SetTrigger("First");
			break;
		case 2:
			animator.SetTrigger("Second");
			break;
		case 3:
			animator.SetTrigger("Third");
			break;
		default:
			animator.SetTrigger("Fourth");
			break;
		}
	}

	protected void OnHit(GameObject _other)
	{
		// Projectiles already counted are ignored, and only objects tagged Ball or Junk are acted
		// on. The object must carry a FootProjectile.
		if (!_other.GetComponent<FootProjectile>().IsHitRegistered())
		{
			if (_other.tag.Equals("Ball"))
			{
				PushBackBall(_other);
				stopFX.Play();
			}
			else if (_other.tag.Equals("Junk"))
			{
				PushBackJunk(_other);
				failFX.Play();
			}
		}
	}

	private void PushBackBall(GameObject _other)
	{
		float offsetX = _other.transform.position.x - base.transform.position.x;
		// The sideways kick scales with how far off-centre the ball struck, so a ball 1 unit to
		// the right gets 2 to 15 units per second sideways. Integer Range gives upward and forward
		// speeds of 5 to 14.
		_other.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(2f * offsetX, 15f * offsetX), Random.Range(5, 15), Random.Range(5, 15));
		fGameMode.NotifyBallBlocked(_other);
		animator.SetTrigger("Block");
	}

	private void PushBackJunk(GameObject _other)
	{
		float offsetX = _other.transform.position.x - base.transform.position.x;
		// Junk barely moves. Integer Range(0, 1) always gives 0 forward speed, and Range(-1, 2)
		// gives -1, 0 or 1 upward.
		_other.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(1f * offsetX, 2f * offsetX), Random.Range(-1, 2), Random.Range(0, 1));
		fGameMode.NotifyJunkHit(_other);
		animator.SetTrigger("Hit");
	}

	private float GetSmoothBodyX()
	{
		// The animator gets the raw input speed. The smoothed value then closes on the input by a
		// fraction per frame, and that fraction triples when the jump exceeds it. At 60 fps, the
		// base fraction is 3·3/60 = 0.15 and the fast one is 0.45.
		float bodyX = ServiceLocator<GameContext>.Instance.Input.GetAction(ServiceLocator<GameContext>.Instance.Input.ActivePlayer, EInputAction.Horizontal).GetValue();
		float delta = bodyX - lastMouseX;
		animator.SetFloat("Offset", Time.deltaTime > 0f ? delta / Time.deltaTime : 0f);
		if (Mathf.Abs(delta) > dampener * Time.deltaTime * speed * 3f)
		{
			bodyX = Mathf.Lerp(lastMouseX, bodyX, dampener * Time.deltaTime * speed * 3f);
		}
		else
		{
			bodyX = Mathf.Lerp(lastMouseX, bodyX, dampener * Time.deltaTime * speed);
		}
		lastMouseX = bodyX;
		// Shifts the result so an input of 0.5 maps to zero offset.
		bodyX -= 0.5f;
		return bodyX;
	}
}
