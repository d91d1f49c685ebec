// Stand-in for the web API's database: an in-memory store of JSON items, seeded at start from the
// seed*.json files beside the server.
using Newtonsoft.Json.Linq;

namespace WebApi.Stub
{
    /// <summary>
    /// Items kept by kind (each top-level key of a seed file is a kind, for example "parts"). A
    /// caller names the field that holds an item's id (for example "PartId"); Add gives a new item
    /// one more than the highest id of its kind. Every item handed out is a copy.
    /// </summary>
    public class Store
    {
        private readonly object _lock = new object();
        private readonly Dictionary<string, List<JObject>> _items = new Dictionary<string, List<JObject>>();

        /// <summary>
        /// The store of this server process.
        /// </summary>
        public static Store Shared { get; } = Load(AppContext.BaseDirectory);

        /// <summary>
        /// Reads every seed*.json file of the folder; a kind in several files gets all their items.
        /// </summary>
        public static Store Load(string folder)
        {
            var store = new Store();
            foreach (var file in Directory.GetFiles(folder, "seed*.json").OrderBy(file => file))
            {
                foreach (var kind in JObject.Parse(File.ReadAllText(file)).Properties())
                {
                    store.Items(kind.Name).AddRange(kind.Value.Children<JObject>());
                }
            }
            return store;
        }

        /// <summary>
        /// The items of a kind that match, in the order they were added.
        /// </summary>
        public List<JObject> List(string kind, Func<JObject, bool> match = null)
        {
            lock (_lock)
            {
                return Items(kind).Where(item => match == null || match(item)).Select(Copy).ToList();
            }
        }

        /// <summary>
        /// The item whose id field holds id, or null.
        /// </summary>
        public JObject Get(string kind, string idName, long id)
        {
            lock (_lock)
            {
                var item = Find(kind, idName, id);
                return item == null ? null : Copy(item);
            }
        }

        /// <summary>
        /// Stores the item under a new id, written into its id field, and returns it.
        /// </summary>
        public JObject Add(string kind, string idName, JObject item)
        {
            lock (_lock)
            {
                var items = Items(kind);
                item = Copy(item);
                item[idName] = items.Select(stored => (long?)stored[idName] ?? 0).DefaultIfEmpty(0).Max() + 1;
                items.Add(item);
                return Copy(item);
            }
        }

        /// <summary>
        /// Writes the fields of changes over the stored item (null fields are skipped, lists are
        /// replaced) and returns the result, or null when there is no such item.
        /// </summary>
        public JObject Update(string kind, string idName, long id, JObject changes)
        {
            lock (_lock)
            {
                var item = Find(kind, idName, id);
                if (item == null)
                {
                    return null;
                }
                item.Merge(changes, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                item[idName] = id;
                return Copy(item);
            }
        }

        /// <summary>
        /// Removes the item; false when there is no such item.
        /// </summary>
        public bool Remove(string kind, string idName, long id)
        {
            lock (_lock)
            {
                return Items(kind).Remove(Find(kind, idName, id));
            }
        }

        private List<JObject> Items(string kind)
        {
            if (!_items.TryGetValue(kind, out var items))
            {
                _items[kind] = items = new List<JObject>();
            }
            return items;
        }

        private JObject Find(string kind, string idName, long id)
        {
            return Items(kind).FirstOrDefault(item => (long?)item[idName] == id);
        }

        private static JObject Copy(JObject item)
        {
            return (JObject)item.DeepClone();
        }
    }
}
