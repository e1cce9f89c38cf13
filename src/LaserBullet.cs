/*
 * A laser that hits at once. StartMovement linecasts the full range and stretches its body to the
 * first enemy found, then fades in and hits that enemy. Recycle first fades it out over 0.2
 * seconds.
 */
using UnityEngine;

public class LaserBullet : Bullet
{
	public exSprite laserBody;

	public override void Recycle()
	{
		Exec.DoParam(0f, 0.2f, delegate(float t)
		{
			laserBody.color = laserBody.color.SetAlpha(1f - t);
		}, delegate
		{
			base.Recycle();
		});
	}

	protected override void StartMovement()
	{
		direction = getStartPoint().direction;
		
		Vector2 startPosition = getStartPoint().position;
		Vector2 endPosition = startPosition + Util.Convert(direction * BulletMaxMoveDistance);

		// raycastLayer is set by Bullet.Init before StartMovement runs, but only when useRayCast
		// is on.
		RaycastHit2D hit = Physics2D.Linecast(startPosition, endPosition, raycastLayer);
		if (hit.collider == null)
		{
			Death();
			return;
		}

		Enemy enemy = hit.rigidbody.GetComponent<Enemy>();
		if (enemy == null || enemy.IsDead)
		{
			Death();
			return;
		}
		
		endPosition = hit.point;
		laserBody.width = Vector2.Distance(endPosition, startPosition);
		
		Exec.DoParam(0f, 0.07f, delegate(float t)
		{
			laserBody.color = laserBody.color.SetAlpha(t);
		}, delegate
		{
			enemy.BulletHit(this, endPosition);
		});


		Debug.DrawLine(startPosition, endPosition, Color.red, 1f);
	}

	protected override void FixedUpdate()
	{
	}
}
