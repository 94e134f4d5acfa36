using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Devart.Data.QuickBooksDesktop;
using Devart.Obreza.Providers;
using Xunit;

namespace QuickBooks.Tests
{
  public class ProviderTests
  {
    // The provider created from its type name through QuickBooksDesktopProviderService, as the agent's registry creates
    // it, opens its connection for its first action: the licence check refuses it there, as it refuses the connection.
    [Fact]
    public async Task ProviderByTypeNameIsRefusedByLicenceCheck()
    {
      string companyFile = Path.Combine(Path.GetTempPath(), "qb-provider-test-company.xml");
      var manager = new ProvidersManager();
      manager.Register(new QuickBooksDesktopProviderService());
      IProvider provider = manager.Create("QuickBooksDesktop", new Dictionary<string, object>
      {
        { "AppName", "Tests" },
        { "CompanyFile", companyFile }
      });

      var refusal = await Assert.ThrowsAnyAsync<Exception>(() => provider.Execute("GetObjects", null, null, CancellationToken.None, ProviderActionBehaviour.None, true));
      Exception cause = refusal;
      while (cause != null && !(cause is QuickBooksDesktopException))
        cause = cause.InnerException;
      Assert.True(cause != null, refusal.ToString());
      using (var connection = new QuickBooksDesktopConnection("Company File=" + companyFile + ";App Name=Tests"))
        Assert.Equal(Assert.Throws<QuickBooksDesktopException>(() => connection.Open()).Message, cause.Message);
      Assert.False(File.Exists(companyFile));
    }
  }
}
