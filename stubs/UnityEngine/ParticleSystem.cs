// A stand-in of the Unity engine's ParticleSystem, keeping state only: it remembers its start colour, takes the other settings without keeping them, and emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Main module.
        private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);

        /// <summary>Nothing to start: the stand-in emits nothing.</summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule();
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule();
        public TriggerModule trigger => new TriggerModule();

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxGradient startColor { get { return ps.m_StartColor; } set { ps.m_StartColor = value; } }
            public MinMaxCurve startSizeX { set { } }
            public MinMaxCurve startSizeY { set { } }
            public MinMaxCurve startSizeZ { set { } }
            public MinMaxCurve startLifetime { set { } }
            public float simulationSpeed { set { } }
        }

        public struct EmissionModule
        {
            public MinMaxCurve rateOverTime { set { } }
            public MinMaxCurve rateOverDistance { set { } }
        }

        public struct VelocityOverLifetimeModule
        {
            public MinMaxCurve speedModifier { set { } }
        }

        public struct TriggerModule
        {
            public void SetCollider(int index, Component collider)
            {
            }
        }

        /// <summary>A value that may vary over time; the stand-in keeps none of it.</summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        /// <summary>A colour that may vary; the stand-in keeps only its single colour.</summary>
        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
