/// <summary>
/// Contract with one method for releasing what an implementer holds.
/// </summary>
interface IReleasable
{
    void Release();
}
