/*
 * Declares a string-keyed object cache with a typed Get, removal of one key and two ways of
 * clearing entries.
 */
namespace BLL.Services.Constracts
{
    public interface ICacheCustom
    {
        void Set(string key, object value);
        T Get<T>(string key);
        void Remove(string key);
        void ClearAll();
        void ClearContains(string key);
    }
}
