// In-memory table of the backend stand-in: rows of one response type, keyed by their Id.
using System.Reflection;

namespace BackendApi
{
    public class Table<T> where T : class, new()
    {
        private static readonly PropertyInfo IdProperty = typeof(T).GetProperty("Id")!;
        private readonly Dictionary<string, T> _rows = new();
        private readonly string _name;

        public Table(string name, params T[] rows)
        {
            _name = name;
            foreach (var row in rows)
            {
                _rows[(string)IdProperty.GetValue(row)!] = row;
            }
        }

        public List<T> Where(Func<T, bool> predicate) => _rows.Values.Where(predicate).ToList();

        public T? Find(string? id) => id != null && _rows.TryGetValue(id, out var row) ? row : null;

        public IResult Get(string id) => Find(id) is { } row ? BackendApiStub.Ok(row) : BackendApiStub.Missing(_name);

        /// <summary>
        /// Copies the request's fields into a new row with a new id; the reply's data is that id.
        /// </summary>
        public IResult Create(object request, Action<T>? init = null)
        {
            var row = Copy(request, new T());
            var id = Guid.NewGuid().ToString("N");
            IdProperty.SetValue(row, id);
            init?.Invoke(row);
            _rows[id] = row;
            return BackendApiStub.Ok(id);
        }

        public IResult Update(string? id, object request) => Change(id, row => Copy(request, row));

        public IResult Change(string? id, Action<T> change)
        {
            if (Find(id) is not { } row)
            {
                return BackendApiStub.Missing(_name);
            }
            change(row);
            return BackendApiStub.Ok(id);
        }

        public IResult Remove(string id) => _rows.Remove(id) ? BackendApiStub.Ok(id) : BackendApiStub.Missing(_name);

        /// <summary>
        /// Copies every property of the request that the row has under the same name and type.
        /// </summary>
        private static T Copy(object request, T row)
        {
            foreach (var source in request.GetType().GetProperties())
            {
                var target = typeof(T).GetProperty(source.Name);
                if (target != null && target.CanWrite && target.PropertyType == source.PropertyType)
                {
                    target.SetValue(row, source.GetValue(request));
                }
            }
            return row;
        }
    }
}
