/*
 * Derives from SingleInsertAction and overrides Returning only to mark it Hidden.
 */
namespace Devart.Obreza.Providers.AdoNet
{
  public class MppProviderSingleInsertAction : SingleInsertAction
  {
    public MppProviderSingleInsertAction()
    {
    }

    [Hidden]
    public override string[] Returning { get; set; }
  }
}
