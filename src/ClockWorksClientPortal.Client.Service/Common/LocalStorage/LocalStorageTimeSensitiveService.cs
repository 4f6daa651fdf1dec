/*
 * Wraps Blazored local storage so that each value is stored inside a LocalStorageItem envelope
 * holding the value and an optional UTC expiry. The set methods write that envelope: one with no
 * expiry, one with an absolute expiry, and one with an expiry counted from now. GetItemAsync reads
 * the envelope back and returns default once the expiry has passed. Clear, contains-key and remove
 * pass straight through to the underlying service.
 */
using Blazored.LocalStorage;
using System;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Common.LocalStorage
{
    public class LocalStorageTimeSensitiveService : ILocalStorageTimeSensitiveService
    {
        private readonly ILocalStorageService _localStorageService;

        public LocalStorageTimeSensitiveService()
        {
        }

        public LocalStorageTimeSensitiveService(ILocalStorageService localStorageService)
        {
            _localStorageService = localStorageService;
        }

        public async Task ClearAsync()
        {
            await _localStorageService.ClearAsync();
        }

        public async Task<bool> ContainKeyAsync(string key)
        {
            return await _localStorageService.ContainKeyAsync(key);
        }

        public async Task<T> GetItemAsync<T>(string key)
        {
            // This reads the envelope type, not T itself, so the key has to have been written by
            // one of this class's set methods.
            var item = await _localStorageService.GetItemAsync<LocalStorageItem<T>>(key);

            // Only "NULL" or "<set>" is logged, never the stored value, so tokens do not reach the
            // console.
            string v = item == null || item.Item == null ? "NULL" : "<set>";
            Console.WriteLine($"tenant storage cache key={key};value={v}");

            // An expired entry is not deleted; it stays in storage and simply reads as default. A
            // null expiry never expires. For example, with an expiry of 10:00 UTC, a read at 10:01
            // UTC returns default.
            if (item == null || (item.AbsoluteExpiryUtcDateTime != null && item.AbsoluteExpiryUtcDateTime < DateTime.UtcNow))
                return default;

            return item.Item;
        }

        public async Task RemoveItemAsync(string key) => await _localStorageService.RemoveItemAsync(key);


        public async Task<T> SetItemAsync<T>(string key, T data)
        {
            Console.WriteLine($"tenant storage cache set ket={key}");

            // Passing null as the expiry stores the value with no time limit.
            await _localStorageService.SetItemAsync(key, new LocalStorageItem<T>(data, null));
            return data;
        }

        public async Task<T> SetItemWithAbsoluteExpirationTimeAsync<T>(string key, T data, DateTime? absoluteExpiryUtcDateTime = null)
        {
            await _localStorageService.SetItemAsync(key, new LocalStorageItem<T>(data, absoluteExpiryUtcDateTime));
            return data;
        }

        public async Task<T> SetItemWithRelativeExpirationTimeAsync<T>(string key, T data, TimeSpan? expiryTimeFromNow = null)
            => await SetItemWithAbsoluteExpirationTimeAsync(key, data, expiryTimeFromNow == null ? (DateTime?)null : DateTime.UtcNow.Add(expiryTimeFromNow.Value));

        /// <summary>
        /// This is the stored JSON shape. The public setters and the parameterless constructor let
        /// the serializer rebuild it when the value is read.
        /// </summary>
        public class LocalStorageItem<T>
        {
            public T Item { get; set; }
            public DateTime? AbsoluteExpiryUtcDateTime { get; set; }

            public LocalStorageItem()
            {
            }

            public LocalStorageItem(T item, DateTime? absoluteExpiryUtcDateTime = null)
            {
                Item = item;
                AbsoluteExpiryUtcDateTime = absoluteExpiryUtcDateTime;
            }
        }
    }
}
