// Stand-in (not the maker's code): SQLite encryption kinds; the stand-in connection refuses any but None.
namespace Devart.Data.SQLite
{
	public enum EncryptionMode
	{
		None,
		SQLEncryption
	}
}
