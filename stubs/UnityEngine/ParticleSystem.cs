// A stand-in of the Unity engine's ParticleSystem, keeping state only: it remembers whether it plays and its module settings, and emits nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_IsPlaying;

        // Main module.
        private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        private MinMaxCurve m_StartSizeX = new MinMaxCurve(1f);
        private MinMaxCurve m_StartSizeY = new MinMaxCurve(1f);
        private MinMaxCurve m_StartSizeZ = new MinMaxCurve(1f);
        private MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
        private float m_SimulationSpeed = 1f;

        // Emission module.
        private MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);
        private MinMaxCurve m_RateOverDistance = new MinMaxCurve(0f);

        // Velocity over lifetime module.
        private MinMaxCurve m_SpeedModifier = new MinMaxCurve(1f);

        // Trigger module: the colliders the particles react to, by index.
        private List<Component> m_TriggerColliders = new List<Component>();

        public bool isPlaying => m_IsPlaying;

        /// <summary>Starts this system and, as the engine does by default, the systems below it.</summary>
        public void Play()
        {
            foreach (ParticleSystem ps in Affected()) ps.m_IsPlaying = true;
        }

        public void Stop()
        {
            foreach (ParticleSystem ps in Affected()) ps.m_IsPlaying = false;
        }

        IEnumerable<ParticleSystem> Affected()
        {
            if (gameObject == null) return new[] { this };
            var all = new List<ParticleSystem> { this };
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true))
                if (!ReferenceEquals(ps, this)) all.Add(ps);
            return all;
        }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);
        public TriggerModule trigger => new TriggerModule(this);

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxGradient startColor { get { return ps.m_StartColor; } set { ps.m_StartColor = value; } }
            public MinMaxCurve startSizeX { get { return ps.m_StartSizeX; } set { ps.m_StartSizeX = value; } }
            public MinMaxCurve startSizeY { get { return ps.m_StartSizeY; } set { ps.m_StartSizeY = value; } }
            public MinMaxCurve startSizeZ { get { return ps.m_StartSizeZ; } set { ps.m_StartSizeZ = value; } }
            public MinMaxCurve startLifetime { get { return ps.m_StartLifetime; } set { ps.m_StartLifetime = value; } }
            public float simulationSpeed { get { return ps.m_SimulationSpeed; } set { ps.m_SimulationSpeed = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxCurve rateOverTime { get { return ps.m_RateOverTime; } set { ps.m_RateOverTime = value; } }
            public MinMaxCurve rateOverDistance { get { return ps.m_RateOverDistance; } set { ps.m_RateOverDistance = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal VelocityOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxCurve speedModifier { get { return ps.m_SpeedModifier; } set { ps.m_SpeedModifier = value; } }
        }

        public struct TriggerModule
        {
            readonly ParticleSystem ps;
            internal TriggerModule(ParticleSystem ps) { this.ps = ps; }

            public void SetCollider(int index, Component collider)
            {
                List<Component> list = ps.m_TriggerColliders;
                while (list.Count <= index) list.Add(null);
                list[index] = collider;
            }
        }

        /// <summary>A value that may vary over time; the stand-in keeps only its constant.</summary>
        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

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
