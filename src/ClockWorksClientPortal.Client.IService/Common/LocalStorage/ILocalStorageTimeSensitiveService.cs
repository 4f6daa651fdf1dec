/*
 * Contract for storage whose writes can carry an expiry, given either as an absolute UTC time or
 * as a span from now. Both expiry arguments default to null, plain SetItemAsync takes no expiry,
 * and every setter returns a T.
 */
using System;
using System.Threading.Tasks;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage
{
    public interface ILocalStorageTimeSensitiveService
    {
        Task ClearAsync();
        Task<bool> ContainKeyAsync(string key);
        Task<T> GetItemAsync<T>(string key);
        Task RemoveItemAsync(string key);
        Task<T> SetItemAsync<T>(string key, T data);
        Task<T> SetItemWithAbsoluteExpirationTimeAsync<T>(string key, T data, DateTime? absoluteExpiryUtcDateTime = null);
        Task<T> SetItemWithRelativeExpirationTimeAsync<T>(string key, T data, TimeSpan? expiryTimeFromNow = null);
    }
}
