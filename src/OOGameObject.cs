using UnityEngine;

/// <summary>
/// Base for moving objects. Positions are local and speeds are in units per second.
/// </summary>
public class OOGameObject : MonoBehaviour
{
	public float mHSpeed;

	public float mVSpeed;

	public float mGravity;

	public float mFriction;

	public bool mIsMotion;

	/// <summary>
	/// Start it this instance.
	/// </summary>
	void Start ()
	{
	
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
	
	}

	/// <summary>
	/// Ballistic step while mIsMotion is set. Position uses the speed from before this frame's
	/// gravity. For example, mVSpeed 100, gravity 1800 and dt 0.1 move up 10, then the speed
	/// becomes -80.
	/// </summary>
	public void MotionUpdate()
	{
		if (mIsMotion) {
			transform.localPosition += new Vector3 (mHSpeed * Time.deltaTime, mVSpeed * Time.deltaTime, 0);
			mVSpeed -= mGravity * Time.deltaTime;
		}
	}

	public void MoveX(float moveSpeed)
	{
		transform.localPosition += new Vector3 (moveSpeed * Time.deltaTime, 0, 0);
	}

	public void MoveY(float moveSpeed)
	{
		transform.localPosition += new Vector3 (0, moveSpeed * Time.deltaTime, 0);
	}
	
	public void MoveXY(float moveX, float moveY)
	{
		transform.localPosition += new Vector3 (moveX * Time.deltaTime, moveY * Time.deltaTime, 0);
	}

	public void SetX(float x)
	{
		transform.localPosition = new Vector3 (x, transform.localPosition.y, transform.localPosition.z);
	}

	public void SetY(float y)
	{
		transform.localPosition = new Vector3 (transform.localPosition.x, y, transform.localPosition.z);
	}
	
	public void SetZ(float z)
	{
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
	}
	
	public void MoveToward(float x, float y, float speed){}

	public void MoveToward(GameObject obj, float speed){
		MoveTowardAngle(GetAngleXY(obj.transform.localPosition), speed);
	}
	
	/// <summary>
	/// X轴移动
	/// </summary>
	public void MoveTowardX(GameObject obj, float speed)
	{
		// A zero or negative distance moves left.
		if (GetDistanceX(obj) > 0) {
			MoveX(speed);
		}  
		else {
			MoveX(-speed);
		}
	}

	/// <summary>
	/// X轴移动
	/// </summary>
	public void MoveTowardX(Vector3 pos, float speed)
	{
		if (pos.x > transform.localPosition.x)
		{
			MoveX (speed);
		}
		else 
		{
			MoveX (-speed);
		}
	}

	/// <summary>
	/// 按角度移动
	/// </summary>
	public void MoveTowardAngle(float angle, float speed)
	{
		// The angle is in degrees, with 0 along +X, counter-clockwise. For example, 90 moves
		// straight up at the given speed.
		float cosValue = Mathf.Cos(angle * Mathf.PI / 180 );
		float sinValue = Mathf.Sin(angle * Mathf.PI / 180 );
		MoveXY (cosValue * speed, sinValue * speed);
	}

	/// <summary>
	/// 根据坐标点找到角度
	/// </summary>
	/// <returns>The angle XY.</returns>
	/// <param name="pos">The position.</param>
	public float GetAngleXY(Vector3 pos)
	{
		// Only X and Y count; Z differences are ignored.
		return GetAngle(new Vector2(pos.x - transform.localPosition.x, pos.y - transform.localPosition.y));
	}
	
	/// <summary>
	/// 获得角度
	/// </summary>
	/// <returns>The angle.</returns>
	private float GetAngle(Vector2 vec2)
	{
		// Vector2.Angle gives only 0 to 180, so vectors below the X axis are mirrored into 180 to
		// 360. For example, (0,-1) gives 270.
		float f = Vector2.Angle(new Vector2(1, 0), vec2);
		if (vec2.y < 0) {
			f = 360 - f;
		}
		
		return f;
	}
	
	/// <summary>
	/// 获取2点之间X轴的距离
	/// </summary>
	/// <returns>The distance X (X轴距离).</returns>
	public float GetDistanceX(GameObject obj)
	{
		return (obj.transform.localPosition.x - transform.localPosition.x);
	}

	/// <summary>
	/// 获取2点之间X轴的距离
	/// </summary>
	/// <returns>The distance X (X轴距离).</returns>
	public float GetDistanceX(Vector3 pos)
	{
		return (pos.x - transform.localPosition.x);
	}
	

	/// <summary>
	/// 获取2点之间X轴的绝对距离
	/// </summary>
	/// <returns>The distance X (X轴绝对距离).</returns>
	public float GetDistanceABSX(GameObject obj)
	{ 
		// A missing object reports int.MaxValue so it never counts as near.
		if(!obj) return 2147483647;
		return Mathf.Abs(obj.transform.localPosition.x - transform.localPosition.x);
	}

	/// <summary>
	/// 获取2点之间Y轴的绝对距离
	/// </summary>
	/// <returns>The distance Y (Y轴绝对距离).</returns>
	public float GetDistanceABSY(GameObject obj)
	{
		return Mathf.Abs(obj.transform.localPosition.y - transform.localPosition.y);
	}

	/// <summary>
	/// 获取2点之间X轴的绝对距离
	/// </summary>
	/// <returns>The distance X (X轴绝对距离).</returns>
	public float GetDistanceABSX(Vector3 pos)
	{
		return Mathf.Abs(pos.x - transform.localPosition.x);
	}
	
	/// <summary>
	/// Sets the X scale.
	/// </summary>
	/// <param name="scale">Scale.</param>
	public void SetScaleX(float scale)
	{
		transform.localScale = new Vector3(scale, transform.localScale.y, transform.localScale.z);
	}

	public void SetScaleY(float scale)
	{
		transform.localScale = new Vector3(transform.localScale.x, scale, transform.localScale.z);
	}
}
