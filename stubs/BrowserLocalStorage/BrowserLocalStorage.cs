// Stand-in for the browser's window.localStorage. Blazored.LocalStorage reaches the browser only through IJSRuntime:
// this IJSRuntime keeps the string items in memory and answers the five localStorage calls that Blazored makes.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace ClockWorksClientPortal.Stubs
{
    /// <summary>
    /// Items live in a dictionary that lasts only as long as this instance, whereas the browser's
    /// localStorage persists across sessions; the cancellation-token overload also ignores its
    /// token.
    /// </summary>
    public class BrowserLocalStorage : IJSRuntime
    {
        private readonly Dictionary<string, string> _items = new Dictionary<string, string>();

        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object[] args)
        {
            object result = null;

            switch (identifier)
            {
                case "localStorage.getItem":
                    result = _items.GetValueOrDefault((string)args[0]);
                    break;
                case "localStorage.setItem":
                    _items[(string)args[0]] = (string)args[1];
                    break;
                case "localStorage.removeItem":
                    _items.Remove((string)args[0]);
                    break;
                case "localStorage.clear":
                    _items.Clear();
                    break;
                case "localStorage.hasOwnProperty":
                    result = _items.ContainsKey((string)args[0]);
                    break;
                default:
                    throw new JSException($"{identifier} is not a function");
            }

            return new ValueTask<TValue>((TValue)result);
        }

        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object[] args)
            => InvokeAsync<TValue>(identifier, args);
    }
}
