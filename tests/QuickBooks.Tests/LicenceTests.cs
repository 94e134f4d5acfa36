using System.IO;
using Devart.Data.QuickBooksDesktop;
using Xunit;

namespace QuickBooks.Tests
{
  public class LicenceTests
  {
    // No licence is installed (and none can be made): opening a connection ends in the licence check's refusal,
    // before any session with QuickBooks is started.
    [Fact]
    public void OpenWithoutLicenceIsRefused()
    {
      string companyFile = Path.Combine(Path.GetTempPath(), "qb-licence-test-company.xml");
      using (var connection = new QuickBooksDesktopConnection("Company File=" + companyFile + ";App Name=Tests"))
      {
        var refusal = Assert.Throws<QuickBooksDesktopException>(() => connection.Open());
        Assert.False(string.IsNullOrEmpty(refusal.Message));
        Assert.Equal(System.Data.ConnectionState.Closed, connection.State);
        Assert.False(File.Exists(companyFile));
      }
    }

    // A dynamic assembly in the process (the SDK layer emits one) changes nothing: the licence check still refuses.
    [Fact]
    public void OpenWithADynamicAssemblyLoadedIsStillRefused()
    {
      var dynamicAssembly = System.Reflection.Emit.AssemblyBuilder.DefineDynamicAssembly(
        new System.Reflection.AssemblyName("LicenceTestsDynamic"), System.Reflection.Emit.AssemblyBuilderAccess.Run);
      dynamicAssembly.DefineDynamicModule("LicenceTestsDynamic");
      string companyFile = Path.Combine(Path.GetTempPath(), "qb-licence-dynamic-company.xml");
      using (var connection = new QuickBooksDesktopConnection("Company File=" + companyFile + ";App Name=Tests"))
      {
        var refusal = Assert.Throws<QuickBooksDesktopException>(() => connection.Open());
        Assert.Contains(Devart.Common.LicenseValidator.RefusalMessage, refusal.Message);
      }
    }
  }
}
