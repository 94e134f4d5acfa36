namespace Devart.Connectivity.Acumatica
{
  /// <summary>
  /// Specifies a dictionary that contains Acumatica-specific connection properties.
  /// </summary>
  public class AcumaticaConnectorOptions : SqlConnectorOptions
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AcumaticaConnectorOptions" /> class.
    /// </summary>
    /// <returns>
    /// A new instance of the <see cref="AcumaticaConnectorOptions" /> class.
    /// </returns>
    public AcumaticaConnectorOptions() : base()
    {
      AuthenticationOptions = new AcumaticaAuthenticationOptions();
      CommandTimeout = 300;
    }

    /// <summary>
    /// Specifies the name of the base Acumatica URL used to connect to Acumatica Cloud ERP.
    /// </summary>
    /// <returns>
    /// The value of the <b>BaseUrl</b> property.
    /// </returns>
    public string BaseUrl { get; set; }

    /// <summary>
    /// Specifies the endpoint name of the connection.
    /// </summary>
    /// <returns>
    /// The value of the <b>EndpointName</b> property.
    /// </returns>
    public string EndpointName { get; set; }

    /// <summary>
    /// Specifies the endpoint version of the connection.
    /// </summary>
    /// <returns>
    /// The value of the <b>EndpointVersion</b> property.
    /// </returns>
    public string EndpointVersion { get; set; }
  }

  public class AcumaticaAuthenticationOptions
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AcumaticaAuthenticationOptions" /> class.
    /// </summary>
    /// <returns>
    /// A new instance of the <see cref="AcumaticaAuthenticationOptions" /> class.
    /// </returns>
    public AcumaticaAuthenticationOptions() : base()
    {
    }

    /// <summary>
    /// Specifies the client ID of OAuth autentification.
    /// </summary>
    /// <returns>
    /// The value of the <b>ClientId</b> property.
    /// </returns>
    public string ClientId { get; set; }

    /// <summary>
    /// Specifies the client secret of OAuth autentification.
    /// </summary>
    /// <returns>
    /// The value of the <b>ClientSecret</b> property.
    /// </returns>
    public string ClientSecret { get; set; }

    /// <summary>
    /// Specifies the refresh token of OAuth autentification.
    /// </summary>
    /// <returns>
    /// The value of the <b>RefreshToken</b> property.
    /// </returns>
    public string RefreshToken { get; set; }
  }
}
