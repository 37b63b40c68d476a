using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Platformer
{
    /// <summary>
    /// Stub sensor: it never reads hardware, so every state reports zero acceleration and the
    /// IsActive flag, which nothing here sets to true.
    /// </summary>
    public static class Accelerometer
    {
        /// <summary>
        /// Has the Accelerometer been initialized?
        /// </summary>
        static bool isInitialized = false;

        /// <summary>
        /// Initializes the Accelerometer and readies it for use
        /// </summary>
        public static void Initialize()
        {
            // A second call throws rather than being ignored, so callers must guard their own
            // startup path.
            if (isInitialized)
                throw new InvalidOperationException("Initialize can only be called once");
            
            isInitialized = true;
            
        }
        static bool isActive = false;
        
        /// <summary>
        /// Gets the state of the accelerometer. Accelerometer must be initialized already.
        /// </summary>
        /// <returns></returns>
        public static AccelerometerState GetState()
        {
            
            // GetState before Initialize throws; the stub still enforces the same call order a
            // real sensor would need.
            if (!isInitialized){
                throw new InvalidOperationException("You must Initialize before you can call GetState");
            }

            // A new Vector3 is all zeros, so callers always see no tilt.
            return new AccelerometerState(new Vector3(), isActive);
        }
        
        
        
        
    }
    
    /// <summary>
    /// Returned from Accelerometer.GetState()
    /// </summary>
    public struct AccelerometerState
    {
        Vector3 acceleration;
        bool isActive;
        /// <summary>
        /// Returns the accerlation (in three dimensions) of the accelerometer
        /// </summary>
        public Vector3 Acceleration { get { return acceleration; } private set { acceleration = value; } }
        /// <summary>
        /// Determines if the accelerometer is receiving updates or not. If false, this call will seem like it's samples that frozen
        /// in time.
        /// </summary>
        public bool IsActive { get { return isActive; } private set { isActive = value; } }
        
        /// <summary>
        /// The struct's auto setters need this() so every field is assigned before the properties
        /// are set.
        /// </summary>
        public AccelerometerState(Vector3 acceleration, bool isActive)
            : this()
        {
            Acceleration = acceleration;
            IsActive = isActive;
        }
        
        public override string ToString()
        {
            return string.Format("Acceleration: {0}, IsActive: {1}", Acceleration, IsActive);
        }
        
        
        
    }
    
    
}
