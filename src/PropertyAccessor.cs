/*
 * Exposes single components of a transform's world position, local position and local Euler
 * angles, and of a rigidbody's velocity, as separate float properties, so callers can read or set
 * one axis at a time. Each setter reads the full vector, replaces one component and writes the
 * vector back, which leaves the other two axes unchanged. The transform and rigidbody are looked
 * up once and cached. One scratch vector per group is reused from call to call.
 */
using UnityEngine;

public class PropertyAccessor : MonoBehaviour
{
	private Transform _Transform;

	/// <summary>
	/// Scratch copy shared by the three world-position properties; its contents matter only within
	/// a single get or set.
	/// </summary>
	private Vector3 MyPosition;

	private Vector3 MyLocalPosition;

	private Vector3 MyLocalRotation;

	public Transform MyTransform
	{
		get
		{
			if (_Transform == null)
			{
				_Transform = transform;
			}
			return _Transform;
		}
	}

	public float XPosition
	{
		get
		{
			MyPosition = MyTransform.position;
			return MyPosition.x;
		}
		set
		{
			// Vector3 is a struct, so the position must be copied, edited and assigned back;
			// changing a component of the returned copy alone would not move the object.
			MyPosition = MyTransform.position;
			MyPosition.x = value;
			MyTransform.position = MyPosition;
		}
	}

	public float YPosition
	{
		get
		{
			MyPosition = MyTransform.position;
			return MyPosition.y;
		}
		set
		{
			MyPosition = MyTransform.position;
			MyPosition.y = value;
			MyTransform.position = MyPosition;
		}
	}

	public float ZPosition
	{
		get
		{
			MyPosition = MyTransform.position;
			return MyPosition.z;
		}
		set
		{
			MyPosition = MyTransform.position;
			MyPosition.z = value;
			MyTransform.position = MyPosition;
		}
	}

	public float XLocalPosition
	{
		get
		{
			MyLocalPosition = MyTransform.localPosition;
			return MyLocalPosition.x;
		}
		set
		{
			MyLocalPosition = MyTransform.localPosition;
			MyLocalPosition.x = value;
			MyTransform.localPosition = MyLocalPosition;
		}
	}

	public float YLocalPosition
	{
		get
		{
			MyLocalPosition = MyTransform.localPosition;
			return MyLocalPosition.y;
		}
		set
		{
			MyLocalPosition = MyTransform.localPosition;
			MyLocalPosition.y = value;
			MyTransform.localPosition = MyLocalPosition;
		}
	}

	public float ZLocalPosition
	{
		get
		{
			MyLocalPosition = MyTransform.localPosition;
			return MyLocalPosition.z;
		}
		set
		{
			MyLocalPosition = MyTransform.localPosition;
			MyLocalPosition.z = value;
			MyTransform.localPosition = MyLocalPosition;
		}
	}

	public float XLocalRotation
	{
		get
		{
			MyLocalRotation = MyTransform.localEulerAngles;
			return MyLocalRotation.x;
		}
		set
		{
			MyLocalRotation = MyTransform.localEulerAngles;
			// Wraps the angle into the range 0 to 360 before storing it; for example -30 becomes
			// 330 and 370 becomes 10.
			value = Mathf.Repeat(value, 360f);
			MyLocalRotation.x = value;
			MyTransform.localEulerAngles = MyLocalRotation;
		}
	}

	public float YLocalRotation
	{
		get
		{
			MyLocalRotation = MyTransform.localEulerAngles;
			return MyLocalRotation.y;
		}
		set
		{
			MyLocalRotation = MyTransform.localEulerAngles;
			value = Mathf.Repeat(value, 360f);
			MyLocalRotation.y = value;
			MyTransform.localEulerAngles = MyLocalRotation;
		}
	}

	public float ZLocalRotation
	{
		get
		{
			MyLocalRotation = MyTransform.localEulerAngles;
			return MyLocalRotation.z;
		}
		set
		{
			MyLocalRotation = MyTransform.localEulerAngles;
			value = Mathf.Repeat(value, 360f);
			MyLocalRotation.z = value;
			MyTransform.localEulerAngles = MyLocalRotation;
		}
	}

	/// <summary>
	/// Filled lazily by MyRigidbody; it stays null on objects without a rigidbody, which the
	/// velocity properties check for.
	/// </summary>
	private Rigidbody _rigidbody;

	public Rigidbody MyRigidbody
	{
		get
		{
			if (_rigidbody == null)
				_rigidbody = rigidbody;
			return _rigidbody;
		}
	}

	private Vector3 _velocity;

	/// <summary>
	/// With no rigidbody, the velocity getters return 0 and the setters do nothing, so callers get
	/// no error on objects without physics.
	/// </summary>
	public float XVelocity
	{
		get
		{
			if (MyRigidbody != null)
			{
				_velocity = MyRigidbody.velocity;
				return _velocity.x;
			}
			else
			{
				return 0;
			}
		}
		set
		{
			if (MyRigidbody != null)
			{
				_velocity = MyRigidbody.velocity;
				_velocity.x = value;
				MyRigidbody.velocity = _velocity;
			}
		}
	}


	public float YVelocity
	{
		get
		{
			if (MyRigidbody != null)
			{
				_velocity = MyRigidbody.velocity;
				return _velocity.y;
			}
			else
			{
				return 0;
			}
		}
		set
		{
			if (MyRigidbody != null)
			{
				_velocity = MyRigidbody.velocity;
				_velocity.y = value;
				MyRigidbody.velocity = _velocity;
			}
		}
	}


	public float ZVelocity
	{
		get
		{
			if (MyRigidbody != null)
			{
				_velocity = MyRigidbody.velocity;
				return _velocity.z;
			}
			else
			{
				return 0;
			}
		}
		set
		{
			if (MyRigidbody != null)
			{
				_velocity = MyRigidbody.velocity;
				_velocity.z = value;
				MyRigidbody.velocity = _velocity;
			}
		}
	}
}
