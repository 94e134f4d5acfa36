using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Devart.Obreza.Providers.SDK.Attributes;

namespace Devart.Obreza.Providers.SDK
{
    internal class DefaultSdkProvider : SDKProvider
    {
        public DefaultSdkProvider(IDictionary<string, object> parameters)
            : base(parameters) { }

        protected override async Task TestConnection(CancellationToken cancellationToken, bool disposeProvider)
        {
            // The 100 ms wait honours cancellation: a cancelled token makes the delay throw
            // instead of completing.
            await Task.Delay(100, cancellationToken);
        }

        [ProviderMethod]
        public Task<IEnumerable<DefaultResult>> Retrieve([ProviderParameter(ParameterBinding.Class)] RetrieveParameters parameters, CancellationToken cancellationToken)
        {
            var result = new List<DefaultResult>();
            // A Take of 3 yields Ids 0, 1, 2 with Values TestValue0 to TestValue2 and Times of
            // now, one hour earlier and two hours earlier; a zero or negative Take gives an empty
            // list.
            for (var i = 0; i < parameters.Take; i++)
            {
                result.Add(new DefaultResult
                {
                    Id = i,
                    Value = "TestValue" + i,
                    Time = DateTime.UtcNow.AddHours(-i)
                });
            }
            return Task.FromResult<IEnumerable<DefaultResult>>(result);
        }

        public override void Dispose() { }

        internal class DefaultResult
        {
            public int Id { get; set; }
            public string Value { get; set; }
            public DateTime Time { get; set; }
        }

        public class RetrieveParameters
        {
            public int Take { get; set; }
        }
    }
}
