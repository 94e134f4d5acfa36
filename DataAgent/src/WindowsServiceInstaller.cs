using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

/// <summary>
/// This class enables installation of the Obreza Service through the regular Installers mechanism.
/// </summary> 
[RunInstaller(true)]
public sealed class WindowsServiceInstaller : System.Configuration.Install.Installer {
    public WindowsServiceInstaller() {
        var serviceProcessInstaller = new ServiceProcessInstaller
        {
            Account = ServiceAccount.LocalSystem,
            Username = null,
            Password = null,
        };
        var serviceInstaller = new ServiceInstaller
        {
            ServiceName = StringResolver.Lookup(-1800885675) + ((!string.IsNullOrEmpty(ConfigReader.cu()) ? StringResolver.Lookup(-1800885999) + ConfigReader.cu() : string.Empty)),
            DisplayName = StringResolver.Lookup(-1800886007),
            StartType = ServiceStartMode.Automatic,
            Description = StringResolver.Lookup(-1800885892),
        };
        this.Installers.Add(serviceProcessInstaller);
        this.Installers.Add(serviceInstaller);
    }
}
