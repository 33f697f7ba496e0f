/*
 * Models a measured plane as a position and a normal, and caches their NCMath.dot product as the
 * plane height; SetHeight refreshes it whenever Normal, Position or Face is set. The same object
 * also serves as a clearance plane. SetClearancePlane loads it, ShiftClearancePlane slides it
 * between probe pivot and tip, and the two move-point methods project a point onto it to decide
 * whether a move is needed.
 */
namespace NCLiteCore.Features
{
	using System;
	using Utilities;
	using NCLiteCore.MathRoutines;
	using System.Windows.Forms;
	using System.Collections.Generic;
	public class FeaturePlane : FeatureBase
	{

		private double m_PlaneHeight;

		protected bool m_useClearancePlane;

		private double m_Radius;

		/// <summary>
		/// True while m_Position sits on the tip side. m_oldTipLength holds the tip length of the
		/// last pivot-to-tip shift so that a later shift can undo it.
		/// </summary>
		private bool m_isTipPosition;
		private double m_oldTipLength;

		private void SetHeight()
		{
			m_PlaneHeight = NCMath.dot(3, m_Normal, m_Position);
		}

		public FeaturePlane()
		{
			m_PlaneHeight = 0;
		}

		public FeaturePlane(double[] pos, double[] vec)
			: base(pos, vec)
		{
			SetHeight();
		}

		public FeaturePlane(FeaturePlane pl)
			: base(pl.m_Position, pl.m_Normal)
		{
			SetHeight();
		}

		public bool IsClearancePlaneAtTip
		{
			get
			{
				return m_isTipPosition;
			}
		}

		/// <summary>
		/// The vector is normalized before it is copied. When the plane is given at the tip,
		/// m_PlaneHeight keeps its previous value and m_oldTipLength is zero, so a following
		/// pivot-to-tip shift leaves the position unchanged.
		/// </summary>
		public void SetClearancePlane(bool isTipPosition, double[] pos, double[] vector)
		{
			m_isTipPosition = isTipPosition;
			m_oldTipLength = 0.0;

			pos.CopyTo(m_Position, 0);
			NCMath.normalize(3, ref vector);
			vector.CopyTo(m_Normal, 0);
		
			if (!isTipPosition)
			{
				SetHeight();
			}
		}

		/// <summary>
		/// Going to the tip steps tipLength against the normal; if the plane is already at the tip,
		/// it first steps back along the normal by the previous length. Going to the pivot steps
		/// tipLength along the normal, and does nothing unless the plane is at the tip. Example, if
		/// delta adds length times vector: normal (0,0,1), position z 10 and tip 2 give z 8.
		/// </summary>
		public void ShiftClearancePlane(double tipLength, bool fromPivottoTip)
		{
			double[] vec = new double[3];
			m_Normal.CopyTo(vec, 0);
			if (fromPivottoTip)
			{
				if (!m_isTipPosition)
				{
					NCMath.dscale(3, -1, ref vec);
					NCMath.delta(Position, tipLength, vec, ref m_Position);
					m_oldTipLength = tipLength;
					m_isTipPosition = true;
				}
				else if (m_oldTipLength > 0)
				{
					NCMath.delta(m_Position, m_oldTipLength, vec, ref m_Position);
					NCMath.dscale(3, -1, ref vec);
					NCMath.delta(Position, tipLength, vec, ref m_Position);
					m_oldTipLength = tipLength;
					m_isTipPosition = true;
				}
			}
			else if (m_isTipPosition)
			{
				NCMath.delta(Position, tipLength, vec, ref m_Position);
				m_isTipPosition = false;
			}
		}

		public bool GetClearanceMovePoint(double[] origin, ref double[] target)
		{
			bool movePoint = false;

			NCMath.PointProjectPlane(m_Position, m_Normal, origin, ref target);
			
			for (int j = 0; j < 3; j++)
				if (origin[j] != target[j])
					movePoint = true;

			return movePoint;
		}

