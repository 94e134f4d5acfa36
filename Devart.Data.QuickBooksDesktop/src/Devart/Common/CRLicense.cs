using System.ComponentModel;

namespace Devart.Common
{
  /// <summary>
  /// The licence found (or not found) for the provider: its key, application and the validator's result.
  /// A licence whose check did not end in ERROR_OK carries an error message, and the connection refuses to open.
  /// </summary>
  internal sealed class CRLicense : License
  {
    internal readonly int errorCode;
    private readonly string licenseKey;
    private readonly string errorMessage;

    public CRLicense(string licenseKey, string applicationName, bool isRunTimeLicense, int errorCode, string message)
    {
      this.licenseKey = licenseKey;
      ApplicationName = applicationName;
      IsRunTimeLicense = isRunTimeLicense;
      this.errorCode = errorCode;
      if (errorCode != Error.ERROR_OK)
        errorMessage = string.IsNullOrEmpty(message) ? LicenseValidator.RefusalMessage : message;
    }

    public override string LicenseKey => licenseKey;

    public string ApplicationName { get; }

    public bool IsRunTimeLicense { get; }

    public string ErrorMessage => errorMessage;

    public override void Dispose()
    {
    }
  }
}
