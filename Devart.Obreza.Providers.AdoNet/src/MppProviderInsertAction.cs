/*
 * An InsertAction whose Returning property is overridden only to hide it.
 */
namespace Devart.Obreza.Providers.AdoNet
{
  public class MppProviderInsertAction : InsertAction
  {
    public MppProviderInsertAction()
    {
    }

    [Hidden]
    public override string[] Returning { get; set; }
  }
}
