using UnityEngine;
using System;
using FluffyUnderware.Curvy.Utils;
using Random = UnityEngine.Random;


namespace FluffyUnderware.Curvy
{
	#region ### Serialized Classes ###
	[Serializable]
	public class CurvyVectorRelative
	{
		[SerializeField]
		internal float m_Position = 0;
		[SerializeField]
		internal int m_Direction = 1;
	
		public CurvyVectorRelative() {}
		public CurvyVectorRelative(CurvyVectorRelative org)
		{
			m_Position = org.m_Position;
			m_Direction = org.m_Direction;
		}
		public CurvyVectorRelative(float position, int direction)
		{
			// Direction is set before Position; any non-positive direction becomes -1.
			Direction = direction;
			Position = position;
		}
		
		/// <summary>
		/// Relative position within a Spline
		/// </summary>
		public float Position
		{
			get { return m_Position; }
			set
			{
				// Validate only runs when the value changes, so out-of-range values written to the
				// field directly stay unclamped.
				if (m_Position!=value)
				{
					m_Position = value;
					Validate();
				}
			}
		}
		public int Direction
		{
			get { return m_Direction; }
			set
			{
				if (value!=m_Direction)
				{
					if (value>0)
						m_Direction = 1;
					else
						m_Direction = -1;
				}
			}
		}
		
		public virtual void Validate()
		{
			// Relative positions are fractions of the spline, kept in [0,1].
			m_Position = Mathf.Clamp01(m_Position);
		}
	}
	[Serializable]
	public class CurvyVector : CurvyVectorRelative
	{
		public float MaxDistance;
		
	
		public CurvyVector()
			: base()
		{ MaxDistance = -1;}
		/// <summary>
		/// Copies fields directly, so no validation is run on the copy.
		/// </summary>
		public CurvyVector(CurvyVector org)
		{
			MaxDistance = org.MaxDistance;
			m_Position = org.m_Position;
			m_Direction = org.m_Direction;
		}
		public CurvyVector(float position,int direction)
			:this(position,direction,-1)
		{}
		public CurvyVector(float position, int direction,float maxDistance)
		{
			MaxDistance = maxDistance;
			Direction = direction;
			Position = position;
		}
		
		/// <summary>
		/// Switches to <see cref="CurvySpline.AbsolutePositionMode">absolute mode</see>
		/// </summary>
		public void Absolute(float maxDistance)
		{
			MaxDistance = maxDistance;
			Validate();
		}
		/// <summary>
		/// Switches to <see cref="CurvySpline.RelativePositionMode">relative mode</see>
		/// </summary>
		public void Relative()
		{
			MaxDistance = -1;
			Validate();
		}
		public void Validate(float maxDistance)
		{
			MaxDistance = maxDistance;
			Validate();
		}
		
		public override void Validate()
		{
			// In absolute mode the position is clamped to [0,MaxDistance], e.g. 12 with
			// MaxDistance 10 becomes 10.
			if (MaxDistance==-1)
				base.Validate();
			else
				m_Position = Mathf.Clamp(m_Position, 0, MaxDistance);
		}
	}
	[Serializable]
	public class CurvyRange
	{
		public enum RangeMode { Relative, Absolute, NonLinear }
		public RangeMode Mode;
		public float From;
		public float To;
		public float MaxDistance;
		
	
		public CurvyRange()
		{
			Mode = RangeMode.Relative;
			From = 0;
			To = 1;
		}
		public CurvyRange(RangeMode mode, float from, float to)
		{
			Mode = mode;
			From = from;
			To = to;
		}
		/// <summary>
		/// The length of the range regarding its Mode
		/// </summary>
		public float Length
		{
			// Validate keeps To at or above From, so a validated range never has negative length.
			get { return To - From; }
		}
		public static CurvyRange Relative(float from,float to)
		{
			CurvyRange cr = new CurvyRange(RangeMode.Relative,from,to);
			cr.Validate();
			return cr;
		}
		public static CurvyRange Absolute(float from,float to)
		{
			CurvyRange cr = new CurvyRange(RangeMode.Absolute,from,to);
			// No maximum is known yet, so To is not capped until Validate(maxDistance) gives one.
			cr.MaxDistance = float.MaxValue;
			cr.Validate();
			return cr;
		}
		public static CurvyRange NonLinear(float from,float to)
		{
			CurvyRange cr = new CurvyRange(RangeMode.NonLinear,from,to);
			cr.Validate();
			return cr;
		}
	