		/// <summary>
		/// After projecting, each coordinate is clamped by rulePosition. It is capped where the
		/// normal component is positive and raised to it otherwise, including zero components.
		/// Example: normal (0,0,1), plane at z 10, origin (5,5,20) and rule (0,0,8) give target
		/// (5,5,8). The method returns true only if the clamped target still differs from origin.
		/// </summary>
		public bool GetMovePointByPosition(double[] origin, double[] rulePosition, ref double[] target)
		{
			bool movePoint = false;

			NCMath.PointProjectPlane(m_Position, m_Normal, origin, ref target);

			for (int j = 0; j < 3; j++)
			{
				if (origin[j] != target[j])
				{
					movePoint = true;
					break;
				}
			}

			if (movePoint)
			{
				movePoint = false;
				for (int j = 0; j < 3; j++)
				{
					if (m_Normal[j] > 0)
					{
						if (target[j] > rulePosition[j])
							target[j] = rulePosition[j];
					}
					else
					{
						if (target[j] < rulePosition[j])
							target[j] = rulePosition[j];
					}

					if (origin[j] != target[j])
						movePoint = true;
				}
			}

			return movePoint;
		}

		public override double Height
		{
			get
			{
				return m_PlaneHeight;
			}
			set
			{
				double[] org = new double[3];
				org[0] = 0.0;
				org[1] = 0.0;
				org[2] = 0.0;

				m_PlaneHeight = value;
				NCMath.delta(org, m_PlaneHeight, m_Normal, ref m_Position);
			}
		}

        public bool ClearancePlaneUse
        {
            get
            {
                return m_useClearancePlane;
            }
            set
            {
                m_useClearancePlane = value;
            }
        }

		/// <summary>
		/// The first component beyond ±0.8, checked in X, Y, Z order, decides the face; a tilted
		/// normal such as (0.7,0.7,0.14) falls through to ZFace. The setter replaces the normal
		/// with a unit axis and refreshes the height.
		/// </summary>
		public MeasurementFace Face
		{
			get
			{
				if (m_Normal[0] < -0.8)
					return MeasurementFace.XMinus;
				else if (m_Normal[0] > 0.8)
					return MeasurementFace.XPlus;
				else if (m_Normal[1] < -0.8)
					return MeasurementFace.YMinus;
				else if (m_Normal[1] > 0.8)
					return MeasurementFace.YPlus;
				else if (m_Normal[2] < -0.8)
					return MeasurementFace.ZMinus;
				else
					return MeasurementFace.ZPlus;
			}
			set
			{
				m_Normal[0] = m_Normal[1] = m_Normal[2] = 0.0;

				switch (value)
				{
					case MeasurementFace.XMinus:
						m_Normal[0] = -1.0;
						break;
					case MeasurementFace.XPlus:
						m_Normal[0] = 1.0;
						break;
					case MeasurementFace.YMinus:
						m_Normal[1] = -1.0;
						break;
					case MeasurementFace.YPlus:
						m_Normal[1] = 1.0;
						break;
					case MeasurementFace.ZMinus:
						m_Normal[2] = -1.0;
						break;
					default:
						m_Normal[2] = 1.0;
						break;
				}

				SetHeight();
			}
		}

		public int ThirdAxis
		{
			get
			{
				if (m_Normal[0] < -0.8 || m_Normal[0] > 0.8)
					return 0;
				else if (m_Normal[1] < -0.8 || m_Normal[1] > 0.8)
					return 1;
				else
					return 2;
			}
		}

		/// <summary>
		/// The getter returns the live array, so writes made through it skip SetHeight.
		/// </summary>
		public override double[] Normal
		{
			get
			{
				return m_Normal;
			}
			set
			{
				value.CopyTo(m_Normal, 0);
				SetHeight();
			}
		}

		public override double[] Position
		{
			get
			{
				return m_Position;
			}
			set
			{
				value.CopyTo(m_Position, 0);
				SetHeight();
			}
		}

		public override double Diameter
		{
			get
			{
				return m_Radius * 2.0;
			}
			set
			{
				m_Radius = value / 2.0;
			}
		}

		public override GeometricFeatureType GeomType
		{
			get
			{
				return GeometricFeatureType.F_PLANE;
			}
		}
	}
}
