// Stand-in for Firebase.FirebaseApp and DependencyStatus: everything the SDK needs is present.
namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public sealed class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        public static DependencyStatus CheckDependencies()
        {
            // This stub always gives Available; on Android, Firebase checks the device's Google
            // Play services.
            return DependencyStatus.Available;
        }

        public static FirebaseTask<DependencyStatus> FixDependenciesAsync()
        {
            return new FirebaseTask<DependencyStatus>(CheckDependencies);
        }
    }
}
