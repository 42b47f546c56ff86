// Stand-in for UnityEngine.Behaviour: a component that can be switched on and off (OnEnable/OnDisable).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get => mEnabled;
            set => Engine.SetEnabled(this, value);
        }

        public bool isActiveAndEnabled => mEnabled && mGameObject != null && mGameObject.activeInHierarchy;
    }
}
