/*
 * Checks the expiring key-value store that the portal services share. Values written with a past
 * absolute time or a negative relative span read back as their type's default, while values with a
 * future time read back unchanged. Removing and clearing keys change what the store reports as
 * present.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace MitaLix.ClockWorksClientPortal.Client.Service.Tests
{
    public class LocalStorageTimeSensitiveServiceTests : ServiceTest
    {
        [Fact]
        public async Task ItemsExpireAtTheirAbsoluteOrRelativeTime()
        {
            await Storage.SetItemWithAbsoluteExpirationTimeAsync("past", "a", DateTime.UtcNow.AddSeconds(-1));
            await Storage.SetItemWithAbsoluteExpirationTimeAsync("future", "b", DateTime.UtcNow.AddMinutes(1));
            await Storage.SetItemWithRelativeExpirationTimeAsync("gone", 3, TimeSpan.FromSeconds(-1));
            await Storage.SetItemWithRelativeExpirationTimeAsync("kept", 4, TimeSpan.FromMinutes(1));

            Assert.Null(await Storage.GetItemAsync<string>("past"));
            Assert.Equal("b", await Storage.GetItemAsync<string>("future"));
            // An expired int reads back as 0, the default of int, not as the stored 3.
            Assert.Equal(0, await Storage.GetItemAsync<int>("gone"));
            Assert.Equal(4, await Storage.GetItemAsync<int>("kept"));
        }

        [Fact]
        public async Task RemoveContainAndClear()
        {
            await Storage.SetItemAsync("a", "1");
            await Storage.SetItemAsync("b", "2");

            await Storage.RemoveItemAsync("a");

            Assert.False(await Storage.ContainKeyAsync("a"));
            Assert.True(await Storage.ContainKeyAsync("b"));

            await Storage.ClearAsync();

            Assert.False(await Storage.ContainKeyAsync("b"));
        }
    }
}
