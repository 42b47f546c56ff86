// Stand-in for UnityEngine.ParticleSystem: keeps playing state and start colour; nothing is emitted or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Particles alive while a system plays: a nominal count, the emitter settings are missing.
        public const int NominalParticleCount = 20;

        bool mPlaying;
        MinMaxGradient mStartColor = new MinMaxGradient(Color.white);

        public bool isPlaying => mPlaying;
        public int particleCount => mPlaying && gameObject.activeInHierarchy ? NominalParticleCount : 0;
        public MainModule main => new MainModule(this);

        // As in Unity, Play and Stop act on the child systems too.
        public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.mPlaying = true; }
        public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.mPlaying = false; }

        public struct MainModule
        {
            readonly ParticleSystem mSystem;
            internal MainModule(ParticleSystem system) { mSystem = system; }
            public MinMaxGradient startColor { get => mSystem.mStartColor; set => mSystem.mStartColor = value; }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
        }
    }
}
