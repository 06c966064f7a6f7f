/*
 * Moves an object up and down between two y limits every frame. After it has reached the lower
 * limit ten times, it also spins around z. OnStart resets its position, rotation and bounce count.
 */
using UnityEngine;

public class BarrierController : MonoBehaviour
{
	private void Awake()
	{
		// It starts by moving down.
		this.dirMove = Vector3.down;
		this.countMove = 0;
		this.startPos = base.transform.position;
	}

	public void OnStart()
	{
		this.countMove = 0;
		this.isRotate = false;
		base.transform.position = this.startPos;
		base.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);
	}

	private void Update()
	{
		// speedMove is distance per second.
		this.Move(Time.deltaTime * this.speedMove);
		if (this.isRotate)
		{
			base.transform.Rotate(new Vector3(0f, 0f, Time.smoothDeltaTime * this.speedRotate));
		}
	}

	public void Move(float speed)
	{
		if (base.transform.position.y <= this.minAndMaxY.x)
		{
			this.dirMove = Vector3.up;
			// Counted once for each frame spent at or below the lower limit.
			this.countMove++;
			if (this.countMove >= 10)
			{
				this.isRotate = true;
			}
		}
		else if (base.transform.position.y >= this.minAndMaxY.y)
		{
			this.dirMove = Vector3.down;
		}
		// z is always forced to 0.
		base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + this.dirMove.y * speed, 0f);
	}

	[SerializeField]
	private float speedMove;

	private bool isRotate;

	[SerializeField]
	private float speedRotate;

	public Vector2 minAndMaxY;

	/// <summary>
	/// Stored as a Vector2, so restoring it sets z to 0.
	/// </summary>
	private Vector2 startPos;

	private Vector3 dirMove;

	private int countMove;
}
