// Stand-in for Firebase.Database Query, DatabaseReference, DataSnapshot, ValueChangedEventArgs and DatabaseError,
// over the in-memory tree of FirebaseDatabase. Reads see every write asked for before them.
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class Query
    {
        internal readonly FirebaseDatabase database;
        internal readonly string path;
        private readonly int limitToFirst;

        internal Query(FirebaseDatabase database, string path, int limitToFirst = 0)
        {
            this.database = database;
            this.path = path;
            this.limitToFirst = limitToFirst;
        }

        public Query LimitToFirst(int limit)
        {
            return new Query(database, path, limit);
        }

        public FirebaseTask<DataSnapshot> GetValueAsync()
        {
            return new FirebaseTask<DataSnapshot>(() =>
            {
                JToken value = FirebaseDatabase.Sorted(database.Get(path));
                if (limitToFirst > 0 && value is JObject obj)
                {
                    value = new JObject(obj.Properties().Take(limitToFirst));
                }
                return new DataSnapshot(value);
            });
        }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(FirebaseDatabase database, string path) : base(database, path)
        {
        }

        public DatabaseReference Child(string pathString)
        {
            if (pathString == null)
            {
                throw new ArgumentNullException("pathString");
            }
            return new DatabaseReference(database, FirebaseDatabase.Normalize(path + "/" + pathString));
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            JToken value = FirebaseDatabase.Parse(jsonValue);
            return new FirebaseTask<bool>(() =>
            {
                database.Set(path, value);
                return true;
            });
        }

        public Task RemoveValueAsync()
        {
            return new FirebaseTask<bool>(() =>
            {
                database.Set(path, null);
                return true;
            });
        }
    }

    public sealed class DataSnapshot
    {
        private readonly JToken value;

        internal DataSnapshot(JToken value)
        {
            this.value = value;
        }

        // The JSON of this location, null when nothing is stored there.
        public string GetRawJsonValue()
        {
            return value == null ? null : value.ToString(Formatting.None);
        }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Nothing in this stub ever sets this property, so it stays null; Firebase sets it when an
        /// error cancels a listener.
        /// </summary>
        public DatabaseError DatabaseError { get; private set; }
    }

    public sealed class DatabaseError
    {
        public string Message { get; private set; }
    }
}
