// Stand-in for Firebase.Unity.Editor: the editor-only setting of the database URL (the in-memory database has none).
namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url)
        {
        }
    }
}
