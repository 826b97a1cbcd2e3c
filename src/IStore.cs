/*
 * Supplies a key and its display name to encryptors.
 */
namespace Ixvera.Ctlrsvc.AA
{
    public interface IStore
    {
        string Name { get; }
        byte[] Key { get; }
    }
}