		public void Validate(float maxDistance) {
			MaxDistance = maxDistance;
			Validate();
		}
		public void Validate()
		{
			// From is never negative; non-absolute modes also cap both ends at 1.
			if (From<0)
				From = 0;
			if (Mode==RangeMode.Absolute)
			{
				// In absolute mode To is capped by MaxDistance, which stays 0 unless set (the
				// Absolute factory leaves it unbounded).
				if (To>MaxDistance)
					To = MaxDistance;
			}
			else
			{
				if (From>1)
					From = 1;
				if (To>1)
					To = 1;
			}
			// A reversed range collapses to zero length at From, e.g. From 0.6, To 0.4 gives To
			// 0.6.
			if (To<From)
				To = From;
		}
		
		public override bool Equals(object obj)
		{
			// If parameter is null return false.
			if (obj == null)
				return false;
	
			// If parameter cannot be cast to CurvyRange return false.
			CurvyRange p = obj as CurvyRange;
			if ((object)p == null)
				return false;
	
			// Return true if the fields match:
			return Equals(p);
		}
		
		public bool Equals(CurvyRange with)
		{
			// MaxDistance is not compared, and approximate float checks mean near-equal ranges can
			// hash differently.
			return (Mode == with.Mode) && Mathf.Approximately(From,with.From) && Mathf.Approximately(To,with.To);
		}
		
		public override int GetHashCode()
		{
			return new { Mode, From, To }.GetHashCode();
		}

	}
	[Serializable]
	public class CurvyDistribution
	{
		public enum DistributionMode { NonLinear, Distance, Adaptive }
		public DistributionMode Mode;
		public float Step;
		public float MinDistance;
		public float Angle;
	
		public CurvyDistribution()
		{
			Mode = DistributionMode.Distance;
			Step = 1f;
			MinDistance = 0.2f;
			Angle = 5f;
		}
		public CurvyDistribution(DistributionMode mode, float step, float angle,float minDistance)
		{
			Mode = mode;
			Step = step;
			MinDistance = minDistance;
			Angle = angle;
		}
	
		/// <summary>
		/// Gets a CurvyDistribution instance using the NonLinear mode
		/// </summary>
		public static CurvyDistribution NonLinear(float step)
		{
			// The last argument is minDistance, so these factories set MinDistance 5 and Angle 0.
			CurvyDistribution cr = new CurvyDistribution(DistributionMode.NonLinear,step,0,5f);
			return cr;
		}
		/// <summary>
		/// Gets a CurvyDistribution instance using the Distance mode
		/// </summary>
		public static CurvyDistribution Distance(float step)
		{
			CurvyDistribution cr = new CurvyDistribution(DistributionMode.Distance,step,0,5f);
			return cr;
		}
		/// <summary>
		/// Gets a CurvyDistribution instance using the Adaptive mode
		/// </summary>
		public static CurvyDistribution Adaptive(float angle,float minDistance)
		{
			// Adaptive mode does not use a step, so -1 is stored; Validate raises it to 0.0001.
			CurvyDistribution cr = new CurvyDistribution(DistributionMode.Adaptive,-1,angle,minDistance);
			return cr;
		}
	
		public void Validate()
		{
			// Zero angle and tiny distances or steps are raised to small minimums, e.g. a Step of
			// 0 becomes 0.0001.
			if (Mathf.Approximately(0,Angle))
				Angle = 0.001f;
			if (MinDistance<0.001f)
				MinDistance = 0.001f;
			if (Step<0.0001f)
				Step = 0.0001f;
		}
		
		public bool Equals(CurvyDistribution with)
		{
			return (Mode == with.Mode) && Mathf.Approximately(Step, with.Step) && Mathf.Approximately(MinDistance,with.MinDistance) && Mathf.Approximately(Angle,with.Angle);
		}
		
		public override int GetHashCode()
		{
			return new { Mode, Step, MinDistance,Angle }.GetHashCode();
		}
	}
	#endregion
	
	[ExecuteInEditMode]
	public class CurvyComponent : MonoBehaviour
	{
		[Label(Tooltip = "Determines when to update")]
		public CurvyUpdateMethod UpdateIn;
		private Transform mTransform;
		
		
		public delegate void CurvyComponentEvent(CurvyComponent sender);


		public Transform Transform
		{
			get
			{
				// The Transform is cached on first access; a destroyed cache is fetched again.
				if (!mTransform)
					mTransform = transform;
				return mTransform;
			}
		}

		public float DeltaTime
		{
			get
			{
				return CurvyUtility.DeltaTime;
			}
		}

		/// <summary>
		/// Called from OnEditorUpdate to update anything in the editor (e.g. Calculation of the spline)
		/// </summary>
		/// <remarks>
		/// Currently, Update/LateUpdate don't work in editor mode.<br/>
		/// So, we use EditorApplication.update to simulate an Update-event.
		/// </remarks>
		public virtual void EditorUpdate()
		{
			CurvyUtility.SetEditorTiming();
		}
		/// <summary>
		/// Called from Update
		/// </summary>
		public virtual bool Initialize()
		{
			// The base has nothing to set up and reports false.
			return false;
		}
	}
}
