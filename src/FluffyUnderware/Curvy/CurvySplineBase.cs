/*! \cond PRIVATE */
using System;
using UnityEngine;

namespace FluffyUnderware.Curvy {
    /// <summary>
    /// A position on a spline &lt;0..1&gt; with a direction
    /// </summary>
    [Serializable]
    public class CurvyVectorRelative
    {
        /// <summary>
        /// Validate keeps this in 0..1, but code in the same assembly can write it directly and
        /// skip the clamping.
        /// </summary>
        [SerializeField]
        internal float m_Position;
        [SerializeField]
        internal int m_Direction = 1;
        
        public CurvyVectorRelative() { }
        /// <summary>
        /// Copies both fields as they are, without validating them.
        /// </summary>
        public CurvyVectorRelative(CurvyVectorRelative org) { m_Position = org.m_Position; m_Direction = org.m_Direction; }
        /// <summary>
        /// New instance
        /// </summary>
        /// <param name="position">Position</param>
        /// <param name="direction">Direction. 1,0 or -1</param>
        public CurvyVectorRelative(float position, int direction)
        {
            // Direction is set before Position because Position's setter calls the virtual
            // Validate.
            Direction = direction;
            Position = position;
        }

        /// <summary>
        /// &lt;0..1&gt; position on a curve
        /// </summary>
        public float Position
        {
            get { return m_Position; }
            set
            {
                // Clamping runs only when the value changes.
                if (m_Position != value)
                {
                    m_Position = value;
                    Validate();
                }
            }
        }

        public int Direction { 
            get { return m_Direction; } 
            set { 
                // Any positive value becomes 1, and zero or a negative value becomes -1: 5 gives 1
                // and 0 gives -1.
                if (value != m_Direction) {
                    if (value > 0)
                        m_Direction = 1; 
                    else
                        m_Direction = -1;
                } 
            } 
        }
        public virtual void Validate() { m_Position= Mathf.Clamp01(m_Position); }
    }
    /// <summary>
    /// A position on a spline (absolute or relative) with a direction
    /// </summary>
    [Serializable]
    public class CurvyVector:CurvyVectorRelative
    {
        /// <summary>
        /// A value of -1 marks a relative position clamped to 0..1; any other value is the upper
        /// bound for an absolute position.
        /// </summary>
        public float MaxDistance;
        public CurvyVector() { MaxDistance = -1; }
        public CurvyVector(CurvyVector org) { MaxDistance = org.MaxDistance; 
            m_Position = org.m_Position; m_Direction = org.m_Direction; }
        /// <summary>
        /// Chains to the three-argument constructor with MaxDistance -1, which makes the position
        /// relative.
        /// </summary>
        public CurvyVector(float position, int direction):this(position,direction,-1) {}
        /// <summary>
        /// New instance
        /// </summary>
        /// <param name="position">Absolute position</param>
        /// <param name="direction">Direction. 1,0 or -1</param>
        public CurvyVector(float position, int direction, float maxDistance)
        {
            // MaxDistance must be set before Position, because Position's setter validates against
            // it: with maxDistance 10, a position of 12 is stored as 10.
            MaxDistance = maxDistance;
            Direction = direction;
            Position = position;
        }
        /// <summary>
        /// Changing mode only re-clamps and never rescales: 0.5 stays 0.5 under a MaxDistance of
        /// 10, while Relative turns an absolute 7 into 1.
        /// </summary>
        public void Absolute(float maxDistance) {
            MaxDistance = maxDistance;
            Validate();
        }
        public void Relative() {
            MaxDistance = -1;
            Validate();
        }
        /// <summary>
        /// Works like Absolute, except that passing -1 switches to relative clamping.
        /// </summary>
        public void Validate(float maxDistance) {
            MaxDistance = maxDistance;
            Validate();
        }
        public override void Validate() {
            // The mode check is an exact float comparison with -1.
            if (MaxDistance == -1) base.Validate();
            else m_Position= Mathf.Clamp(m_Position, 0, MaxDistance);
        }
    }
}
/*! \endcond */
