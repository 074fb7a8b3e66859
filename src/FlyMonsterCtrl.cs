/*
 * Steers a flying monster toward its pursuit target on the horizontal plane, at a fixed height.
 * Update turns and moves it each frame, turns collision contact into life loss, and starts the
 * death animation when life reaches zero. FixedUpdate picks a speed tier from the distance,
 * applies any collision push and pins the height. FixedUpdate reads curPos as Update last set it.
 */
using UnityEngine;

public class FlyMonsterCtrl : MonsterCtrl
{
	public FlyMonsterCtrl(GameObject _go,ZombieData _data)
		:base(_go,_data)
	{
		// FixedUpdate forces the body's y to this value after every step.
		this.Height = 4f;
	}

	public override void Update()
	{
		if(!isPursuit)
			return;

		if(isDeath)
			return;

		if(pursuitTarget != null)
		{
			targetPos = pursuitTarget.position;
		}
			
		curPos = transform.position;

		Vector3 relativePos = (targetPos - curPos).normalized;
		float angle = Vector3.Angle (transform.forward,relativePos);
		// Turn fraction for this frame. At 90° off with turnSpeed 180, a full turn takes 0.5 s, so
		// with deltaTime 0.02 the Slerp covers 0.04 of the way. When the monster already faces the
		// target, time is near zero and ratio stays 1.
		float time = angle / turnSpeed;
		float ratio = 1f;
		if(time > Mathf.Epsilon)
		{
			ratio = Time.deltaTime / time;
		}

		Vector3 targetPos1 = targetPos - curPos;
		// The vertical part is dropped so the monster only yaws and never pitches toward the
		// target.
		targetPos1.y = 0f;
		Quaternion target = Quaternion.LookRotation (targetPos1, Vector3.up);
		transform.rotation = Quaternion.Slerp (transform.rotation, target, ratio);
		transform.Translate(Vector3.forward * curMoveSpeed * Time.deltaTime);

		if(isCollison)
		{
			cTime += Time.deltaTime;
			// Two seconds of continued contact cost one life, then the timer and flag reset.
			if(cTime >= 2f)
			{
				life--;
				isCollison = false;
				cTime = 0f;
			}
		}

		if(life <= 0)
		{
			DeathAni ();
		}
	}

	public override void FixedUpdate()
	{
		if(!isPursuit)
			return;

		if(isDeath)
			return;

		Vector3 dirNormal = targetPos - curPos;
		Vector3 forward = transform.forward;
		float dot = Vector3.Dot(forward.normalized,dirNormal.normalized);
		Vector3 cross = Vector3.Cross (forward, dirNormal);
		if(!isCollisonDeviation)
		{
			// Beyond ZombieAccDistance the high tier applies, beyond 7 units the normal tier, and
			// otherwise the low tier. The tiers are skipped while a collision push is pending.
			if(Vector3.Distance(curPos,targetPos) > Singletion<GameManager>.Instance.ZombieAccDistance)
			{
				SetMoveSpeed (moveSpeedHight,false);
				SetTurnSpeed (turnSpeedHight,false);
			}
			else if(Vector3.Distance(curPos,targetPos) > 7f)
			{
				SetMoveSpeed (moveSpeedNormal,false);
				SetTurnSpeed (turnSpeedNormal,false);
			}
			else
			{
				SetMoveSpeed (moveSpeedLow,false);
				SetTurnSpeed (turnSpeedLow,false);
			}
		}

		if(isCollisonDeviation)
		{
			transform.position -= CollisonDeviation * 15f * Time.deltaTime;
			// Zeroed so each deviation pushes only once.
			CollisonDeviation = Vector3.zero;
		}

		var p = transform.position;
		p.y = Height;
		transform.position = p;
	}
}
