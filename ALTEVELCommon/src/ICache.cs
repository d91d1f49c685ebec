/*
 * Keyed cache contract with optional expiration in minutes, sliding when requested.
 */
namespace ALTEVEL.Common
{
    public interface ICache
    {
        void Add<T>(string key, T item);
        void Add<T>(string key, T item, int expirationInMinutes, bool sliding = false);
        T Get<T>(string key);
        void Remove(string key);
    }
}
